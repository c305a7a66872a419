namespace zaltanix.corebase
{
    /// <summary>
    /// Another player known to the local one.
    /// </summary>
    public class Player
    {
        public PlayerDynamicModel Data { get; private set; }

        public string Id { get { return Data.id; } }

        public void Init(PlayerDynamicModel data)
        {
            Data = data;
        }
    }
}

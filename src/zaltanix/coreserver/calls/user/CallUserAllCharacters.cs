namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// A developer's call: gives the player every character there is.
    /// </summary>
    public class CallUserAllCharacters : CallSessionBase
    {
        public CallUserAllCharacters()
        {
            command = "User/AllCharacters";
        }

        public class Factory : CallCreator<CallUserAllCharacters>
        {
        }
    }
}

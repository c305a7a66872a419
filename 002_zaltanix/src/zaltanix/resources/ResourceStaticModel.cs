namespace zaltanix.resources
{
    public class ResourceStaticModel
    {
        public string id;
        /// <summary>
        /// The premium resource is the one bought with real money.
        /// </summary>
        public bool premium;
    }
}

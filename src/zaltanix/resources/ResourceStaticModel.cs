namespace zaltanix.resources
{
    public class ResourceStaticModel
    {
        public string id;
        /// <summary>
        /// The premium resource is the one bought with real money.
        /// </summary>
        public bool premium;
        /// <summary>
        /// How much of it the player can hold when no building stores it.
        /// </summary>
        public int capacity;
        /// <summary>
        /// How much premium resource one unit of it costs.
        /// </summary>
        public double premium_price;
    }
}

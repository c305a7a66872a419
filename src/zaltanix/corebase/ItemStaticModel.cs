namespace zaltanix.corebase
{
    public class ItemStaticModel
    {
        public string id;
        public string type;
        public string[] Categories = new string[0];
        /// <summary>
        /// The items and amounts that crafting one takes, by the same index.
        /// </summary>
        public string[] CraftingMaterials = new string[0];
        public int[] CraftingAmount = new int[0];
        /// <summary>
        /// The stats the item changes and, by the same index, the amount for each level, separated
        /// by commas.
        /// </summary>
        public string[] StatsModified = new string[0];
        public string[] StatsModifiedValues = new string[0];
    }
}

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
    }
}

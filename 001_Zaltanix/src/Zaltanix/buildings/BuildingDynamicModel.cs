namespace zaltanix.buildings
{
    public class BuildingDynamicModel
    {
        public string id;
        public string templateId;
        public int level;
        /// <summary>
        /// When production was last collected, in seconds since 1970.
        /// </summary>
        public int lastProductionTime;
    }
}

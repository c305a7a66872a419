namespace zaltanix.buildings
{
    public class BuildingDynamicModel
    {
        public string id;
        public string templateId;
        /// <summary>
        /// -1 while the building is still being created.
        /// </summary>
        public int level;
        /// <summary>
        /// When production was last collected, in seconds since 1970.
        /// </summary>
        public int lastProductionTime;
        /// <summary>
        /// When the build of the next level started, in seconds since 1970; 0 when none is running.
        /// </summary>
        public int buildStartTime;
        /// <summary>
        /// When the running boost started, in seconds since 1970; 0 when none is running.
        /// </summary>
        public int boostStartTime;
    }
}

namespace zaltanix.buildings
{
    public class BuildingStaticModel
    {
        public string id;
        public string name;
        public bool show_in_menu;
        /// <summary>
        /// What building it costs, by the same index.
        /// </summary>
        public string[] build_resource_1 = new string[0];
        public int[] build_cost_1 = new int[0];
        /// <summary>
        /// By the level built, as the costs: how many seconds building it takes (index 0 is the
        /// creation).
        /// </summary>
        public int[] build_time = new int[0];
        /// <summary>
        /// By level: the resource produced, how much of it an hour, and how much is stored.
        /// </summary>
        public string[] resource_produced = new string[0];
        public int[] resource_production = new int[0];
        public int[] resource_storage = new int[0];
        /// <summary>
        /// How many seconds a boost doubles the production for.
        /// </summary>
        public int boost_time;
    }
}

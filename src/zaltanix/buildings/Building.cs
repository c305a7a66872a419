namespace zaltanix.buildings
{
    /// <summary>
    /// A building of the player: its template and its saved state. It reads the state, and
    /// BuildingSystem changes it.
    /// </summary>
    public class Building
    {
        private BuildingStaticModel _staticModel;
        private BuildingDynamicModel _dynamicModel;

        public void Init(BuildingStaticModel staticModel, BuildingDynamicModel dynamicModel)
        {
            _staticModel = staticModel;
            _dynamicModel = dynamicModel;
        }

        public string Id { get { return _dynamicModel.id; } }

        public string TemplateId { get { return _dynamicModel.templateId; } }

        /// <summary>
        /// -1 while the building is being created; it stays -1 on a building whose creation was
        /// cancelled.
        /// </summary>
        public int Level { get { return _dynamicModel.level; } }

        /// <summary>
        /// A build of the next level is running, until it is finished or cancelled.
        /// </summary>
        public bool IsBuilding { get { return _dynamicModel.buildStartTime > 0; } }

        /// <summary>
        /// A boost is running, until the collect after its end.
        /// </summary>
        public bool IsBoosted { get { return _dynamicModel.boostStartTime > 0; } }

        public BuildingStaticModel StaticModel { get { return _staticModel; } }

        public BuildingDynamicModel DynamicModel { get { return _dynamicModel; } }
    }
}

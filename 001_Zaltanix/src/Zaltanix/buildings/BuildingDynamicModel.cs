namespace zaltanix.buildings
{
    public class BuildingDynamicModel
    {
        public string id;
        public string templateId;
    }
}

namespace zaltanix.coreserver.calls.buildingservice
{
    /// <summary>
    /// Sends a request to boost a building's production, paid with the premium resource.
    /// </summary>
    public class CallBoost : CallBuildingsBase
    {
        public CallBoost()
        {
            command = "BuildingService/Boost";
        }

        public class Factory : CallCreator<CallBoost>
        {
        }
    }
}

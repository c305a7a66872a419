namespace zaltanix.buildings
{
    /// <summary>
    /// The buildings' controller that the building installers share; nothing asks it for anything
    /// yet.
    /// </summary>
    public class BuildingsController
    {
    }
}

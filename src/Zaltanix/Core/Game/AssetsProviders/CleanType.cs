namespace Zaltanix.Core.Game.AssetsProviders
{
    /// <summary>
    /// When a provided resource is let go of.
    /// </summary>
    public enum CleanType
    {
        ON_CLEAN_ALL,
        ON_EXIT_SCENE
    }
}

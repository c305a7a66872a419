namespace Zaltanix.Core.Game.AssetsProviders
{
    /// <summary>
    /// Gives the game's art and prefabs by name, keeping them loaded until they are let go of.
    /// </summary>
    public interface IAssetProvider
    {
        T ProvideResourceByName<T>(string name, bool keepLoaded = true, CleanType cleanType = CleanType.ON_CLEAN_ALL) where T : UnityEngine.Object;
        void UnloadResource(string name);
    }
}

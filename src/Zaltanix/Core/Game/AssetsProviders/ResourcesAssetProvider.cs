using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders
{
    /// <summary>
    /// Gives assets by name from Resources, keeping those asked to be kept until they are unloaded.
    /// </summary>
    public class ResourcesAssetProvider : IAssetProvider
    {
        private readonly Dictionary<string, Object> _kept = new Dictionary<string, Object>();

        public T ProvideResourceByName<T>(string name, bool keepLoaded = true, CleanType cleanType = CleanType.ON_CLEAN_ALL) where T : Object
        {
            Object kept;
            if (_kept.TryGetValue(name, out kept) && kept is T)
                return (T)kept;
            T asset = Resources.Load<T>(name);
            if (keepLoaded && asset != null)
                _kept[name] = asset;
            return asset;
        }

        public void UnloadResource(string name)
        {
            _kept.Remove(name);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// The pools below this object, each found by its object's name, so one call can show a model
    /// in the view registered for a key.
    /// </summary>
    public class PooledByTypeController : MonoBehaviour
    {
        private Dictionary<string, GenericPooledController> _pools;

        /// <summary>
        /// Gathers and initializes the pools below this object, inactive ones too.
        /// </summary>
        public void Initialize()
        {
            _pools = new Dictionary<string, GenericPooledController>();
            foreach (GenericPooledController pool in GetComponentsInChildren<GenericPooledController>(true))
            {
                pool.Initialize();
                _pools[pool.name] = pool;
            }
        }

        /// <summary>
        /// The pool of that key, or null when there is none.
        /// </summary>
        public GenericPooledController FindPool(string key)
        {
            GenericPooledController pool;
            return _pools.TryGetValue(key, out pool) ? pool : null;
        }

        public IUpdatableView Show(string key, IModel model)
        {
            return FindPool(key).Show(model);
        }

        public void FreeAll()
        {
            foreach (GenericPooledController pool in _pools.Values)
                pool.FreeAll();
        }
    }
}

using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A pool of views of any model type, cloned from a prefab whose root holds an IUpdatableView.
    /// </summary>
    public class GenericPooledController : MonoBehaviour
    {
        public GameObject prefab;

        [Inject]
        private DiContainer _container;

        private ViewPool<IUpdatableView> _pool;

        /// <summary>
        /// Makes the pool ready; calling it again keeps the views it already has.
        /// </summary>
        public void Initialize()
        {
            if (_pool == null)
                _pool = new ViewPool<IUpdatableView>();
        }

        /// <summary>
        /// A free view, or a new clone of the prefab under this object, showing the model.
        /// </summary>
        public IUpdatableView Show(IModel model)
        {
            return _pool.Show(model, () => _container.InstantiatePrefab(prefab, transform).GetComponent<IUpdatableView>());
        }

        public void FreeAll()
        {
            _pool.FreeAll();
        }
    }
}

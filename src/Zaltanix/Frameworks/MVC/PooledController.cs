using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Shows models of one type in views cloned from the prefab, reusing the freed ones.
    /// </summary>
    public class PooledController<TModel, TView> : MonoBehaviour where TModel : IModel where TView : View<TModel>
    {
        public TView prefab;

        [Inject]
        private DiContainer _container;

        private ViewPool<TView> _pool;

        /// <summary>
        /// Makes the pool ready; calling it again keeps the views it already has.
        /// </summary>
        public void Initialize()
        {
            if (_pool == null)
                _pool = new ViewPool<TView>();
        }

        /// <summary>
        /// A free view, or a new clone of the prefab under this object, showing the model.
        /// </summary>
        public TView Show(TModel model)
        {
            return _pool.Show(model, () => _container.InstantiatePrefabForComponent<TView>(prefab, transform));
        }

        public void FreeView(TView view)
        {
            _pool.Free(view);
        }

        public void FreeAll()
        {
            _pool.FreeAll();
        }
    }
}

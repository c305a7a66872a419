using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Shows models of one type in views cloned from the prefab. A freed view is cleaned, hidden and
    /// handed out again by the next Show before another clone is made.
    /// </summary>
    public class PooledController<TModel, TView> : MonoBehaviour where TModel : IModel where TView : View<TModel>
    {
        public TView prefab;

        [Inject]
        private DiContainer _container;

        private List<TView> _used;
        private List<TView> _free;

        /// <summary>
        /// Makes the pool ready; calling it again keeps the views it already has.
        /// </summary>
        public void Initialize()
        {
            if (_used != null)
                return;
            _used = new List<TView>();
            _free = new List<TView>();
        }

        /// <summary>
        /// A free view, or a new clone of the prefab under this object, showing the model.
        /// </summary>
        public TView Show(TModel model)
        {
            TView view;
            if (_free.Count > 0)
            {
                view = _free[_free.Count - 1];
                _free.RemoveAt(_free.Count - 1);
            }
            else
            {
                view = _container.InstantiatePrefabForComponent<TView>(prefab, transform);
            }
            _used.Add(view);
            view.gameObject.SetActive(true);
            ((IUpdatableView)view).UpdateView(model);
            return view;
        }

        /// <summary>
        /// Takes the view back; a view this pool does not have in use is left alone.
        /// </summary>
        public void FreeView(TView view)
        {
            if (!_used.Remove(view))
                return;
            view.Clean();
            view.gameObject.SetActive(false);
            _free.Add(view);
        }

        public void FreeAll()
        {
            foreach (TView view in _used.ToArray())
                FreeView(view);
        }
    }
}

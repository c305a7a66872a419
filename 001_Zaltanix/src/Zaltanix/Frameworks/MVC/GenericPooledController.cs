using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A pool of views of any model type, cloned from a prefab whose root holds an IUpdatableView.
    /// A freed view is cleaned, hidden and handed out again before another clone is made.
    /// </summary>
    public class GenericPooledController : MonoBehaviour
    {
        public GameObject prefab;

        [Inject]
        private DiContainer _container;

        private List<IUpdatableView> _used;
        private List<IUpdatableView> _free;

        /// <summary>
        /// Makes the pool ready; calling it again keeps the views it already has.
        /// </summary>
        public void Initialize()
        {
            if (_used != null)
                return;
            _used = new List<IUpdatableView>();
            _free = new List<IUpdatableView>();
        }

        /// <summary>
        /// A free view, or a new clone of the prefab under this object, showing the model.
        /// </summary>
        public IUpdatableView Show(IModel model)
        {
            IUpdatableView view;
            if (_free.Count > 0)
            {
                view = _free[_free.Count - 1];
                _free.RemoveAt(_free.Count - 1);
            }
            else
            {
                view = _container.InstantiatePrefab(prefab, transform).GetComponent<IUpdatableView>();
            }
            _used.Add(view);
            view.GameObject.SetActive(true);
            view.UpdateView(model);
            return view;
        }

        public void FreeAll()
        {
            foreach (IUpdatableView view in _used.ToArray())
            {
                _used.Remove(view);
                view.Clean();
                view.GameObject.SetActive(false);
                _free.Add(view);
            }
        }
    }
}

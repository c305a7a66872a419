using System;
using System.Collections.Generic;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// The views of a pool: a freed view is cleaned, hidden and handed out again before another is
    /// made.
    /// </summary>
    public class ViewPool<TView> where TView : class, IUpdatableView
    {
        private readonly List<TView> _used = new List<TView>();
        private readonly List<TView> _free = new List<TView>();

        /// <summary>
        /// A free view, or one that create makes, shown with the model.
        /// </summary>
        public TView Show(IModel model, Func<TView> create)
        {
            TView view;
            if (_free.Count > 0)
            {
                view = _free[_free.Count - 1];
                _free.RemoveAt(_free.Count - 1);
            }
            else
            {
                view = create();
            }
            _used.Add(view);
            view.GameObject.SetActive(true);
            view.UpdateView(model);
            return view;
        }

        /// <summary>
        /// Takes the view back; a view the pool does not have in use is left alone.
        /// </summary>
        public void Free(TView view)
        {
            if (!_used.Remove(view))
                return;
            view.Clean();
            view.GameObject.SetActive(false);
            _free.Add(view);
        }

        public void FreeAll()
        {
            foreach (TView view in _used.ToArray())
                Free(view);
        }
    }
}

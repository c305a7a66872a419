using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A view of one model type; subclasses fill it in Show and undo what needs undoing in Clean.
    /// </summary>
    public abstract class View<TModel> : MonoBehaviour, IUpdatableView where TModel : IModel
    {
        public GameObject GameObject
        {
            get { return gameObject; }
        }

        protected abstract void Show(TModel model);

        public virtual void Clean()
        {
        }

        void IUpdatableView.UpdateView(IModel model)
        {
            Show((TModel)model);
        }
    }
}

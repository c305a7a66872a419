using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A pooled view of any model type, as the pools hand it out and take it back.
    /// </summary>
    public interface IUpdatableView
    {
        GameObject GameObject { get; }

        /// <summary>
        /// Shows the model; the pool calls it each time it hands the view out.
        /// </summary>
        void UpdateView(IModel model);

        /// <summary>
        /// Lets go of what the last model put in the view; the pool calls it when it takes the view back.
        /// </summary>
        void Clean();
    }
}

using zaltanix.kernel;
using UnityEngine;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// A screen shown while a scene loads, with a progress from 0 to 1.
    /// </summary>
    public class LoadingScreen : MonoBehaviour
    {
        [Inject]
        protected Kernel _kernel;

        protected float progress;

        public void SetProgress(float value)
        {
            progress = value;
            RefreshProgressUI();
        }

        protected virtual void RefreshProgressUI()
        {
        }

        public virtual void OnInAnimationStart()
        {
            SetProgress(0);
        }
    }
}

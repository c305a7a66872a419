using System;
using UnityEngine;

namespace zaltanix.kernel
{
    /// <summary>
    /// A button in the 3D scene: a touch released on its object runs OnClickEvent.
    /// </summary>
    public class Button3D : MonoBehaviour
    {
        public Action OnClickEvent;

        private void OnMouseUpAsButton()
        {
            if (OnClickEvent != null)
            {
                OnClickEvent();
            }
        }
    }
}

using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// Turns the target around its vertical axis as a finger swipes sideways over the screen.
    /// </summary>
    public class RotateTargetByTouch : MonoBehaviour
    {
        public GameObject target;

        /// <summary>
        /// Degrees turned per screen unit swiped.
        /// </summary>
        public float degreesPerUnit = 0.5f;

        private void OnEnable()
        {
            EasyTouch.On_Swipe += HandleOn_Swipe;
        }

        private void OnDisable()
        {
            EasyTouch.On_Swipe -= HandleOn_Swipe;
        }

        private void HandleOn_Swipe(Gesture gesture)
        {
            if (target != null)
            {
                target.transform.Rotate(new Vector3(0f, -gesture.deltaPosition.x * degreesPerUnit, 0f));
            }
        }
    }
}

using HedgehogTeam.EasyTouch;

namespace Zaltanix.Rings.Camera
{
    public partial class CameraPathController
    {
        /// <summary>
        /// Moves the target time against the finger's sideways drag, so the scene follows the finger;
        /// Update then eases the camera after it.
        /// </summary>
        private void HandleOn_Swipe(Gesture gesture)
        {
            if (_isZooming || !enableInteraction)
            {
                return;
            }

            _targetTime -= gesture.deltaPosition.x * MOVEMENT_INPUT_FACTOR;
        }
    }
}

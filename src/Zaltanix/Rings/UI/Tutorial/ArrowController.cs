/*
 * Tutorial overlay that points at a scene object found by name, using either a 2D arrow placed
 * relative to that object or a 3D arrow widget projected from the object's world position onto the
 * canvas. Each show call activates one arrow and hides the other. While recalculate is set, Update
 * re-places the 2D arrow every frame from the public fields. Update also keeps an active 3D arrow
 * tracking its target.
 */
using UnityEngine;

namespace Zaltanix.Rings.UI.Tutorial
{
    public class ArrowController : BaseMenuUI
    {
        [SerializeField]
		private GameObject arrowHolder;
        [SerializeField]
        private UIWidget arrow3DHolder;
        [SerializeField]
        private Canvas canvas;

        public Vector2 offsetPosition;
        public Vector3 rotation;
        public string targetNamee;
        public bool recalculate;

        /// <summary>
        /// Nothing happens when no object with that name exists.
        /// </summary>
        public void Setup(string targetName, Vector2 position, Quaternion rotation) 
        {
            var targetGameObject = GameObject.Find(targetName);
            if (targetGameObject != null)
            {
                arrowHolder.gameObject.SetActive(true);
                arrow3DHolder.gameObject.SetActive(false);
                // Parenting to the target first makes position an offset in the target's local
                // space. Reparenting back keeps that world position, and the rotation is then
                // applied relative to this controller.
                arrowHolder.transform.parent = targetGameObject.transform;
                arrowHolder.transform.localPosition = position; 
                arrowHolder.transform.parent = transform; 
                arrowHolder.transform.localRotation = rotation;
            }
        }

        public void Update()
        {
            if (recalculate)
            {
                // While recalculate is on, this name lookup runs every frame.
                var targetGameObject = GameObject.Find(targetNamee);
                if (targetGameObject != null)
                {
                    
                    arrowHolder.transform.parent = targetGameObject.transform;
                    arrowHolder.transform.localPosition = offsetPosition;
                    arrowHolder.transform.parent = transform;
                    arrowHolder.transform.localRotation = Quaternion.Euler(rotation);
                }
            }
            // The 3D arrow is set up without follow, so this per-frame call is what keeps it over
            // a moving target.
            if (arrow3DHolder.gameObject.activeInHierarchy)
            {
                arrow3DHolder.ExternaSetPosition();
            }
        }

        public void Show3DArrow(string targetName)
        {
            var targetGameObject = GameObject.Find(targetName);
            if (targetGameObject != null)
            {
                arrow3DHolder.gameObject.SetActive(true);
                arrowHolder.gameObject.SetActive(false);
                arrow3DHolder.canvas = canvas;
                // Shifts the 3D arrow 100 canvas units above the target's projected point.
                arrow3DHolder.deviationPosition = new Vector2(0, 100);
                arrow3DHolder.SetPositionByGameObject(targetGameObject);
            }
        }

        public void HideArrows()
        {
            arrow3DHolder.gameObject.SetActive(false);
            arrowHolder.gameObject.SetActive(false);
        }

        public override void FreeResources()
        {
            // Both arrows are hidden before the base class releases its resources.
            HideArrows();
            base.FreeResources();
        }

        /// <summary>
        /// Menu blocking and unblocking do nothing for this overlay.
        /// </summary>
        protected override void BlockingMenu()
        {
            
        }

        protected override void UnBlockingMenu()
        {
            
        }
    }
}

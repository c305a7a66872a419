/*
 * Places a UI element on a canvas over a world object by projecting the object through the main
 * camera. It can also re-place the element whenever the battle manager reports a camera change.
 * Following needs SetBattleManager before SetPositionByGameObject. Finish unsubscribes and
 * deactivates the widget.
 */
using Zaltanix.Rings.Battle;
using UnityEngine;
using DG.Tweening;

namespace Zaltanix.Rings.UI
{
    public class UIWidget : MonoBehaviour
    {
        private BattleManager battleManager;
        public Canvas canvas;
        private Vector3 lastGameObjectPosition;
        private Vector3 lastCameraPosition;
        private Quaternion lastCameraRotation;
        public Vector2 deviationPosition = new Vector2(0, 0);
        private GameObject targetGo;
        private bool follow;

        public void SetBattleManager(BattleManager battleManager)
        {
            this.battleManager = battleManager;
        }
        /// <summary>
        /// Needs a non-null go, because SetPosition reads its transform immediately and on every
        /// later call.
        /// </summary>
        public void SetPositionByGameObject(GameObject go, bool follow = false)
        {
            // A reused widget drops its earlier subscription, so it is subscribed at most once.
            if (battleManager != null)
            {
                battleManager.onCameraChange -= SetPosition;
            }
            this.follow = follow;
            targetGo = go;
            SetPosition();
            if (this.follow && battleManager != null)
            {
                battleManager.onCameraChange += SetPosition;
            }
        }
        protected void SetPosition()
        {
            // Without a main camera the widget keeps its previous position.
            if (UnityEngine.Camera.main != null)
            {
                lastGameObjectPosition = targetGo.transform.position;
                lastCameraPosition = UnityEngine.Camera.main.transform.position;
                lastCameraRotation = UnityEngine.Camera.main.transform.rotation;
                RectTransform rt = GetComponent<RectTransform>();
                RectTransform CanvasRect = canvas.GetComponent<RectTransform>();

                Vector2 viewportPosition = UnityEngine.Camera.main.WorldToViewportPoint(targetGo.transform.position);
                // Viewport 0..1 is scaled by canvas size and shifted by half, giving an offset
                // from the canvas centre. On an 800x600 canvas, viewport (0.75, 0.5) maps to (200,
                // 0). This places the element correctly only when it is anchored at the canvas
                // centre.
                Vector2 canvasPosition = new Vector2(((viewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)), ((viewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));
                canvasPosition += deviationPosition;
                rt.anchoredPosition = canvasPosition;
            }
        }

        public void ExternaSetPosition()
        {
            SetPosition();
        }

        public virtual void Finish()
        {
            // Unsubscribes only when following was requested, matching the subscription in
            // SetPositionByGameObject.
            if (follow && battleManager != null)
            {
                battleManager.onCameraChange -= SetPosition;
            }
            gameObject.SetActive(false);

        }
    }
}

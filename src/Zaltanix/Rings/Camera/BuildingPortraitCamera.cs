/*
 * Flies the camera to a portrait pose in front of a target building and back again. ShowPortrait
 * places a helper object at that pose, pauses the camera path controller and starts
 * DoCameraAnimation. That coroutine blocks the game menu, eases the camera to the helper, fires
 * the caller's action once and, if asked, starts the return to the saved origin, which undoes the
 * pause and the block. All of these share animationRunning, the saved origin and the pending
 * action, and HidePortraitCamera and OnDisable can cut the sequence short.
 */
using Zaltanix.Rings.UI;
using UnityEngine;
using System;
using System.Collections;

namespace Zaltanix.Rings.Camera
{
    public class BuildingPortraitCamera : MonoBehaviour
    {
        private GameObject building;
        [SerializeField] private CameraPathController cameraPath;
        [SerializeField] private GameObject goHelper;
        
        private Vector3 originPosition;
        private Quaternion originRotation;
        private Action OnCameraPositionedCallback;
        private bool animationRunning;
        private float waitTime;
        private float transitionTime = 0.75f;
        private new UnityEngine.Camera camera;

        public float fowardDistance = 12;
        public float upDistance = 2;
        public float upLookat = 1.5f;

        public void ShowPortrait(GameObject target, Action OnCameraPositioned, bool autoReturn = true, float waitTime = 0.5f)
        {
            if (camera == null)
            {
                camera = GetComponent<UnityEngine.Camera>();
            }

            this.waitTime = waitTime;
            OnCameraPositionedCallback = OnCameraPositioned;
            // A portrait still under way keeps the origin it saved and gives way to this one.
            if (!animationRunning)
            {
                originPosition = transform.position;
                originRotation = transform.rotation;
            }
            StopAllCoroutines();

            // With the default values the pose is 12 units along the target's forward and 2 units
            // up, looking at a point 1.5 units above the target's position.
            goHelper.transform.position = target.transform.position + target.transform.forward * fowardDistance + target.transform.up * upDistance;

            goHelper.transform.LookAt(target.transform.position + target.transform.up * upLookat);

            cameraPath.enabled = false;
            StartCoroutine("DoCameraAnimation", autoReturn);
        }

        IEnumerator DoCameraAnimation(bool autoReturn)
        {
            MenuProvider.GetMenu<GameMenuUI>(TYPE_MENU.GameMenuUI).BlockMenu();
            animationRunning = true;
            // With the default waitTime the camera holds still for 0.5 s before moving, while the
            // menu is already blocked.
            yield return new WaitForSeconds(waitTime);
            var currentTime = 0f;
            var initialPosition = transform.position;
            var initialRotation = transform.rotation;

            while (currentTime < transitionTime + 0.05f)
            {
                // The loop runs to 0.8 s against a 0.75 s transition, so the last steps have t
                // above 1, which Lerp clamps, leaving the camera exactly on the helper's pose; the
                // helper is read again on each frame.
                transform.position = Vector3.Lerp(initialPosition, goHelper.transform.position, currentTime / transitionTime);
                transform.rotation = Quaternion.Lerp(initialRotation, goHelper.transform.rotation, currentTime / transitionTime);
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(0.2f);
            // The action fires about 0.2 s after arrival and is then cleared, so it runs at most
            // once; without autoReturn the camera stays put and animationRunning stays true until
            // a HidePortraitCamera return finishes or OnDisable runs.
            if (OnCameraPositionedCallback != null)
            {
                OnCameraPositionedCallback();
                OnCameraPositionedCallback = null;
            }
            yield return new WaitForSeconds(1.5f);
            if(autoReturn)
                StartCoroutine("DoCameraReturnAnimation");
        }

        IEnumerator DoCameraReturnAnimation()
        {
            var currentTime = 0f;
            var initialPosition = transform.position;
            var initialRotation = transform.rotation;
            while (currentTime < transitionTime + 0.05f)
            {
                transform.position = Vector3.Lerp(initialPosition, originPosition, currentTime / transitionTime);
                transform.rotation = Quaternion.Lerp(initialRotation, originRotation, currentTime / transitionTime);
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // Only here and in OnDisable is the path controller turned back on and the running
            // flag cleared.
            cameraPath.enabled = true;
            animationRunning = false;
            MenuProvider.GetMenu<GameMenuUI>(TYPE_MENU.GameMenuUI).UnBlockMenu();
        }

        public void HidePortraitCamera()
        {
            // Does nothing unless a portrait animation is in progress, which the return replaces.
            if (animationRunning)
            {
                StopAllCoroutines();
                StartCoroutine("DoCameraReturnAnimation");
            }
        }

        private void OnDisable()
        {
            if (animationRunning)
            {
                // Snaps straight to the saved origin and fires any action still pending, so a
                // disable during the animation leaves no action waiting and no menu blocked.
                transform.position = originPosition;
                transform.rotation = originRotation;
                camera.fieldOfView = 60f;
                
                if (OnCameraPositionedCallback != null)
                {
                    OnCameraPositionedCallback();
                    OnCameraPositionedCallback = null;
                }
                var menu = MenuProvider.GetMenu<GameMenuUI>(TYPE_MENU.GameMenuUI);
                if (menu != null)
                {
                    menu.UnBlockMenu();
                }
            }

            cameraPath.enabled = true;
            animationRunning = false;
        }
    }
}

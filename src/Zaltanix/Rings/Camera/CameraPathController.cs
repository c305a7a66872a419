/*
 * Moves a camera along a closed path by feeding time and zoom changes to the
 * CameraPathInterpolator on the same object; zoom blends between a path built from the children of
 * zoomOutSplineRoot (zoom 0) and one built from the children of zoomInSplineRoot (zoom 1). Start
 * collects both node lists, spaces them evenly in time, initializes the interpolator and calls
 * Resume, which subscribes the EasyTouch swipe and pinch handlers; Stop removes them. Gestures,
 * MoveTo and AutoMoveCamera only set a target time, a target zoom and a movement state, and Update
 * eases the interpolator toward those targets each frame. While an AutoMoveCamera tween runs,
 * enableInteraction is false and gestures are ignored.
 */
using System;
using HedgehogTeam.EasyTouch;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.Rings.Camera
{
    [RequireComponent(typeof(CameraPathInterpolator))]
    public partial class CameraPathController : MonoBehaviour
    {
        public GameObject zoomInSplineRoot;
        public GameObject zoomOutSplineRoot;
        public bool drawGizmos;

        private CameraPathInterpolator _cameraInterpolator;
        private Transform[] mZoomInTransforms;
        private Transform[] mZoomOutTransforms;

        private bool _isResumed;
        private bool _isZooming;
        /// <summary>
        /// Zoom that Update eases toward; until a pinch, a swipe start or Stop overwrites it, the
        /// camera settles on 0.6.
        /// </summary>
        private float _targetZoom = 0.6f;
        /// <summary>
        /// Time step applied in the last swipe frame; inertia keeps reapplying it as a velocity
        /// that decays.
        /// </summary>
        private float _lastMove;
        /// <summary>
        /// Path time the camera chases; MoveTo can set it below 0 or beyond maxTime so the camera
        /// takes the shorter way round the loop.
        /// </summary>
        private float _targetTime;

        private const float MOVEMENT_INPUT_FACTOR = 0.0005f;
        private const float DURATION = 1;
        private const float MIN_MOVEMENT_INERTIA = 0.0005f;
        private const float MIN_AUTOMOVE = 0.001f;
        private const float MOVEMENT_SPEED = 15;
        private const float INERTIA_FALLOFF = 0.2f;

        private const float ZOOM_INPUT_FACTOR = 0.001f;
        private const float ZOOM_SPEED = 5;
        private const float MIN_ZOOM_INERTIA = 0.001f;

        /// <summary>
        /// Chooses which per-frame update Update runs; NONE leaves time unchanged.
        /// </summary>
        private MovementStatus movementStatus;

        public float currentTime
        {
            get { return _cameraInterpolator.currentTime; }
        }

        public float currentZoom
        {
            get { return _cameraInterpolator.currentZoom; }
        }

        /// <summary>
        /// False only while an AutoMoveCamera tween runs; the gesture handlers and StopMovement do
        /// nothing then.
        /// </summary>
        private bool enableInteraction = true;

        /// <summary>
        /// SWIPE chases _targetTime, INERTIA coasts on _lastMove until it decays, and AUTOMOVE
        /// chases like SWIPE but hands over to INERTIA once close enough.
        /// </summary>
        private enum MovementStatus
        {
            NONE = 0,
            SWIPE,
            INERTIA,
            AUTOMOVE
        }


        public float targetTimee;

        void OnDrawGizmos()
        {
            // Draws only in the editor outside play mode, so the live interpolator is never
            // rebuilt by gizmo code.
            if (Application.isPlaying || !drawGizmos)
            {
                return;
            }

            Transform[] zoomInTrans = GetZoomInTransforms();
            Transform[] zoomOutTrans = GetZoomOutTransforms();
            // Needs at least two nodes per path and equal counts, because the two paths are paired
            // node by node.
            if (zoomInTrans == null || zoomInTrans.Length < 2 || zoomOutTrans == null || zoomOutTrans.Length < 2 ||
                zoomInTrans.Length != zoomOutTrans.Length)
            {
                return;
            }

            CameraPathInterpolator interp = GetComponent(typeof(CameraPathInterpolator)) as CameraPathInterpolator;

            // The interpolator is reset and refilled on every gizmo pass, so edits to node
            // transforms show at once.
            SetupInterpolator(interp, zoomInTrans, zoomOutTrans);
            interp.Initialize();

            DrawPathGizmos(interp, zoomOutTrans, 0);
            DrawPathGizmos(interp, zoomInTrans, 1);
        }

        void DrawPathGizmos(CameraPathInterpolator interp, Transform[] trans, float zoom)
        {
            // Drawing starts at node 0, which sits at time 0.
            Vector3 lastPoint = trans[0].position;
            for (int i = 1; i <= 100; i++)
            {
                // Samples run from 0.01 to 1.0, so the last segment closes the loop back to time
                // 1.
                float currentTime = i / 100f;
                Vector3 currentPoint = interp.GetHermiteAtTime(currentTime, zoom);
                float distance = (currentPoint - lastPoint).magnitude;
                // Longer segments draw redder (a 0.5-unit step gives full red), and the zoom-in
                // path adds green.
                Gizmos.color = new Color(distance * 2, zoom, 0, 1);
                Gizmos.DrawLine(lastPoint, currentPoint);

                lastPoint = currentPoint;

            }
        }


        void Awake()
        {
            // In Awake _cameraInterpolator is still null, since Start assigns it, so only the
            // resumed flag is cleared here.
            Reset();
        }

        void Start()
        {
            _cameraInterpolator = GetComponent(typeof(CameraPathInterpolator)) as CameraPathInterpolator;

            mZoomInTransforms = GetZoomInTransforms();
            mZoomOutTransforms = GetZoomOutTransforms();

            InitializeAndStartInterpolator();
        }

        public void Resume()
        {
            // The _isResumed guard stops handlers from being subscribed twice, which would apply
            // each gesture twice.
            if (_isResumed ||
                mZoomInTransforms.Length < 3 ||
                mZoomOutTransforms.Length < 3 ||
                mZoomInTransforms.Length != mZoomOutTransforms.Length)
            {
                return;
            }

            _isResumed = true;

            EasyTouch.On_Swipe += HandleOn_Swipe;
            EasyTouch.On_SwipeStart += HandleOn_SwipeStart;
            EasyTouch.On_SwipeEnd += HandleOn_SwipeEnd;

            EasyTouch.On_PinchIn += HandleOn_PinchIn;
            EasyTouch.On_PinchOut += HandleOn_PinchOut;
            EasyTouch.On_Pinch += HandleOn_Pinch;
            EasyTouch.On_PinchEnd += HandleOn_PinchEnd;

            // Applies the interpolator's current time and zoom to the camera right away, before
            // any gesture arrives.
            _cameraInterpolator.UpdateCamera();
        }

        public void Stop()
        {
            if (!_isResumed)
            {
                return;
            }

            _isResumed = false;

            EasyTouch.On_Swipe -= HandleOn_Swipe;
            EasyTouch.On_SwipeStart -= HandleOn_SwipeStart;
            EasyTouch.On_SwipeEnd -= HandleOn_SwipeEnd;

            EasyTouch.On_Pinch -= HandleOn_Pinch;
            EasyTouch.On_PinchIn -= HandleOn_PinchIn;
            EasyTouch.On_PinchOut -= HandleOn_PinchOut;
            EasyTouch.On_PinchEnd -= HandleOn_PinchEnd;

            // Ends an open pinch so a later swipe is not blocked by _isZooming staying true, even
            // while interaction is off.
            if (_isZooming)
            {
                _isZooming = false;
            }

            // Ignored while interaction is off, so a running AutoMoveCamera tween keeps going.
            StopMovement();
            // Freezes zoom where it is, so Update does not keep easing after input stops.
            _targetZoom = currentZoom;
        }

        public void Reset()
        {
            _isResumed = false;

            if (_cameraInterpolator != null)
                _cameraInterpolator.Reset();
        }

        public void MoveTo(float newtime, float newZoom)
        {
            _targetTime = newtime;
            _targetZoom = newZoom;

            // Picks whichever of target, target plus maxTime or target minus maxTime lies nearest
            // the current time. With maxTime 1, current 0.9 and target 0.1: |1 + 0.1 - 0.9| = 0.2
            // beats |0.9 - 0.1| = 0.8, so the target becomes 1.1 and the camera goes forward
            // across the loop seam.
            if (Mathf.Abs(_cameraInterpolator.maxTime + _targetTime - currentTime) <
                Mathf.Abs(currentTime - _targetTime))
            {
                _targetTime = _cameraInterpolator.maxTime + _targetTime;
            }
            else if (Mathf.Abs(currentTime - (_targetTime - _cameraInterpolator.maxTime)) <
                     Mathf.Abs(currentTime - _targetTime))
            {
                _targetTime = _targetTime - _cameraInterpolator.maxTime;
            }

            movementStatus = MovementStatus.AUTOMOVE;
        }

        private void SetupInterpolator(CameraPathInterpolator interp, Transform[] zoomInTrans, Transform[] zoomOutTrans)
        {
            interp.Reset();

            // Spaces nodes evenly over [0, 1): with 4 nodes they sit at 0, 0.25, 0.5 and 0.75 on
            // both paths, zoom-out nodes added first.
            float distributionDuration = 1f / zoomInTrans.Length;

            int cont = 0;
            for (; cont < zoomOutTrans.Length; cont++)
            {
                interp.AddZoomOutNode(zoomOutTrans[cont].position, zoomOutTrans[cont].rotation,
                    distributionDuration * cont);
            }

            for (cont = 0; cont < zoomInTrans.Length; cont++)
            {
                interp.AddZoomInNode(zoomInTrans[cont].position, zoomInTrans[cont].rotation,
                    distributionDuration * cont);
            }

            // After the loop cont equals the node count, so the closing segment ends at 1.0, which
            // with 4 nodes is 0.25 after the last node.
            interp.SetAutoCloseMode(distributionDuration * cont);
        }


        private Transform[] GetZoomInTransforms()
        {
            return GetPathTransforms(zoomInSplineRoot);
        }

        private Transform[] GetZoomOutTransforms()
        {
            return GetPathTransforms(zoomOutSplineRoot);
        }

        private Transform[] GetPathTransforms(GameObject splineRoot)
        {
            if (splineRoot != null)
            {
                // Includes the root and all its active descendants in hierarchy order, and that
                // order becomes the node order along the path.
                List<Component> componentsInChildren =
                    new List<Component>(splineRoot.GetComponentsInChildren(typeof(Transform)));
                List<Transform> listTransform =
                    componentsInChildren.ConvertAll<Transform>(delegate(Component c) { return (Transform) c; });
                // The root itself is not a node.
                listTransform.Remove(splineRoot.transform);
                return listTransform.ToArray();
            }

            // With no root set this returns no nodes, so Start reports the paths as unusable.
            return new Transform[0];
        }

        private void InitializeAndStartInterpolator()
        {
            // On mismatched or empty node lists the interpolator is left uninitialized and Resume
            // is never called.
            if (mZoomInTransforms.Length > 0 && mZoomOutTransforms.Length > 0 &&
                mZoomInTransforms.Length == mZoomOutTransforms.Length)
            {
                SetupInterpolator(_cameraInterpolator, mZoomInTransforms, mZoomOutTransforms);
                _cameraInterpolator.Initialize();
                Resume();
            }
            else
            {
                Debug.LogError("The number of node transforms for each path has to be the same, and higher than 0");
            }
        }

        private void StopMovement()
        {
            // Keeps a scripted AutoMoveCamera tween from being cancelled by Stop or a pinch.
            if (!enableInteraction)
            {
                return;
            }

            movementStatus = MovementStatus.NONE;
            _lastMove = 0;
        }

        private void HandleOn_SwipeStart(Gesture gesture)
        {
            if (_isZooming || !enableInteraction)
            {
                return;
            }

            movementStatus = MovementStatus.SWIPE;
            // Starting the target at the current time and zoom means a new swipe begins from rest
            // instead of resuming an old chase.
            _targetTime = _cameraInterpolator.currentTime;
            _targetZoom = currentZoom;

            HandleOn_Swipe(gesture);
        }

        public void AutoMoveCamera(float finalValue , Action callback = null)
        {
            // SWIPE lets Update chase _targetTime while the tween moves it.
            movementStatus = MovementStatus.SWIPE;
            enableInteraction = false;
            // Treats 0 and 1 as the same point on the loop and starts from the end nearer
            // finalValue. For finalValue 0.8 from 0, the tween runs from 1 to 0.8, a span of 0.2
            // instead of 0.8.
            if (finalValue > .5f && _targetTime == 0.0f)
                _targetTime = 1;
            else if (finalValue < .5f && _targetTime == 1)
                _targetTime = 0;
            // Drives _targetTime linearly over DURATION seconds, and UpdateSwipe makes the camera
            // follow it.
            DOTween.To(TweenSetter, _targetTime, finalValue, DURATION).SetEase(Ease.Linear).OnComplete(()=>
            {               
                TweenPositionCompleted();
                if (callback != null)
                    callback();
            });
        }

        private void TweenSetter(float currentValue)
        {
            _targetTime = currentValue;
        }

        private void TweenPositionCompleted()
        {
            // Re-enables gestures before the callback runs, so the callback may start new input.
            movementStatus = MovementStatus.NONE;
            enableInteraction = true;
        }

        private void HandleOn_SwipeEnd(Gesture gesture)
        {
            if (_isZooming || !enableInteraction)
            {
                return;
            }

            // Lets the last swipe step continue as momentum after the finger lifts.
            movementStatus = MovementStatus.INERTIA;
        }

        private void HandleOn_Pinch(Gesture gesture)
        {
            if (!enableInteraction)
            {
                return;
            }

            // Marks a pinch in progress so swipe start and end are ignored until PinchEnd, and
            // halts any movement.
            _isZooming = true;
            StopMovement();
        }

        private void HandleOn_PinchOut(Gesture gesture)
        {
            if (!enableInteraction)
            {
                return;
            }

            // Spreading the fingers raises zoom by deltaPinch times 0.001: a 50-pixel spread adds
            // 0.05.
            float zoom = (gesture.deltaPinch) * ZOOM_INPUT_FACTOR;
            _cameraInterpolator.AddZoom(zoom);
            // Matches the target to the new zoom so UpdateAutoZoom does not pull it back.
            _targetZoom = currentZoom;
        }

        private void HandleOn_PinchIn(Gesture gesture)
        {
            if (!enableInteraction)
            {
                return;
            }

            float zoom = -(gesture.deltaPinch) * ZOOM_INPUT_FACTOR;
            _cameraInterpolator.AddZoom(zoom);
            _targetZoom = currentZoom;
        }

        private void HandleOn_PinchEnd(Gesture gesture)
        {
            if (!enableInteraction)
            {
                return;
            }

            // Swipes are accepted again from here on.
            _isZooming = false;
        }

        private void Update()
        {
            switch (movementStatus)
            {
                case MovementStatus.SWIPE:
                    UpdateSwipe();
                    break;
                case MovementStatus.INERTIA:
                    UpdateInertia();
                    break;
                case MovementStatus.AUTOMOVE:
                    UpdateAutoMove();
                    break;
            }

            // Zoom easing runs apart from movement, so both can change in the same frame.
            if (_targetZoom != currentZoom)
            {
                UpdateAutoZoom();
            }

        }

        private void UpdateSwipe()
        {
            // Covers a fixed share of the remaining gap each frame: at 60 fps the factor is 15/60
            // = 0.25, so a gap of 0.4 shrinks by 0.1.
            float newTime = Mathf.Lerp(currentTime, _targetTime,
                Mathf.Clamp(MOVEMENT_SPEED * Time.deltaTime, 0, 1));
            _lastMove = newTime - currentTime;

            _cameraInterpolator.AddTime(_lastMove);

            // For each loop the interpolator reports for this addition, the target moves by
            // maxTime in the same direction, so it keeps its distance from the current time.
            if (_lastMove > 0)
            {
                int cont = 0;
                for (; cont < _cameraInterpolator.loopsLastAddition; cont++)
                {
                    _targetTime -= _cameraInterpolator.maxTime;
                }
            }
            else if (_lastMove < 0)
            {
                int cont = 0;
                for (; cont < _cameraInterpolator.loopsLastAddition; cont++)
                {
                    _targetTime += _cameraInterpolator.maxTime;
                }
            }
        }

        private void UpdateInertia()
        {
            _cameraInterpolator.AddTime(_lastMove);

            // Decays the velocity by deltaTime/0.2 each frame, about 8% at 60 fps, until it drops
            // below MIN_MOVEMENT_INERTIA.
            _lastMove = Mathf.Lerp(_lastMove, 0, Mathf.Clamp(Time.deltaTime / INERTIA_FALLOFF, 0, 1));

            if (Mathf.Abs(_lastMove) < MIN_MOVEMENT_INERTIA)
            {
                movementStatus = MovementStatus.NONE;
            }
        }

        private void UpdateAutoMove()
        {
            UpdateSwipe();

            // if we are close to our target, stop moving automatically
            if (Mathf.Abs(_targetTime - currentTime) < MIN_AUTOMOVE)
            {
                // Handing over to INERTIA lets the last small step fade out instead of stopping
                // dead.
                movementStatus = MovementStatus.INERTIA;
            }
        }

        private void UpdateAutoZoom()
        {
            float zoomAmount = 0;

            // just to put the zoom at the exact value
            if (Mathf.Abs(_targetZoom - currentZoom) < MIN_ZOOM_INERTIA)
            {
                // The difference is below 0.001, so it is applied whole to land exactly on the
                // target and end the easing in Update.
                zoomAmount = (_targetZoom - currentZoom);
            }
            else
            {
                // Eases by ZOOM_SPEED times deltaTime of the remaining gap, about 8% per frame at
                // 60 fps.
                float newZoom = Mathf.Lerp(currentZoom, _targetZoom, Mathf.Clamp(ZOOM_SPEED * Time.deltaTime, 0, 1));
                zoomAmount = (newZoom - currentZoom);
            }

            _cameraInterpolator.AddZoom(zoomAmount);
        }

        public void SetEnableInteraction(bool interaction)
        {
            enableInteraction = interaction;
        }
    }
}

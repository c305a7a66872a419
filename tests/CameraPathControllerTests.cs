/*
 * Drives CameraPathController with EasyTouch gestures and checks its path time and zoom. MapCamera
 * builds a camera with both a path interpolator and the controller, and gives it zoom-in and
 * zoom-out paths. It then runs one frame so the controller starts. Swipe raises the start event,
 * then a swipe event each frame, then the end event.
 */
using HedgehogTeam.EasyTouch;
using Host;
using UnityEngine;
using Xunit;
using Zaltanix.Rings.Camera;

public class CameraPathControllerTests
{
	/// <summary>The map camera on a square loop of four nodes, started and run for a frame.</summary>
	private static CameraPathController MapCamera()
	{
		Engine.Reset();
		var camera = new GameObject("Main Camera");
		camera.AddComponent<CameraPathInterpolator>();
		CameraPathController controller = camera.AddComponent<CameraPathController>();
		controller.zoomInSplineRoot = Screens.Path("ZoomIn", 5);
		controller.zoomOutSplineRoot = Screens.Path("ZoomOut", 10);
		Engine.Frame();
		return controller;
	}

	private static void Swipe(float dx, int steps)
	{
		var gesture = new Gesture { deltaPosition = new Vector2(dx, 0) };
		EasyTouch.RaiseSwipeStart(gesture);
		for (int i = 0; i < steps; i++)
		{
			EasyTouch.RaiseSwipe(gesture);
			Engine.Frame();
		}
		EasyTouch.RaiseSwipeEnd(gesture);
	}

	[Fact]
	public void TheCameraStartsOnThePathAndSettlesAtItsStartingZoom()
	{
		CameraPathController controller = MapCamera();
		Engine.RunFor(3);
		Assert.Equal(0.6f, controller.currentZoom, 3);
		// The x of 7 lies 0.6 of the way from 10 to 5, the sizes given to the zoom-out and zoom-in
		// paths.
		Assert.Equal(new Vector3(7, 0, 0), controller.transform.position);
	}

	[Fact]
	public void ASwipeLeftMovesTheCameraOnAndItsInertiaCarriesOn()
	{
		CameraPathController controller = MapCamera();
		// A negative delta moves the path time forward.
		Swipe(-100, 4);
		float released = controller.currentTime;
		Assert.True(released > 0);
		Engine.RunFor(3);
		Assert.True(controller.currentTime > released);
	}

	[Fact]
	public void ASwipeRightGoesBackPastTheLoopsStart()
	{
		CameraPathController controller = MapCamera();
		Swipe(100, 4);
		Engine.RunFor(3);
		// Swiping back from time 0 wraps past the loop's start to a time beyond 0.5.
		Assert.True(controller.currentTime > 0.5f);
	}

	[Fact]
	public void PinchingOutZoomsInAndNoSwipeMovesTheCameraMeanwhile()
	{
		CameraPathController controller = MapCamera();
		Engine.RunFor(3);
		var pinch = new Gesture { deltaPinch = 100 };
		EasyTouch.RaisePinch(pinch);
		EasyTouch.RaisePinchOut(pinch);
		Swipe(-100, 4);
		EasyTouch.RaisePinchEnd(pinch);
		// Pinching out raises the zoom from the settled 0.6 to 0.7, and the swipe made during the
		// pinch leaves the time at 0.
		Assert.Equal(0.7f, controller.currentZoom, 3);
		Assert.Equal(0, controller.currentTime);
	}
}

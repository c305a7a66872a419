/*
 * Checks CameraPathInterpolator's Hermite spline on a closed square loop: position follows time
 * along the path and blends between the zoom-out and zoom-in paths by zoom. Square must add every
 * node, close the loop and call Initialize before any time or zoom is added.
 */
using UnityEngine;
using Xunit;
using Zaltanix.Rings.Camera;

public class CameraPathTests
{
	/// <summary>A square loop of four nodes a quarter apart; the zoomed-in square is half as big.</summary>
	private static CameraPathInterpolator Square()
	{
		Engine.Reset();
		var path = new GameObject("Camera").AddComponent<CameraPathInterpolator>();
		path.Reset();
		Vector3[] corners = { new Vector3(10, 0, 0), new Vector3(0, 0, 10), new Vector3(-10, 0, 0), new Vector3(0, 0, -10) };
		for (int i = 0; i < corners.Length; i++)
		{
			path.AddZoomOutNode(corners[i], Quaternion.identity, i * 0.25f);
			path.AddZoomInNode(corners[i] * 0.5f, Quaternion.identity, i * 0.25f);
		}
		path.SetAutoCloseMode(1);
		path.Initialize();
		return path;
	}

	[Fact]
	public void TheCameraPassesThroughTheNodesOfThePathItsZoomPicks()
	{
		CameraPathInterpolator path = Square();
		path.AddTime(0.25f);
		// A quarter of the loop reaches the second node.
		Assert.Equal(new Vector3(0, 0, 10), path.transform.position);

		path.AddZoom(1);
		// Zoom 1 takes the zoom-in path, half the size; going back by 0.5 lands halfway between,
		// at 7.5.
		Assert.Equal(new Vector3(0, 0, 5), path.transform.position);
		path.AddZoom(-0.5f);
		Assert.Equal(new Vector3(0, 0, 7.5f), path.transform.position);
	}

	[Fact]
	public void BetweenNodesTheSplineBulgesOutwardAndTheLoopCloses()
	{
		CameraPathInterpolator path = Square();
		Vector3 half = path.GetHermiteAtTime(0.125f, 0);
		// Midway between the first two corners the curve lies farther from the centre than the
		// chord's midpoint (5, 0, 5).
		Assert.True(half.magnitude > new Vector3(5, 0, 5).magnitude);
		Assert.Equal(new Vector3(10, 0, 0), path.GetHermiteAtTime(1, 0));
		// Time 1 is back on the first node, and times -0.1 and 0.9 give the same point.
		Assert.Equal(path.GetHermiteAtTime(0.9f, 1), path.GetHermiteAtTime(-0.1f, 1));
	}

	[Fact]
	public void TimeWrapsAtTheLoopsEndAndCountsTheWraps()
	{
		CameraPathInterpolator path = Square();
		path.AddTime(0.9f);
		Assert.Equal(0, path.loopsLastAddition);
		path.AddTime(2.2f);
		// 0.9 + 2.2 = 3.1 crosses the end three times and leaves 0.1.
		Assert.Equal(3, path.loopsLastAddition);
		Assert.Equal(0.1f, path.currentTime, 4);
		path.AddTime(-0.3f);
		// 0.1 - 0.3 = -0.2 wraps back once to 0.8; a backward wrap also counts as 1.
		Assert.Equal(1, path.loopsLastAddition);
		Assert.Equal(0.8f, path.currentTime, 4);
	}
}

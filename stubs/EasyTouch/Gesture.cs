// Stand-in for EasyTouch's gesture: what the host says was touched and how far the fingers moved.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		/// <summary>The object the touch is on, as the host picks it.</summary>
		public GameObject touchedObject;

		/// <summary>The swipe's movement since the last swipe event, in screen units.</summary>
		public Vector2 deltaPosition;

		/// <summary>How much the distance between the two fingers changed, in screen units.</summary>
		public float deltaPinch;

		/// <summary>A touch on an object is over its rect and over the rects of its parents.</summary>
		public bool IsOverRectTransform(RectTransform rectTransform, Camera camera)
		{
			return touchedObject != null && rectTransform != null && touchedObject.transform.IsChildOf(rectTransform);
		}
	}
}

// Stand-in for EasyTouch's gesture events: nothing is read from a screen; the host raises each gesture.
using System;

namespace HedgehogTeam.EasyTouch
{
	public static class EasyTouch
	{
		public static event Action<Gesture> On_SimpleTap;
		public static event Action<Gesture> On_LongTapStart;
		public static event Action<Gesture> On_SwipeStart;
		public static event Action<Gesture> On_Swipe;
		public static event Action<Gesture> On_SwipeEnd;
		public static event Action<Gesture> On_Pinch;
		public static event Action<Gesture> On_PinchIn;
		public static event Action<Gesture> On_PinchOut;
		public static event Action<Gesture> On_PinchEnd;

		/// <summary>Whether gestures over the UI are reported too; every raised gesture is reported either way.</summary>
		public static bool UICompatibility { get; private set; } = true;

		public static void SetUICompatibily(bool value) { UICompatibility = value; }

		public static void RaiseSimpleTap(Gesture gesture) { On_SimpleTap?.Invoke(gesture); }

		public static void RaiseLongTapStart(Gesture gesture) { On_LongTapStart?.Invoke(gesture); }

		public static void RaiseSwipeStart(Gesture gesture) { On_SwipeStart?.Invoke(gesture); }

		public static void RaiseSwipe(Gesture gesture) { On_Swipe?.Invoke(gesture); }

		public static void RaiseSwipeEnd(Gesture gesture) { On_SwipeEnd?.Invoke(gesture); }

		public static void RaisePinch(Gesture gesture) { On_Pinch?.Invoke(gesture); }

		public static void RaisePinchIn(Gesture gesture) { On_PinchIn?.Invoke(gesture); }

		public static void RaisePinchOut(Gesture gesture) { On_PinchOut?.Invoke(gesture); }

		public static void RaisePinchEnd(Gesture gesture) { On_PinchEnd?.Invoke(gesture); }
	}
}

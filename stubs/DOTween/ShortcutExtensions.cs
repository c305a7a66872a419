// Stand-in for DOTween's shortcuts: the DO* methods on transforms and graphics, and the kill and complete by target.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			Vector2 start = target.anchoredPosition;
			return new Tween(target, duration, p =>
			{
				Vector2 v = start + (endValue - start) * p;
				target.anchoredPosition = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
			});
		}

		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			float start = target.localPosition.y;
			return new Tween(target, duration, p =>
			{
				Vector3 v = target.localPosition;
				v.y = start + (endValue - start) * p;
				target.localPosition = v;
			});
		}

		/// <summary>Adds byValue to the scale over the duration, on top of whatever else changes it.</summary>
		public static Tween DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
		{
			float added = 0f;
			return new Tween(target, duration, p =>
			{
				target.localScale += byValue * (p - added);
				added = p;
			});
		}

		public static Tween DOColor(this Graphic target, Color endValue, float duration)
		{
			Color start = target.color;
			return new Tween(target, duration, p => target.color = new Color(
				start.r + (endValue.r - start.r) * p,
				start.g + (endValue.g - start.g) * p,
				start.b + (endValue.b - start.b) * p,
				start.a + (endValue.a - start.a) * p));
		}

		/// <summary>Moves along the straight lines from the current position through the waypoints, at even speed.</summary>
		public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color gizmoColor)
		{
			Vector3[] points = new[] { target.position }.Concat(path).ToArray();
			float[] lengths = new float[points.Length];
			for (int i = 1; i < points.Length; i++)
				lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
			float total = lengths[lengths.Length - 1];
			return new Tween(target, duration, p =>
			{
				float d = p * total;
				int i = 1;
				while (i < points.Length - 1 && lengths[i] < d)
					i++;
				float segment = lengths[i] - lengths[i - 1];
				target.position = i >= points.Length ? points[0]
					: Vector3.Lerp(points[i - 1], points[i], segment > 0 ? (d - lengths[i - 1]) / segment : 1f);
			});
		}

		/// <summary>Sends the target's tweens to their end and calls their OnComplete.</summary>
		public static void DOComplete(this Component target) { DOTween.Complete(target); }

		/// <summary>Stops the target's tweens where they are.</summary>
		public static void DOKill(this Component target) { DOTween.Kill(target); }
	}

	public enum PathType { Linear }

	public enum PathMode { Full3D }
}

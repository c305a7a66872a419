// Stand-in for DOTween's ease types and their curves.

namespace DG.Tweening
{
	public enum Ease { Linear, InOutQuad, OutBounce }

	internal static class Easing
	{
		/// <summary>The eased position of a position from 0 to 1.</summary>
		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.InOutQuad:
					return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
				case Ease.OutBounce:
					return Bounce(t);
				default:
					return t;
			}
		}

		/// <summary>Falls to 1 and bounces back three times, each bounce lower.</summary>
		private static float Bounce(float t)
		{
			const float n = 7.5625f, d = 2.75f;
			if (t < 1 / d)
				return n * t * t;
			if (t < 2 / d)
				return n * (t -= 1.5f / d) * t + 0.75f;
			if (t < 2.5f / d)
				return n * (t -= 2.25f / d) * t + 0.9375f;
			return n * (t -= 2.625f / d) * t + 0.984375f;
		}
	}
}

// Stand-in for UnityEngine's cameras, lights, canvas, render settings and gizmos: they hold their values; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A perspective camera looking along its forward axis, on a portrait screen (9:16).</summary>
	public class Camera : Behaviour
	{
		private const float Aspect = 9f / 16f;

		[SerializeField] public float fieldOfView = 60f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		/// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			if (Math.Abs(local.z) < 1e-6f)
				return new Vector3(0.5f, 0.5f, 0);
			return new Vector3(0.5f + local.x / (local.z * h * Aspect) * 0.5f, 0.5f + local.y / (local.z * h) * 0.5f, local.z);
		}
	}

	public class Light : Behaviour { }

	public class Canvas : Behaviour { }

	/// <summary>No mode is named by the game; a setting keeps whichever value it holds.</summary>
	public enum FogMode { }

	public static class RenderSettings
	{
		public static Rendering.AmbientMode ambientMode;
		public static Color ambientLight;
		public static FogMode fogMode;
		public static bool fog;
		public static Color fogColor;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static float fogDensity;
		public static Material skybox;
		public static Light sun;
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}

namespace UnityEngine.Rendering
{
	/// <summary>No mode is named by the game; a setting keeps whichever value it holds.</summary>
	public enum AmbientMode { }
}

// Stand-in for TextMesh Pro's colour gradient asset: four corner colours.
using UnityEngine;

namespace TMPro
{
	public class TMP_ColorGradient : ScriptableObject
	{
		public Color topLeft = Color.white;
		public Color topRight = Color.white;
		public Color bottomLeft = Color.white;
		public Color bottomRight = Color.white;
	}
}

// Stand-in for UnityEngine's renderers and particle system: they hold their values; nothing is drawn.
namespace UnityEngine
{
	public class SpriteRenderer : Component { }

	public class TextMesh : Component
	{
		[SerializeField] public string text = "";
	}

	public class ParticleSystem : Component
	{
		[SerializeField] public Color startColor = Color.white;
	}
}

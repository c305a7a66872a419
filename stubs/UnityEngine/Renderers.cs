// Stand-in for UnityEngine's renderers and particle system: they hold their values; nothing is drawn.
namespace UnityEngine
{
	public class SpriteRenderer : Component
	{
		[SerializeField] public Sprite sprite;
	}

	public class MeshRenderer : Component
	{
		[SerializeField] public Material material = new Material();
	}

	public class TextMesh : Component
	{
		[SerializeField] public string text = "";
	}

	public class ParticleSystem : Component
	{
		[SerializeField] public Color startColor = Color.white;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}
}

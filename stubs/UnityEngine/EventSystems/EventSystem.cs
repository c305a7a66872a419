// Stand-in for UnityEngine.EventSystems' event system: touches come from the host onto objects, never through a pointer over the UI.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		/// <summary>The enabled event system.</summary>
		public static EventSystem current { get; private set; }

		public GameObject currentSelectedGameObject { get; }

		public bool IsPointerOverGameObject() { return false; }

		private void OnEnable() { current = this; }

		private void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}
}

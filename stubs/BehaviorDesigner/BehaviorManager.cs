// Stand-in for Behavior Designer's behavior manager: ticks a tree when asked.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	/// <summary>Only manual ticking exists: a tree runs when Tick is called for it.</summary>
	public enum UpdateIntervalType { Manual }

	public class BehaviorManager : MonoBehaviour
	{
		private static BehaviorManager _instance;

		/// <summary>The scene's manager; one is made if the scene has none.</summary>
		public static BehaviorManager instance
		{
			get
			{
				if (_instance == null)
					_instance = FindObjectOfType<BehaviorManager>() ?? new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
				return _instance;
			}
		}

		public UpdateIntervalType UpdateInterval { get; set; }

		public void Tick(BehaviorTree behaviorTree) { behaviorTree.Tick(); }
	}
}

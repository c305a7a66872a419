// Stand-in for Zenject's contexts: ProjectContext holds the project-wide container, parent of each scene's SceneContext.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
	public abstract class Context : MonoBehaviour
	{
		public List<MonoInstaller> Installers = new List<MonoInstaller>();

		public DiContainer Container { get; protected set; }

		/// <summary>Runs the installers, binds the ZenjectBinding components, injects the objects, then builds NonLazy bindings.</summary>
		protected void Install(IEnumerable<GameObject> objects)
		{
			Container.Bind(GetType()).FromInstance(this);
			foreach (MonoInstaller installer in Installers)
			{
				Container.Inject(installer);
				installer.InstallBindings();
			}
			List<GameObject> all = objects.ToList();
			foreach (ZenjectBinding binding in all.SelectMany(go => go.GetComponents<ZenjectBinding>()))
				foreach (Component c in binding.Components)
					Container.Bind(c.GetType()).WithId(string.IsNullOrEmpty(binding.Identifier) ? null : binding.Identifier).FromInstance(c);
			foreach (GameObject go in all)
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
					Container.QueueForInject(mb);
			Container.ResolveRoots();
		}
	}

	[DefaultExecutionOrder(-10000)]
	public class ProjectContext : Context
	{
		private static ProjectContext _instance;

		/// <summary>The project context; an empty one is made the first time if none was.</summary>
		public static ProjectContext Instance
		{
			get
			{
				if (_instance == null)
					new GameObject("ProjectContext").AddComponent<ProjectContext>();
				return _instance;
			}
		}

		public static bool HasInstance { get { return _instance != null; } }

		private void Awake()
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			Container = new DiContainer();
			Install(gameObject.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject));
		}
	}

	[DefaultExecutionOrder(-9999)]
	public class SceneContext : Context
	{
		private void Awake()
		{
			Container = new DiContainer(ProjectContext.Instance.Container);
			Install(gameObject.scene.GetRootGameObjects().SelectMany(root => root.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject));
		}
	}

	/// <summary>Binds the listed components in the scene's container when the scene is installed.</summary>
	public class ZenjectBinding : MonoBehaviour
	{
		public Component[] Components = new Component[0];
		public string Identifier;
	}
}

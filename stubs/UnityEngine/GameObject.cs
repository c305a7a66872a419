// Stand-in for UnityEngine.GameObject: components, activation, tags, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		internal SceneRecord _scene;
		internal bool _isAsset;
		private bool _activeSelf = true;
		private Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, SceneRecord.Loading ?? SceneManager.ActiveRecord) { }

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, SceneRecord scene)
		{
			this.name = name;
			_scene = scene;
			_isAsset = scene == null;
			Engine.Register(this);
			// Every new object gets a RectTransform in this stub, where Unity gives an object made
			// this way a plain Transform.
			_transform = (Transform)AddComponent(typeof(RectTransform));
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public Scene scene { get { return new Scene(transform.root.gameObject._scene); } }

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = _transform?.parent;
				GameObject root = parent == null ? this : transform.root.gameObject;
				return _activeSelf && !root._isAsset && !_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			var before = Subtree().Select(go => (go, go.activeInHierarchy)).ToList();
			_activeSelf = value;
			foreach (var (go, was) in before)
				if (go.activeInHierarchy != was)
					go.ActivationChanged(!was);
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform child in transform.Children.ToList())
				foreach (GameObject go in child.gameObject.Subtree())
					yield return go;
		}

		internal void ActivationChanged(bool active)
		{
			foreach (Component c in Components.ToList())
				if (c is Behaviour b)
				{
					if (active)
						Engine.Activate(b);
					else
						Engine.Deactivate(b);
				}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b && activeInHierarchy)
				Engine.Activate(b);
			return c;
		}

		internal void Attach(Component c)
		{
			c._gameObject = this;
			Components.Add(c);
			if (c is MonoBehaviour mb)
				Engine.Register(mb);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed); }

		public Component GetComponent(string type) { return Components.FirstOrDefault(c => c.GetType().Name == type && !c._destroyed); }

		public T[] GetComponents<T>() { return Components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Subtree().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Subtree().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.Components.Where(c => type.IsInstanceOfType(c) && !c._destroyed)).ToArray();
		}

		/// <summary>
		/// Checks each parent whether it is active or not, where Unity's overload without arguments
		/// returns only components on active objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in Components.ToList())
				if (c is MonoBehaviour mb)
					mb.CallByName(methodName, value);
		}

		/// <summary>The first active object of that name, or the object at that path.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match)
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		internal override void DestroyNow()
		{
			if (_destroyed)
				return;
			if (activeInHierarchy)
				foreach (GameObject go in Subtree().Reverse())
					go.ActivationChanged(false);
			foreach (Transform child in transform.Children.ToList())
				child.gameObject.DestroyNow();
			foreach (Component c in Components.ToList())
				c.DestroyNow();
			transform.SetParent(null);
			_destroyed = true;
			Engine.Unregister(this);
		}
	}
}

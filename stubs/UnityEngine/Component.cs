// Stand-in for UnityEngine.Component and Behaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject?.transform; } }

		public override string name { get { return _gameObject?.name; } set { _gameObject.name = value; } }

		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }

		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

		public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }

		public void SendMessage(string methodName, object value = null) { _gameObject.SendMessage(methodName, value); }

		internal override void DestroyNow()
		{
			if (_destroyed)
				return;
			if (this is Behaviour b)
				Engine.Deactivate(b);
			if (this is MonoBehaviour mb)
				Engine.Destroyed(mb);
			_gameObject?.Components.Remove(this);
			_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;
		internal bool _awoken, _enableNotified;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (gameObject != null && gameObject.activeInHierarchy)
				{
					if (value)
						Engine.Activate(this);
					else
						Engine.Deactivate(this);
				}
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}
}

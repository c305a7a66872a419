// Stand-in for UnityEngine.Transform: the hierarchy, Find and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> Children = new List<Transform>();
		private Transform _parent;

		[SerializeField] public Vector3 localPosition;
		[SerializeField] public Quaternion localRotation = Quaternion.identity;
		[SerializeField] public Vector3 localScale = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent(value); } }

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public int childCount { get { return Children.Count; } }

		public Transform GetChild(int index) { return Children[index]; }

		public IEnumerator GetEnumerator() { return Children.ToList().GetEnumerator(); }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (_parent == newParent)
				return;
			var before = gameObject.Subtree().Select(go => (go, go.activeInHierarchy)).ToList();
			Vector3 world = position;
			_parent?.Children.Remove(this);
			_parent = newParent;
			newParent?.Children.Add(this);
			// Only the world position is kept. Unity also keeps the world rotation and scale.
			if (worldPositionStays)
				position = world;
			foreach (var (go, was) in before)
				if (go.activeInHierarchy != was)
					go.ActivationChanged(!was);
		}

		/// <summary>
		/// Root objects all report index 0, and SetSiblingIndex does nothing for them, while Unity
		/// orders the roots within their scene.
		/// </summary>
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent.Children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (_parent == null)
				return;
			_parent.Children.Remove(this);
			_parent.Children.Insert(Mathf.Clamp(index, 0, _parent.Children.Count), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void DetachChildren()
		{
			foreach (Transform child in Children.ToList())
				child.SetParent(null);
		}

		/// <summary>A direct child by name, or a descendant by a path such as "a/b".</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.Children.FirstOrDefault(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t._parent)
				if (t == p)
					return true;
			return false;
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		/// <summary>
		/// This moves in the parent's axes, while Unity's Translate moves along the object's own
		/// axes by default.
		/// </summary>
		public void Translate(Vector3 translation) { localPosition += translation; }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal }

		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
		public Vector2 anchorMin;
		public Vector2 anchorMax;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }

		/// <summary>Sets the width (the one axis there is) to size.</summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size) { sizeDelta = new Vector2(size, sizeDelta.y); }
	}
}

// Stand-in for DoozyUI's UIElement: shows and hides its object and raises the in/out animation events.
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
	/// <summary>
	/// A named piece of UI. No animation is played: showing activates the object and raises the in
	/// events at once; hiding raises the out events and, if disableWhenHidden, deactivates it.
	/// </summary>
	public class UIElement : MonoBehaviour
	{
		public string elementName = "";
		public bool disableWhenHidden = true;

		/// <summary>Hidden in its first frame, after its object's components have started, as the inspector's start-hidden option does.</summary>
		public bool startHidden;

		public bool useInAnimationsStartEvents;
		public bool useInAnimationsFinishEvents;
		public bool useOutAnimationsStartEvents;
		public bool useOutAnimationsFinishEvents;

		public UnityEvent onInAnimationsStart = new UnityEvent();
		public UnityEvent onInAnimationsFinish = new UnityEvent();
		public UnityEvent onOutAnimationsStart = new UnityEvent();
		public UnityEvent onOutAnimationsFinish = new UnityEvent();

		private void Start()
		{
			if (startHidden)
				Invoke(nameof(HideAtStart), 0f);
		}

		private void HideAtStart() { Hide(true); }

		public void Show() { Show(false); }

		public void Show(bool instantAction)
		{
			gameObject.SetActive(true);
			if (useInAnimationsStartEvents)
				onInAnimationsStart.Invoke();
			if (useInAnimationsFinishEvents)
				onInAnimationsFinish.Invoke();
		}

		public void Hide() { Hide(false); }

		public void Hide(bool instantAction)
		{
			if (useOutAnimationsStartEvents)
				onOutAnimationsStart.Invoke();
			if (useOutAnimationsFinishEvents)
				onOutAnimationsFinish.Invoke();
			if (disableWhenHidden)
				gameObject.SetActive(false);
		}
	}
}

// Stand-in for UnityEngine.UI's controls: they keep their values and raise their events.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		[SerializeField] public bool interactable = true;

		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] public float minValue;
		[SerializeField] public float maxValue = 1f;
		[SerializeField] public bool wholeNumbers;
		[SerializeField] public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField] private float _value;

		public float value
		{
			get { return _value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers)
					v = Mathf.Round(v);
				if (v == _value)
					return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}

		public float normalizedValue { get { return maxValue == minValue ? 0 : (_value - minValue) / (maxValue - minValue); } }
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] public ToggleGroup group;
		[SerializeField] public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] private bool _isOn;

		/// <summary>Turning a toggle on turns the others of its group off.</summary>
		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (value == _isOn)
					return;
				_isOn = value;
				if (value && group != null)
					group.TurnOthersOff(this);
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>Keeps one toggle of those naming it as their group on at a time.</summary>
	public class ToggleGroup : MonoBehaviour
	{
		internal void TurnOthersOff(Toggle on)
		{
			foreach (Toggle t in Engine.SceneObjects().SelectMany(go => go.GetComponents<Toggle>()))
				if (t != on && t.group == this)
					t.isOn = false;
		}
	}

	public class Scrollbar : Selectable
	{
		[SerializeField] private float _size = 0.2f;

		/// <summary>The handle's share of the bar, from 0 to 1.</summary>
		public float size { get { return _size; } set { _size = Mathf.Clamp01(value); } }
	}
}

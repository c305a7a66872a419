// Stand-in for UnityEngine.UI's controls: they keep their values and raise their events.
using System;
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
}

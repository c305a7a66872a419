// Stand-in for TextMesh Pro's dropdown: holds its options and selected index and raises its event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;

			public OptionData(string text) { this.text = text; }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] public List<OptionData> options = new List<OptionData>();
		[SerializeField] public DropdownEvent onValueChanged = new DropdownEvent();
		[SerializeField] private int _value;

		/// <summary>The selected option's index, kept within the options.</summary>
		public int value
		{
			get { return _value; }
			set
			{
				int v = Mathf.Clamp(value, 0, Math.Max(options.Count - 1, 0));
				if (v == _value)
					return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}

		/// <summary>Empties the list; the value goes back to the first option without a change event, as no one chose it.</summary>
		public void ClearOptions()
		{
			options.Clear();
			_value = 0;
		}

		public void AddOptions(List<string> options)
		{
			this.options.AddRange(options.Select(o => new OptionData(o)));
		}
	}
}

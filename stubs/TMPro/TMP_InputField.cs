// Stand-in for TextMesh Pro's input field: holds its text and raises its events.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] public OnChangeEvent onValueChanged = new OnChangeEvent();
		/// <summary>
		/// Never raised here; TextMesh Pro raises it when editing ends.
		/// </summary>
		[SerializeField] public SubmitEvent onEndEdit = new SubmitEvent();
		[SerializeField] private string _text = "";

		public string text
		{
			get { return _text; }
			set
			{
				string v = value ?? "";
				if (v == _text)
					return;
				_text = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}

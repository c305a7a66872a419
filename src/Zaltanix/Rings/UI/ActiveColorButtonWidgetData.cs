/*
 * Holds a button's on/off state and the colour for each state, on top of the base button data.
 * ActiveColorButtonWidget picks the icon colour from these on each refresh.
 */
using System;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Button data with an on/off state and the colours that show it.
	/// </summary>
	public class ActiveColorButtonWidgetData : BaseButtonWidgetData
	{
		/// <summary>
		/// Setting this alone leaves the icon colour as it was until the next refresh;
		/// ActiveColorButtonWidget.UpdateData sets it and refreshes.
		/// </summary>
		public bool isActive;
		public Color activeColor;
		public Color desactiveColor;

		/// <summary>
		/// For buttons whose function is a number; the base takes the icon before the function,
		/// unlike this parameter list.
		/// </summary>
		public ActiveColorButtonWidgetData(bool _isActive, Color _activeColor, Color _desactiveColor, string _nameText, int _function, Sprite _spriteIcon, Action<int> _clickCallback, string _blockedText = null, Action<string> _blockedCallback = null)
			: base(_nameText, _spriteIcon, _function, _clickCallback, _blockedText, _blockedCallback)
		{
			isActive = _isActive;
			activeColor = _activeColor;
			desactiveColor = _desactiveColor;
		}

		/// <summary>
		/// The same for buttons whose function is a string.
		/// </summary>
		public ActiveColorButtonWidgetData(bool _isActive, Color _activeColor, Color _desactiveColor, string _nameText, string _function, Sprite _spriteIcon, Action<string> _clickCallback, string _blockedText = null, Action<string> _blockedCallback = null)
			: base(_nameText, _spriteIcon, _function, _clickCallback, _blockedText, _blockedCallback)
		{
			isActive = _isActive;
			activeColor = _activeColor;
			desactiveColor = _desactiveColor;
		}
	}
}

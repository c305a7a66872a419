/*
 * Extends the active-color button data with a skill-blocked flag that SkillButtonWidget reads.
 */
using UnityEngine;
using System;

namespace Zaltanix.Rings.UI
{
	public class SkillButtonWidgetData : ActiveColorButtonWidgetData
	{
		/// <summary>
		/// The two overloads match the base constructors: one identifies the function by an int and
		/// the other by a string, each with a click callback of the same type, and both only add
		/// skillBlocked.
		/// </summary>
		public SkillButtonWidgetData(bool _skillBlocked, bool _isActive, Color _activeColor, Color _desactiveColor, string _nameText, int _function, Sprite _spriteIcon, Action<int> _clickCallback, string _blockedText = null, Action<string> _blockedCallback = null):base(_isActive, _activeColor, _desactiveColor, _nameText, _function, _spriteIcon, _clickCallback, _blockedText, _blockedCallback){
			skillBlocked = _skillBlocked;
		}

		public SkillButtonWidgetData(bool _skillBlocked, bool _isActive, Color _activeColor, Color _desactiveColor, string _nameText, string _function, Sprite _spriteIcon, Action<string> _clickCallback, string _blockedText = null, Action<string> _blockedCallback = null):base(_isActive, _activeColor, _desactiveColor, _nameText, _function, _spriteIcon, _clickCallback, _blockedText, _blockedCallback){
			skillBlocked = _skillBlocked;
		}

		public bool skillBlocked;
	}
}

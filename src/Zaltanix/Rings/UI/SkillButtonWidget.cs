/*
 * A color button whose icon also switches to the inactive color while the skill is blocked, after
 * the base refresh.
 */
using UnityEngine;

using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	public class SkillButtonWidget : ActiveColorButtonWidget
	{
		private SkillButtonWidgetData data {
			get { return (SkillButtonWidgetData)baseData; }
			set { baseData = value; }
		}

		public override void Refresh ()
		{
			base.Refresh ();
			icon.color = data.skillBlocked ? data.desactiveColor : data.activeColor;
		}
	}
}

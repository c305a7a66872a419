using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// The skill buttons of the character whose turn it is, one per skill, the spare ones hidden.
	/// </summary>
	public class UIBattleSkills : MonoBehaviour
	{
		public List<SkillBattleButton> buttons = new List<SkillBattleButton>();

		public void ShowButtons(RingsBattleCharacterController _owner, List<RingsSkillModel> _skills, IAssetProvider _assetProvider)
		{
			for (int i = 0; i < buttons.Count; i++)
			{
				if (i < _skills.Count)
				{
					buttons[i].ShowSkill(_owner, _skills[i], i, _assetProvider);
				}
				else
				{
					buttons[i].Disable();
				}
			}
		}

		public void HideButtons()
		{
			foreach (SkillBattleButton button in buttons)
			{
				button.Disable();
			}
		}
	}
}

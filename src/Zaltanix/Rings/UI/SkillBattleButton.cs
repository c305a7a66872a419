/*
 * Button for one skill of a battle character. ShowSkill fills in the icon, cooldown number and
 * cooldown fill, greys out passive skills and hides invisible ones. A click reports the skill to
 * UIBattleController once and starts the selection particles; UnSelect or Disable re-arm it.
 */
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	public class SkillBattleButton : MonoBehaviour
	{
		private RingsSkillModel skill;
		private RingsBattleCharacterController owner;

		[SerializeField] private TextMeshProUGUI cooldown;
		private System.Collections.Generic.List<ArrowButtonWidget> arrows;
		private Image image;
		[SerializeField] private Image cooldownSprite;
		private bool skillChosen = false;
		private int pos;

		[SerializeField] private ParticleSystem selectedParticles;

		public void ShowSkill(RingsBattleCharacterController owner, RingsSkillModel skill, int _pos, Zaltanix.Core.Game.AssetsProviders.IAssetProvider assetManager, bool selected = false)
		{
			gameObject.SetActive(true);
			image = gameObject.GetComponent<Image>();
			image.enabled = true;
			pos = _pos;
			this.skill = skill;
			this.owner = owner;

			// A zero or negative cooldown shows no number.
			if(skill.Cooldown <= 0)
			{
				cooldown.text = string.Empty;
			}
			else
			{
				cooldown.text = skill.Cooldown.ToString();
			}

			image.sprite = assetManager.ProvideResourceByName<Sprite>(ConfigResources.GetIconDefault(skill.Id));

			if(skill.IsPassiveSkill)
			{
				image.color = new Color(0.5f, 0.5f, 0.5f, 0.9f);
			}
			else
			{
				image.color = Color.white;
			}

			// A base cooldown of 0 would divide by zero; otherwise fill is remaining over base,
			// e.g. Cooldown 2 over BaseCooldown 4 gives 0.5.
			if(skill.BaseCooldown() == 0)
			{
				cooldownSprite.fillAmount = 0;
			}
			else
			{
				cooldownSprite.fillAmount = (float)skill.Cooldown / (float)skill.BaseCooldown();
			}

			if(skill.Visible)
			{
				gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}

			// Preselection goes through the click path so the battle controller is told too.
			if(selected)
			{
				OnButtonClick();
			}
		}

		public void Disable()
		{
			skillChosen = false;
			selectedParticles.Stop();
			selectedParticles.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}

		public void UnSelect()
		{
			skillChosen = false;
			selectedParticles.Stop();
			selectedParticles.gameObject.SetActive(false);
		}

		/// <summary>
		/// skillChosen drops repeat clicks until UnSelect or Disable clears it.
		/// </summary>
		public void OnButtonClick()
		{
			if(!skillChosen)
			{
				skillChosen = true;
				UIBattleController._instance.SkillButtonSelected(this, skill, owner, pos);
				selectedParticles.gameObject.SetActive(true);
				selectedParticles.Play();
			}
		}
	}
}

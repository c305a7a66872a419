using TMPro;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// The localised name and description of the selected skill, from the SKILLS sheet.
	/// </summary>
	public class SkillDescriptionPanel : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI nameText;
		[SerializeField] private TextMeshProUGUI descriptionText;

		public void Initialize()
		{
			HideDescription();
		}

		public void ShowDescription(string _skillId)
		{
			nameText.text = LanguageWrapper.Get(_skillId + "_NAME", LanguageSheetType.SKILLS);
			descriptionText.text = LanguageWrapper.Get(_skillId + "_DESCRIPTION", LanguageSheetType.SKILLS);
			gameObject.SetActive(true);
		}

		public void HideDescription()
		{
			gameObject.SetActive(false);
		}
	}
}

using Zaltanix.Rings.RingsCharacter;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Marks a character the selected skill can target, coloured by how the skill's element fares
	/// against it (allies in their own colour); a click chooses that target.
	/// </summary>
	public class ArrowButtonWidget : UIWidget
	{
		[SerializeField] private Image arrowImage;

		private static readonly Color strongerColor = new Color(0.3f, 0.85f, 0.3f);
		private static readonly Color equalColor = new Color(1f, 1f, 1f);
		private static readonly Color weakerColor = new Color(0.9f, 0.25f, 0.2f);
		private static readonly Color teamColor = new Color(0.3f, 0.6f, 1f);

		private RingsBattleCharacterController target;

		public void Show(RingsBattleCharacterController _target, ConfigGameplay.ELEMENT_COMPARISION _comparision, bool _isTeam)
		{
			target = _target;
			if (_isTeam)
			{
				arrowImage.color = teamColor;
			}
			else if (_comparision == ConfigGameplay.ELEMENT_COMPARISION.STRONGER)
			{
				arrowImage.color = strongerColor;
			}
			else if (_comparision == ConfigGameplay.ELEMENT_COMPARISION.WEAKER)
			{
				arrowImage.color = weakerColor;
			}
			else
			{
				arrowImage.color = equalColor;
			}
			SetPositionByGameObject(_target.view.gameObject);
		}

		public void OnButtonClick()
		{
			target.OnClickView();
		}
	}
}

/*
 * Moves one icon along the progress track in proportion to a character's turn progress. Configure
 * stores the track ends, Initialize binds a character and shifts both ends by xPositionDiference
 * (right for local-owned characters, left otherwise), UpdateProgress tweens toward the current
 * fraction, and UnLoad undoes the shift and parks the icon at the start. Initialize and UnLoad
 * must alternate, because the shift changes the stored ends.
 */
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.RPG.TurnManager;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Rings.UI
{
	public class ProgressBarIcon : MonoBehaviour
	{
		#region Zenject
		[Inject] private BattleManager battleManager;
		#endregion

		[SerializeField] private Image image;
		[SerializeField] private GameObject leftArrow;
		[SerializeField] private GameObject rightArrow;
		private RectTransform UI_Element;
		private Vector2 startPosition;
		private Vector2 finishPosition;

		private float currentProgress;
		private float updatePositionSpeed = 2f;

		public bool active = false;

		private Zaltanix.Rings.RingsCharacter.RingsBattleCharacterController target;
		public string characterId;

		private bool upper;
		/// <summary>
		/// Shift in anchored units; two Initialize calls without an UnLoad between them would leave
		/// the ends 112 off.
		/// </summary>
		private float xPositionDiference = 56f;

		public void Configure(Vector2 startPosition, Vector2 finishPosition)
		{
			gameObject.SetActive(false);
			UI_Element = GetComponent<RectTransform>();
			this.startPosition = startPosition;
			this.finishPosition = finishPosition;
		}

		public void Initialize(string targetId, Sprite sprite)
		{
			characterId = targetId;

			gameObject.SetActive(true);

			target = battleManager.GetActiveCharacterById(targetId);

			if(target.Owner.local)
			{
				upper = true;

				startPosition.x += xPositionDiference;
				finishPosition.x += xPositionDiference;

				leftArrow.gameObject.SetActive(true);
				rightArrow.gameObject.SetActive(false);
			}
			else
			{
				upper = false;

				startPosition.x -= xPositionDiference;
				finishPosition.x -= xPositionDiference;

				leftArrow.gameObject.SetActive(false);
				rightArrow.gameObject.SetActive(true);
			}

			active = true;
			currentProgress = 0;

			if(sprite != null)
			{
				image.sprite = sprite;
			}
		}

		public void UpdateProgress()
		{
			float charcterProgress = battleManager.GetActiveCharacterById(characterId).GetProgress();
			// Half of MAX_PROGRESS gives 0.5, a point midway between the ends; Vector2.Lerp clamps
			// the fraction to 0..1.
			float progressPercent = charcterProgress / TurnManager.MAX_PROGRESS;

			Vector2 newPos = Vector2.Lerp(startPosition, finishPosition, progressPercent);

			// Progress going from MAX_PROGRESS back to 0 means the turn came round, so the icon
			// jumps to the start instead of tweening backwards along the bar.
			if(charcterProgress == 0 && currentProgress == TurnManager.MAX_PROGRESS)
			{
				UI_Element.anchoredPosition = startPosition;
			}
			else
			{
				// Finishing any running tween first keeps repeated calls from stacking moves.
				UI_Element.DOComplete();
				UI_Element.DOAnchorPos(newPos, 0.5f, false).SetEase(Ease.InOutQuad);
			}

			currentProgress = charcterProgress;
			transform.SetSiblingIndex(battleManager.GetActiveCharacterRelativeProgressIndexById(target.ID));
		}

		public void UnLoad()
		{
			active = false;
			gameObject.SetActive(false);

			if(upper)
			{
				startPosition.x -= xPositionDiference;
				finishPosition.x -= xPositionDiference;
			}
			else
			{
				startPosition.x += xPositionDiference;
				finishPosition.x += xPositionDiference;
			}

			UI_Element.anchoredPosition = startPosition;
		}
	}
}

/*
 * Shows the player's arena rank, Elo and ticket count; SetTickets updates only the tickets.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	public class PlayerStatsWidget : MonoBehaviour
	{
		[SerializeField]
		private TextMeshProUGUI rankValueText;
		[SerializeField]
		private TextMeshProUGUI eloValueText;
		[SerializeField]
		private TextMeshProUGUI ticketsText;

		public void Init(int rank,int elo,int tickets)
		{
			// -1 shows the unranked text; any other rank is zero-based, so rank 0 shows "#1" after
			// the localized rank label.
			rankValueText.text = rank == -1 ? LanguageWrapper.Get("BU_UNRANKED", LanguageSheetType.BUILDER) :  LanguageWrapper.Get("BU_RANK", LanguageSheetType.BUILDER) +" #"+(rank+1).ToString();
			eloValueText.text = elo.ToString();
			ticketsText.text = tickets.ToString();
		}

		public void SetTickets(int ticketsValue)
		{
			ticketsText.text = ticketsValue.ToString();
		}
	}
}

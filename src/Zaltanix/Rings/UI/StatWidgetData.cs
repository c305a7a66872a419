/*
 * Holds a stat's current and base amounts and builds the gain text from them.
 */
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	public class StatWidgetData : BaseWidgetData
	{
		public StatWidgetData(Sprite _icon, string _nameStat, float _currentAmount, float _baseAmount, bool _isPercent = false){
			icon = _icon;
			nameStat = _nameStat;
			currentAmount = _currentAmount;
			baseAmount = _baseAmount;
			isPercent = _isPercent;
		}

		public Sprite icon;
		public string nameStat;
		public float currentAmount;
		public float baseAmount;
		public bool isPercent;

		public float difference{get{ return (currentAmount - baseAmount); }}

		public string GetDifferenceText(){
			// Current 12 and base 10 give "+ 2"; no change or a drop gives an empty string.
			return difference > 0 ? "+ " + difference.ToString() : string.Empty;
		}

		public string GetAllText(){
			return nameStat + " " + GetDifferenceText();
		}
	}
}

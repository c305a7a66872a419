/*
 * Shows one stat as a name, a base amount and a gain over base, in either an icon layout or a
 * text-only layout.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace Zaltanix.Rings.UI
{
	public class StatWidget : BaseWidget
	{
		public GameObject iconGO;
		public GameObject noIconGO;

		public Image icon;
		public TMP_Text nameStat;
		public TMP_Text noIconNameStat;
		public TMP_Text currentAmountLabel;
		public TMP_Text baseAmountLabel;


		private StatWidgetData data {
			get { return (StatWidgetData)baseData; }
			set { baseData = value; }
		}

		public override void Initialize (BaseWidgetData _data)
		{
			base.Initialize (_data);
			Refresh ();
		}

		public override void Refresh ()
		{
			// A null icon switches to the text-only layout; both name labels are filled so that
			// either layout is ready.
			iconGO.SetActive (data.icon != null);
			noIconGO.SetActive (data.icon == null);

			icon.sprite = data.icon;
			nameStat.text = data.nameStat;
			noIconNameStat.text = data.nameStat;
			// Shows only a positive gain, and nothing otherwise.
			currentAmountLabel.text = data.GetDifferenceText();
			baseAmountLabel.text = data.baseAmount.ToString () + ((data.isPercent) ? "" : " %");
		}

		public override void FreeResources ()
		{
			base.FreeResources ();
		}

		protected override void BlockingWidget ()
		{

		}

		protected override void UnBlockingWidget ()
		{

		}
	}
}

/*
 * Shows one gacha spin offer with its cost, owned amount and rarity, and reports clicks with the
 * spin id.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using zaltanix.corebase;
using System;

namespace Zaltanix.Rings.UI
{
	public class SummonWidget : BaseWidget
	{
		public TextMeshProUGUI nameLabel;
		public TextMeshProUGUI quantityLabel;
		public Button button;
		public ResourceWidget resourceWidget;
		public TextMeshProUGUI starsLabel;
		public Image background;

		private SummonWidgetData data {
			get { return (SummonWidgetData)baseData; }
			set { baseData = value; }
		}


		public override void Initialize (BaseWidgetData _data)
		{
			base.Initialize (_data);
			if(null!=button){
				// Listeners are cleared first so that a reused widget calls back only once per
				// click.
				button.onClick.RemoveAllListeners ();
				button.onClick.AddListener (OnClickWidget);
			}
		}

		private void OnClickWidget(){
			if (null != data.onClickCallback) {
				data.onClickCallback (data.spinGacha.id);
			}
		}
			
		/// <summary>
		/// Initialize does not call Refresh, so the owner must call it after initializing for the
		/// labels to be filled.
		/// </summary>
		public override void Refresh ()
		{
			quantityLabel.text = data.currentAmount.ToString ();
			resourceWidget.Initialize (new ResourceWidgetData (data.resourceIcon, data.spinGacha.amount));
			background.sprite = data.backgroundIcon;
			// The label key comes from the spin's resource: "gem" gives "BU_GEM".
			nameLabel.text = LanguageWrapper.Get ("BU_" + data.spinGacha.resource.ToUpper (), LanguageSheetType.BUILDER);
			starsLabel.text = data.spinGacha.rarity_range;
		}
			
		protected override void BlockingWidget ()
		{
			
		}

		protected override void UnBlockingWidget ()
		{
			
		}
	}
}

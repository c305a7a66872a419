/*
 * Plain holder for a summon widget: the spin model, the icons to show, the owned amount and the
 * click callback that receives the spin id.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System;
using Zaltanix.Core.Game.AssetsProviders;
using zaltanix.corebase;
using Zaltanix.Rings.Base;
using DG.Tweening;
using Zaltanix.Rings;
using Zaltanix.Rings.Base.Merchant;


namespace Zaltanix.Rings.UI
{
	public class SummonWidgetData : BaseWidgetData
	{
		public SummonWidgetData(GachaSpinStaticModel _spinGacha, Sprite _resourceIcon, Sprite _backgroundIcon, int _currentAmount, Action<string> _onClickCallback){
			spinGacha = _spinGacha;
			backgroundIcon = _backgroundIcon;
			resourceIcon = _resourceIcon;
			currentAmount = _currentAmount;
			onClickCallback = _onClickCallback;
		}

		public GachaSpinStaticModel spinGacha;
		/// <summary>
		/// Shown as-is in the quantity label.
		/// </summary>
		public int currentAmount;
		public Action<string> onClickCallback;
		public Sprite resourceIcon;
		public Sprite backgroundIcon;
	}

}

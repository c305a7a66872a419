using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Gameplay.Buff;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// A buff's icon on a health bar, with the turns it has left; it leaves the bar when the buff ends.
	/// </summary>
	public class BuffIcon : MonoBehaviour
	{
		[SerializeField] private Image icon;
		[SerializeField] private TextMeshProUGUI durationText;

		private IDisposable durationSubscription;

		public void Show(HealthBar _healthBar, Buff _buff, IAssetProvider _assetProvider)
		{
			transform.SetParent(_healthBar.GetBuffsPlaceholder().transform, false);
			icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconDefault(_buff.EffectType.ToString()));
			durationSubscription = _buff.Duration.Subscribe(turns =>
			{
				durationText.text = turns.ToString();
				if (turns <= 0 && gameObject.activeSelf)
				{
					_healthBar.RemoveBuff(this);
				}
			});
			if (!gameObject.activeSelf)
			{
				OnDisable();
			}
		}

		private void OnDisable()
		{
			if (durationSubscription != null)
			{
				durationSubscription.Dispose();
				durationSubscription = null;
			}
		}
	}
}

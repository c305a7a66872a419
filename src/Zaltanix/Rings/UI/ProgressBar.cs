/*
 * Shows a fixed pool of character icons moving along a turn progress bar. Show configures every
 * pooled icon with the track's start and finish positions, AddCharacter claims a free icon for a
 * battle character id, and the update methods move the active icons. Clear and RemoveCharacter
 * hand icons back to the pool, and activeIcons maps each id to the icon it claimed.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using Zenject;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	public class ProgressBar : MonoBehaviour
	{
		#region Zenject
		[Inject] public IAssetProvider assetProvider;
		[Inject] private BattleManager battleManager;
		#endregion

		[SerializeField] private GameObject bar;
		[SerializeField] private RectTransform startPosition;
		[SerializeField] private RectTransform finishPosition;

		public List<ProgressBarIcon> characterIcons = new List<ProgressBarIcon>();

		private Dictionary<string, ProgressBarIcon> activeIcons = new Dictionary<string, ProgressBarIcon>();

		/// <summary>
		/// Call before AddCharacter: Configure hides each icon and sets the track ends it lerps
		/// between.
		/// </summary>
		public void Show()
		{
			for(int i = 0; i < characterIcons.Count; i++)
			{
				characterIcons[i].Configure(startPosition.anchoredPosition, finishPosition.anchoredPosition);
			}
		}

		public void Clear()
		{
			foreach(ProgressBarIcon pbi in activeIcons.Values)
			{
				pbi.UnLoad();
			}
			activeIcons.Clear();
		}

		/// <summary>
		/// Claims the first icon whose active flag is false; when all icons are taken, the
		/// character gets no icon. An id already in activeIcons makes Dictionary.Add throw.
		/// </summary>
		public void AddCharacter(string id)
		{
			for(int i = 0; i < characterIcons.Count; i++)
			{
				if(!characterIcons[i].active)
				{
					Zaltanix.Rings.RingsCharacter.RingsBattleCharacterController character = battleManager.GetActiveCharacterById(id);
					Sprite sprite = assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconCharacter(character.GetViewId(), ConfigResources.TYPE_ICON.HEXAGON));

					characterIcons[i].Initialize(id, sprite);
					activeIcons.Add(id, characterIcons[i]);
					break;
				}
			}
		}

		public void RemoveCharacter(string id)
		{
			if(activeIcons.ContainsKey(id))
			{
				activeIcons[id].UnLoad();
				activeIcons.Remove(id);
			}
		}

		public void UpdateAllProgress()
		{
			foreach(ProgressBarIcon pbi in activeIcons.Values)
			{
				pbi.UpdateProgress();
			}
		}

		public void UpdateProgress(string id)
		{
			if(!activeIcons.ContainsKey(id))
			{
				return;
			}

			activeIcons[id].UpdateProgress();
		}
	}
}

/*
 * Fills the arena menu header with the player's avatar, the player name in upper case and the
 * level, and releases the avatar through Dispose, which OnDestroy also calls.
 */
using System;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.UI;
using TMPro;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	public class ArenaMenuTitleWidget : MonoBehaviour,IDisposable
	{

		[SerializeField]
		private AvatarWidget avatar;
		[SerializeField]
		private TMP_Text playerNameLabel;

		[SerializeField]
		private TMP_Text playerLevelLabel;


		public void Init(IAssetProvider assetProvider,string avatarName,string playerName,int playerLevel)
		{
			avatar.Init(assetProvider,avatarName);
			playerNameLabel.text = playerName.ToUpper();
			playerLevelLabel.text = playerLevel.ToString();

		}


		public void Dispose()
		{
			// The null check covers an unset serialized avatar field.
			if(avatar!=null)
				avatar.Dispose();
		}

		private void OnDestroy()
		{
			Dispose();
		}
	}
}

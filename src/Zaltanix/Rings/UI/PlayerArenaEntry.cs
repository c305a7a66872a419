/*
 * Builds one rival row in the arena list. Init shows the avatar, nick, Elo and level, fills up to
 * MAX_CHARACTERS character cards, and marks the row as not eligible when the rival is defeated.
 * SetSelected raises OnSelectedEvent with the stored rival. Dispose resets the event to an empty
 * handler, then disposes and hides the cards the rival used.
 */
using System;
using Zaltanix.Core.Game.AssetsProviders;
using zaltanix.corebase;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Rings.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	public class PlayerArenaEntry : MonoBehaviour,IDisposable
	{

		/// <summary>
		/// Starts as an empty handler so it can be invoked without a null check; Dispose puts the
		/// empty handler back rather than null.
		/// </summary>
		public Action<ArenaRival> OnSelectedEvent = (ArenaRival rival)=> {};

		[SerializeField]
		private AvatarWidget avatar;
		[SerializeField]
		private TextMeshProUGUI Name;
		[SerializeField]
		private TextMeshProUGUI Level;
		[SerializeField]
		private TextMeshProUGUI Elo;

		[SerializeField]
		private Button button;

		[SerializeField]
		private GameObject DisabledGO;

		[SerializeField]
		private CharacterInfoWidget[] infoWidgets;

		private IGameStaticModel _gameStaticModel;

		private ArenaRival rival;

		private int MAX_CHARACTERS = 4;


		public void Init(IAssetProvider assetProvider,IGameStaticModel _gameStaticModel,ArenaRival rival)
		{
			this.rival = rival;

			avatar.Init(assetProvider, rival.avatar);
			// Text after the first '#' in the nick is dropped. Split always returns at least one
			// element, so nickParts[0] is always used.
			string[] nickParts = rival.nick.Split('#');
			if(nickParts.Length>0)
				Name.text = nickParts[0];
			else
				Name.text = rival.nick;
			Elo.text = rival.elo.ToString();
			// The level is zero-based, so it is shown plus one.
			Level.text = (rival.level +1).ToString();
			
			// The serialized infoWidgets array must hold at least MAX_CHARACTERS entries; slots past
			// the rival's team size are hidden.
			for (int i = 0; i < MAX_CHARACTERS; i++)
			{
				CharacterInfoWidget widget = infoWidgets[i];
				if (i < rival.characters.Count)
				{
					ArenaRivalCharacter character = rival.characters[i];
					// The cards get no callback, so tapping them does nothing and a long tap opens
					// no menu.
					widget.Init(assetProvider,_gameStaticModel,character);
					widget.gameObject.SetActive(true);

				}
				else
				{
					widget.gameObject.SetActive(false);
				}
			}

			// A defeated rival gets the disabled overlay, a non-interactable button and a greyed
			// avatar.
			if(rival.defeated)
				SetNotElegible();
			else
				SetElegible();
		}

		public void SetRankingPosition(int rankingPosition)
		{
			avatar.SetRanking(rankingPosition);
		}


		public void SetSelected()
		{
			OnSelectedEvent(rival);
		}

		public void SetElegible()
		{
			DisabledGO.SetActive(false);
			button.interactable = true;
			avatar.SetEnabled();
		}

		public void SetNotElegible()
		{
			DisabledGO.SetActive(true);
			button.interactable = false;
			avatar.SetDisabled();
		}
		public void DisableAsButton()
		{
			button.interactable = false;
		}

		private void OnDestroy()
		{
			Dispose();
		}

		public void Dispose()
		{

			OnSelectedEvent = (ArenaRival rival) => { };
			if (infoWidgets != null && rival != null && rival.characters != null)
			{
				// Only the cards the rival filled are disposed, bounded by the array length.
				for (int i = 0; i < infoWidgets.Length && i < rival.characters.Count; i++)
				{
					infoWidgets[i].Dispose();
					infoWidgets[i].gameObject.SetActive(false);
				}
			}

			
		}
	}
}

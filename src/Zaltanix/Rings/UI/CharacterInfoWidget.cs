/*
 * Shows one arena character card. Init looks up the static model for the character's staticId and
 * loads the portrait and role icons. It then fills in the level, the localized name, the rarity
 * stars and the element colour, and hooks EasyTouch tap events. A simple tap over the card plays a
 * sound and passes templateId to the callback. A long tap opens OneCharMenuUI for the character,
 * but only outside the tutorial and when a callback was given. Dispose unloads the two icons by
 * the Image names set in Init, drops the callback and unhooks EasyTouch.
 */
using System;
using Zaltanix.Core.Game.AssetsProviders;
using zaltanix.corebase;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	public class CharacterInfoWidget : MonoBehaviour, IDisposable
	{
		[SerializeField]
		private Image portraitSprite;
		[SerializeField]
		private Image rolSprite;
		[SerializeField]
		private TextMeshProUGUI Level;
		[SerializeField]
		private TextMeshProUGUI nameLabel;
		[SerializeField]
		private Image[] stars;
		[SerializeField]
		private Image elementColor;
		private IAssetProvider assetProvider;
		private IGameStaticModel _gameStaticModel;
		[SerializeField]
		private Button button;
		private Action<string> callback;
		private string templateId;
		/// <summary>
		/// Static, so it is found by name on the first Init and then shared by every card.
		/// </summary>
		private static UnityEngine.Camera doozyCamera;
		/// <summary>
		/// Counts this card's EasyTouch hookups as 0 or 1, so a repeated Init does not hook twice
		/// and Dispose only unhooks what was hooked.
		/// </summary>
		private int handlers;

		public void Init(IAssetProvider assetProvider,IGameStaticModel _gameStaticModel, ArenaRivalCharacter character, Action<string> callback = null)
		{
			this.assetProvider = assetProvider;
			templateId = character.staticId;
			this.callback = callback;

			if (doozyCamera == null)
			{
				doozyCamera = GameObject.Find("UI Camera").GetComponent<UnityEngine.Camera>();
			}

			RingsCharacterStaticModel characterStaticModel = (RingsCharacterStaticModel)_gameStaticModel.GetCharacter((character.staticId));
			
			string iconName = ConfigResources.GetIconCharacter(characterStaticModel.view, ConfigResources.TYPE_ICON.QUAD);
			Sprite characterSprite = assetProvider.ProvideResourceByName<Sprite>(iconName);
			if (characterSprite != null)
			{
				// The Image is named after the icon so that Dispose can unload it by that name.
				portraitSprite.name = iconName;
				portraitSprite.sprite = characterSprite;
				SetSelected(false);
			}

			iconName = ConfigResources.GetIconDefault((characterStaticModel.ROL).ToString());
			Sprite characterRol = assetProvider.ProvideResourceByName<Sprite>(iconName);
			if (characterRol != null)
			{
				rolSprite.name = iconName;
				rolSprite.sprite = characterRol;
			}

			// The level is stored zero-based, so 4 is shown as 5.
			Level.text = (character.level + 1).ToString();
			// Appends "_NAME" when it is missing, so "knight" becomes "KNIGHT_NAME"; a name
			// already containing "_NAME" is used unchanged.
			string finalName = characterStaticModel.name.Contains("_NAME") ? characterStaticModel.name : (characterStaticModel.name.ToUpper() + "_NAME");
			nameLabel.text = LanguageWrapper.Get (finalName, LanguageSheetType.CHARACTERS);

			for (int i = 0; i < stars.Length; i++)
			{
				// Stars shown equal the larger of the static and instance rarity; with static 3
				// and instance 4 on five stars, the first four are lit.
				if (i < Mathf.Max(characterStaticModel.rarity,character.rarity))
				{
					stars[i].gameObject.SetActive(true);
				}
				else
				{
					stars[i].gameObject.SetActive(false);
				}
			}

			elementColor.color = ConfigUI.GetElementFilterColor(characterStaticModel.Element,true);

			if (handlers == 0) {
				EasyTouch.On_SimpleTap += HandleOn_SimpleTap;
				EasyTouch.On_LongTapStart += HandleOn_LongTap;
				EasyTouch.SetUICompatibily(false);
				handlers++;
			}
		}


		private void HandleOn_SimpleTap (Gesture gesture)
		{

			// EasyTouch events are global, so every card receives every tap and keeps only taps
			// that fall inside its own RectTransform as seen by the UI camera.
			if (gesture.IsOverRectTransform(gameObject.GetComponent<RectTransform>(),doozyCamera)) {
				OnButtonClick();
			}
		}

		private void HandleOn_LongTap (Gesture gesture)
		{
			if (Tasks.TaskInitTutorial.TutorialRunnig) {
				return;
			}
			
			OneCharMenuUI menu = MenuProvider.GetMenu<OneCharMenuUI>(TYPE_MENU.OneCharMenuUI);
			// The menu opens only if it is not already active and this card was given a callback.
			if (!menu.gameObject.activeSelf && callback != null && gesture.IsOverRectTransform(gameObject.GetComponent<RectTransform>(),doozyCamera)) {
				menu.SetCharacterId (templateId);
				MenuProvider.GoNextMenu (menu);
			}
		}

		
		
		public void SetSelected(bool selected)
		{
			if(selected)
			{
				// Selection darkens the portrait to a quarter-grey tint; deselecting restores
				// white.
				portraitSprite.color = new Color(0.25f, 0.25f, 0.25f);
			}
			else
			{
				portraitSprite.color = Color.white;
			}
		}

		public void OnButtonClick()
		{
			if(AudioCollection._instance!=null)
				AudioCollection._instance.Play(ConfigAudio.click);
			
			if(callback!=null)
				callback(templateId);
		}

		public string GetTemplateId()
		{
			return templateId;
		}

		public void Dispose()
		{
			if (assetProvider != null)
			{
				assetProvider.UnloadResource(portraitSprite.name);
				assetProvider.UnloadResource(rolSprite.name);
			}

			if (callback != null) {
				callback = null;
			}

			if (handlers == 1) {
				EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
				EasyTouch.On_LongTapStart -= HandleOn_LongTap;
				handlers--;
			}
		}
		private void OnDestroy()
		{
			Dispose();
		}

	}
}

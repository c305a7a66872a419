/*
 * Campaign and temple map menu. Initialize splits the static model's zone keys into chapter keys
 * and temple keys by substring, then assigns them in order to the serialized cards. A card click
 * opens ChapterMenuUI, set up with that zone key and the battle editor menu; temple clicks pass
 * true as the extra Setup flag. FreeResources replaces both key lists, since Initialize only
 * appends and would otherwise add duplicates on reopening.
 */
namespace Zaltanix.Rings.UI {
	using System.Collections.Generic;
	using System.Linq;
	using zaltanix.buildings;
	using zaltanix.corebase;
	using zaltanix.corebase.user;
	using zaltanix.coreserver.controllers;
	using DG.Tweening;
	using Zaltanix.Core.Game.AssetsProviders;
	using Zaltanix.Core.Game.Base.Model.Progress;
	using Zaltanix.Core.Game.Base.Warehouses;
	using Zaltanix.Rings.Base;
	using Zaltanix.Rings.Battle;
	using Zaltanix.Rings.Buildings;
	using Zaltanix.Rings.Camera;
	using Zaltanix.Rings.Items;
	using Zaltanix.Rings.RingsCharacter;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class MapMenuUI : BaseMenuUI {

		[Zenject.Inject]
		private BuildingConstructorManager buildingConstructionManager;

		[Zenject.Inject]
		private IGameStaticModel gameModel;

		[Zenject.Inject]
		private ServerTimeController serverTimeController;

		[SerializeField]
		private BattleEditorMenu battleEditorMenu;
		public ScrollRect mainScroll;
		public RectTransform scrollTransform;

		CameraPathController cameraController;

		RingsGameStaticModel ringsModel;

		[SerializeField]
		List<CampaingCardWidget> campaingCards = new List<CampaingCardWidget>();

		[SerializeField]
		List<TempleCardWidget> templesCards = new List<TempleCardWidget>();

		List<string> chapterskeys = new List<string>();
		List<string> templesKeys = new List<string>();

		public override void Initialize() {
			base.Initialize();
			ringsModel = (RingsGameStaticModel)gameModel;
			List<string> keys = ringsModel.GetZoneModelKeys();
			for (int i = 0; i < keys.Count; i++) {
				// A key containing both words counts as a chapter; keys with neither are ignored.
				if (keys[i].Contains("CHAPTER")) {
					chapterskeys.Add(keys[i]);
				} else if (keys[i].Contains("TEMPLE")) {
					templesKeys.Add(keys[i]);
				}
			}

			ConfigureCampaingLevels();
			ConfigureTempleLevels();
		}

		public void CenterToItem(RectTransform obj) {
			if (obj == null) {
				return;
			}
			// Maps the item's position to a normalized scroll value, where 1 is the top. With
			// anchorMin.y 0, item y -500 and sibling 2 of 10 children: y = 500 + 0.2 = 500.2, then
			// /1000 = 0.5002, and 1 - 0.5002 gives 0.4998.
			float y = scrollTransform.anchorMin.y - obj.anchoredPosition.y;
			y += (float)obj.transform.GetSiblingIndex() / (float)mainScroll.content.transform.childCount;
			y /= 1000;
			y = Mathf.Clamp01(1 - y);

			mainScroll.verticalNormalizedPosition = y;
		}

		public void ConfigureCampaingLevels() {
			for (int i = 0; i < campaingCards.Count; i++) {
				// Chapters are numbered from 1. Cards beyond the available chapters get only their
				// number and no click handler.
				if (i < chapterskeys.Count) {
					campaingCards[i].Configure(chapterskeys[i], i + 1, OnGoLevelClick);
				} else {
					campaingCards[i].SetChapterIndexLabel(i + 1);
				}
			}
		}

		private void OnGoLevelClick(string zoneKey) {
			ChapterMenuUI chapter = MenuProvider.GetMenu<ChapterMenuUI>(TYPE_MENU.ChapterMenuUI);
			chapter.Setup(zoneKey, battleEditorMenu);
			GoNextMenu(chapter);
		}

		/// <summary>
		/// Uses the same path as a card click, so GameMenuUI's forced zone opens the chapter
		/// exactly as a tap would.
		/// </summary>
		public void ForceGoLevel(string zoneKey) {
			OnGoLevelClick(zoneKey);
		}

		public void ConfigureTempleLevels() {
			// Casting again lets this run on its own, though templesKeys is only filled in
			// Initialize.
			ringsModel = (RingsGameStaticModel)gameModel;
			for (int i = 0; i < templesCards.Count; i++) {
				if (i < templesKeys.Count) {
					TempleStaticModel temple = ringsModel.GetTempleById(templesKeys[i]);
					templesCards[i].Configure(temple, OnGoTempleClick);
				} else {
					// Unused temple cards are hidden, unlike extra chapter cards, which stay
					// visible.
					templesCards[i].gameObject.SetActive(false);
				}
			}
		}

		private void OnGoTempleClick(string zoneKey) {
			ChapterMenuUI chapter = MenuProvider.GetMenu<ChapterMenuUI>(TYPE_MENU.ChapterMenuUI);
			chapter.Setup(zoneKey, battleEditorMenu, true);
			GoNextMenu(chapter);
		}

		public override void FreeResources() {
			base.FreeResources();
			chapterskeys = new List<string>();
			templesKeys = new List<string>();
		}

		protected override void BlockingMenu() {

		}

		protected override void UnBlockingMenu() {
		}
	}
}

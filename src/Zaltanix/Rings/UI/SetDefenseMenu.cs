/*
 * Lets the player choose up to MAX_CHARACTER_SELECTED owned characters as the arena defense.
 * Initialize builds a grid widget for each owned character, restores the saved defense and hooks
 * the OK button. A click toggles a selection: it adds a 3D view to a free placeholder slot and
 * fills the info widget at that same slot index, or removes both. OK sends the selected dynamic
 * ids to ArenaSystem and polls its status until the call ends, then goes back; GoBackMenu shows a
 * popup instead while no defense is ready. FreeResources tears down views, widgets and listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Rings.Base;
using Zaltanix.Core.Game.AssetsProviders;
using Zenject;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.corebase;
using DG.Tweening;

namespace Zaltanix.Rings.UI
{
	public class SetDefenseMenu : BaseMenuUI
	{
		[Inject] ArenaSystem arenaSystem = null;
		[Inject] RingsUserModel userModel;
                [Inject] private IAssetProvider assetProvider;
                [Inject] IGameStaticModel gameStaticModel;

                [Inject(Id = "localplayer")] IGameDynamicModel gameDynamicModel = null;
        RingsGameDynamicModel ringsDynamicModel;

        [SerializeField] GameObject characterInfoWidgetPrefab;
        [SerializeField] CharacterSelectionManager characterSelectionManager;
        [SerializeField] GameObject selectionZone;
        [SerializeField] global::Rings.Widgets.DoubleGridWidget doubleGrid;
        [SerializeField] Button okButton;
        [SerializeField] CharacterInfoWidget[] selectedCharactersInfoWidget;
        [Inject] IWarehouse<Character> charactreWarehouse = null;

        [SerializeField] int MAX_CHARACTER_SELECTED = 4;

        /// <summary>
        /// The player's own characters by static id; selected widgets read their display data from
        /// here.
        /// </summary>
        Dictionary<string, ArenaRivalCharacter> ownedCharactersInfo = new Dictionary<string, ArenaRivalCharacter>();

        /// <summary>
        /// Grid widget for each owned static id, used to toggle its selected highlight.
        /// </summary>
        Dictionary<string, CharacterInfoWidget> ownedCharacters = new Dictionary<string, CharacterInfoWidget>();
        /// <summary>
        /// Current selection keyed by static id, holding the view, slot index and dynamic id; its
        /// count caps new selections.
        /// </summary>
        Dictionary<string, CharacterViewInfo> charactersSelected = new Dictionary<string, CharacterViewInfo>();

        /// <summary>
        /// Called once the additive scene holding the zone has loaded; the manager is read from the
        /// zone object.
        /// </summary>
        public void SetSelectionZone(GameObject selectionZone)
        {
            CharacterSelectionManager characterSelectionManager = selectionZone.GetComponent<CharacterSelectionManager>();
            this.selectionZone = selectionZone;
            this.characterSelectionManager = characterSelectionManager;
        }

        public override void Initialize()
        {
            base.Initialize();
            
            ringsDynamicModel = (RingsGameDynamicModel)gameDynamicModel;
            selectionZone.SetActive(true);
            
            AdOwnedCharactersToGrid();
            // The grid is filled first because AddViews reads ownedCharactersInfo[staticId] and
            // ownedCharacters[staticId]. A saved defense character that is not owned throws
            // KeyNotFoundException.
            SetPreviousDefenseSelected();
            doubleGrid.Initialize();
            
            // FreeResources removes every listener, so each Initialize after a free adds exactly
            // one SetDefense handler.
            okButton.onClick.AddListener(SetDefense);
            CheckToEnableOkButton();
        }

        private void SetPreviousDefenseSelected()
        {
            List<ArenaRivalCharacter> defCharacters = arenaSystem.GetDefense();
            for(int i = 0; i < defCharacters.Count; i++)
            {
                // No cap is checked here, and a repeated staticId makes CreateInfoView's
                // Dictionary.Add throw ArgumentException.
                AddViews(defCharacters[i].staticId, defCharacters[i].dynamicId);
            }
        }

        private void AdOwnedCharactersToGrid() 
        {
                List<RingsCharacterModel> allCharacters = ringsDynamicModel.GetSortedCharacters();


            foreach (RingsCharacterModel character in allCharacters)
            {
                // The widget is created under this menu and then handed to doubleGrid for layout.
                CharacterInfoWidget widget=  Instantiate(characterInfoWidgetPrefab, transform, false).GetComponent<CharacterInfoWidget>();
                ArenaRivalCharacter characterInfo = new ArenaRivalCharacter();
                characterInfo.staticId = character.TemplateId;
                characterInfo.rarity = character.rarity;
                characterInfo.level = character.Level;
                widget.Init(assetProvider, gameStaticModel, characterInfo, OnCharacterClicked);
                doubleGrid.AddGameObject(widget.gameObject);
                // Two owned characters may share a TemplateId; the last one is kept, as in
                // OnCharacterClicked.
                ownedCharactersInfo[characterInfo.staticId] = characterInfo;
                ownedCharacters[characterInfo.staticId] = widget;
            }
        }

        void OnCharacterClicked(string staticId)
        {
            // Falls back to the static id when no owned character matches; when several match, the
            // last one in sorted order gives the dynamic id.
            string dynamicId = staticId;
            List<RingsCharacterModel> allCharacters = ringsDynamicModel.GetSortedCharacters();
            foreach (RingsCharacterModel character in allCharacters)
            {
                if (character.staticId == staticId)
                {
                    dynamicId = character.dynamicModel.id;
                }
            }

            // A click on a selected character removes it. An unselected one is added only below
            // the cap; for example, with 4 of 4 selected, a fifth click just rechecks the button.
            if (charactersSelected.ContainsKey(staticId))
            {
                DeleteView(staticId);
                charactersSelected.Remove(staticId);
            }
            else if (charactersSelected.Count < MAX_CHARACTER_SELECTED)
            {
                AddViews(staticId, dynamicId);
            }
            CheckToEnableOkButton();
        }

        private void CheckToEnableOkButton()
        {
            // OK is enabled only while at least one character is selected.
            if (charactersSelected.Count > 0)
            {
                okButton.interactable = true;
            }
            else
            {
                okButton.interactable = false;
            }
        }

        void DeleteView(string id)
        {
            // Leaves the charactersSelected entry in place, which lets FreeResources call this
            // while enumerating the keys; OnCharacterClicked removes the entry itself.
            CharacterViewInfo view = charactersSelected[id];
            // The view was loaded by the static model's view name, not by the character id.
            assetProvider.UnloadResource(((RingsCharacterStaticModel)gameStaticModel.GetCharacter(view.id)).view);
            characterSelectionManager.Remove(view.view.gameObject);
            selectedCharactersInfoWidget[view.placeholderIndex].Dispose();
            selectedCharactersInfoWidget[view.placeholderIndex].gameObject.SetActive(false);
            Destroy(view.view.gameObject);
            ownedCharacters[id].SetSelected(false);
        }

        private void AddViews(string staticId, string dynamicId)
        {
            // CreateInfoView places the 3D view and records the selection first, so the info
            // widget at the same slot index matches the view.
            CharacterViewInfo viewInfo = CreateInfoView(staticId, dynamicId);
            selectedCharactersInfoWidget[viewInfo.placeholderIndex].Init(assetProvider, gameStaticModel, ownedCharactersInfo[staticId], OnCharacterClicked);
            selectedCharactersInfoWidget[viewInfo.placeholderIndex].gameObject.SetActive(true);
            ownedCharacters[staticId].SetSelected(true);

        }

                private CharacterViewInfo CreateInfoView(string characterId, string dynamicId)
                {
                        RingsCharacterStaticModel characterStaticModel = (RingsCharacterStaticModel)gameStaticModel.GetCharacter(characterId);
            // The prefab is fetched by the static model's view name and instantiated under this
            // menu; Add then reparents it into a free slot.
            RingsBattleCharacterView characterView = Instantiate(assetProvider.ProvideResourceByName<RingsBattleCharacterView>(characterStaticModel.view), transform, false);
            int placeholderIndex = characterSelectionManager.Add(characterView.gameObject, characterId, OnCharacterClicked);
            CharacterViewInfo cInfo = new CharacterViewInfo();
            cInfo.id = characterId;
            cInfo.dynamicId = dynamicId;
            cInfo.placeholderIndex = placeholderIndex;
            cInfo.view = characterView;
			charactersSelected.Add(characterId, cInfo);
            return cInfo;
        }

        public override void FreeResources()
        {
            base.FreeResources();
            selectionZone.SetActive(false);
            characterSelectionManager.Clear();
            doubleGrid.Clear();
            ownedCharactersInfo.Clear();

            foreach (string key in charactersSelected.Keys)
            {
                DeleteView(key);
            }
            charactersSelected.Clear();

            okButton.onClick.RemoveAllListeners();
            ownedCharacters = new Dictionary<string, CharacterInfoWidget>();
        }

        void SetDefense()
        {
            List<string> defense = new List<string>();
            // Ids are sent in the dictionary's enumeration order.
            foreach (KeyValuePair<string, CharacterViewInfo> entry in charactersSelected)
            {
                defense.Add(entry.Value.dynamicId);
            }

            arenaSystem.SetDefense(defense);
            StartCoroutine(WaitSetDefenseCall());
        }

        IEnumerator WaitSetDefenseCall()
        {
            // Polls every 0.1 seconds until the call leaves CALLING_SET_DEFENSE; if the defense is
            // still not ready, GoBackMenu shows the popup instead of leaving.
            while (arenaSystem.Status == ArenaSystem.ArenaSystemStatus.CALLING_SET_DEFENSE)
            {
                yield return new WaitForSeconds(0.1f);
            }
            GoBackMenu();
        }

            protected override void BlockingMenu()
            {
            }

            protected override void UnBlockingMenu()
            {
            }

        public override void GoBackMenu()
        {
            // When ArenaMenuUI sends the player here without a defense, closing only shows the
            // notification, with this menu passed to the popup.
            if (!arenaSystem.IsDefenseReady())
            {
                string title = LanguageWrapper.Get("ME_SET_DEFENSE_TITLE", LanguageSheetType.NOTIFICATIONS);
                string message = LanguageWrapper.Get("ME_SET_DEFENSE_MSG", LanguageSheetType.NOTIFICATIONS);
                MenuProvider.EnablePopup(title, message, null, this);
            }
            else
            {
                base.GoBackMenu();
            }
        }

    }
}

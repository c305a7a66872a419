/*
 * Level card for an area. Setup fills one portrait entry per wave, the name label and the energy
 * cost, and stores the menus the buttons open. The battle button opens team selection for the
 * stored level. In debug builds a second button opens the battle editor for it; in other builds
 * that button is hidden. Listeners are added on enable and removed on disable, so re-enabling does
 * not stack duplicates.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Base;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Rings.UI;

namespace Zaltanix.UI.Widgets
{
    public class AreaWidget : MonoBehaviour
    {
        [SerializeField]
        private Button GoToBattleButton;
        [SerializeField]
        private Button GoToBattleEditorButton;
        public TextMeshProUGUI nameLabel;
        [SerializeField]
        private PortraitsWidget portraitsWidget;
        [SerializeField]
        private EnergyWidget EnergyWidget;
        private BattleEditorMenu battleEditorMenu;
        private BattleCharacterSelectionMenu battleCharacterSelectionMenu;
        private ZoneLevelModel data;
        /// <summary>
        /// Wave portraits alternate through these two colors.
        /// </summary>
        private Color[] colors = new Color[] { Color.blue, Color.cyan };

        private void OnEnable()
        {
            GoToBattleButton.onClick.AddListener(GoToBattle);
            if(Debug.isDebugBuild)
            {
                GoToBattleEditorButton.gameObject.SetActive(true);
                GoToBattleEditorButton.onClick.AddListener(GoToBattleEditor);
            } else
            {
                GoToBattleEditorButton.gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            GoToBattleButton.onClick.RemoveListener(GoToBattle);
            // Same debug check as OnEnable, so only listeners that were added get removed.
            if (Debug.isDebugBuild)
            {
                GoToBattleEditorButton.onClick.RemoveListener(GoToBattleEditor);
            }
        }

        /// <summary>
        /// Setup must run before this, or the menu reference is null. Team selection is set to this
        /// level before it is shown.
        /// </summary>
        public void GoToBattle()
        {
            // Campaign levels pass an empty rival list.
            battleCharacterSelectionMenu.Setup(data.zone, data.id, new System.Collections.Generic.List<Zaltanix.Rings.Calls.Arena.ArenaRivalCharacter>());
            UIManager.ShowUiElement(battleCharacterSelectionMenu.uiElement.name);
        }

        public void GoToBattleEditor()
        {
            battleEditorMenu.SetExternalZoneLevel(data.id, true);
            UIManager.ShowUiElement(battleEditorMenu.uiElement.name);
        }

        public void Setup(ZoneLevelModel _data, int energycost, BattleCharacterSelectionMenu _battleCharacterSelectionMenu, BattleEditorMenu _battleEditorMenu, IAssetProvider _assetProvider)
        {
            var index = 0;
            // Colors cycle per wave: waves 1, 2 and 3 get blue, cyan and blue.
            foreach (var item in _data.GetWavesData())
            {
                portraitsWidget.Setup(item, colors[index], _assetProvider);
                index = (index + 1) % colors.Length;
            }
            // Both buttons read this level data and the menus stored below, so Setup must run
            // before any click.
            data = _data;
            nameLabel.text = data.id;
            EnergyWidget.Setup(energycost);
            battleCharacterSelectionMenu = _battleCharacterSelectionMenu;
            battleEditorMenu = _battleEditorMenu;
        }
    }
}

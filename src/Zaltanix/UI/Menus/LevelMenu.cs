/*
 * Lists the level widgets for one zone at one difficulty. Setup stores the zone and the two battle
 * menus, then rebuilds. OnDifficultSelected rebuilds only when the difficulty changes. A rebuild
 * first clears the old widgets, then fetches the level keys for the zone and difficulty from the
 * rings model. Empty keys are skipped with a warning, and one AreaWidget is instantiated under the
 * scroll content for each remaining model. The battle menu references are passed on to every
 * widget.
 */
using System.Collections.Generic;
using Zenject;
using UnityEngine;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Rings.Base;
using Zaltanix.UI.Widgets;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.UI;
using zaltanix.corebase;

namespace Zaltanix.UI.Menus
{
    public class LevelMenu : MonoBehaviour
    {
        [Inject]
        public IAssetProvider assetProvider;
        [Inject]
        private IGameStaticModel gameModel;
        private RingsGameStaticModel ringsModel;
        [SerializeField]
        private GameObject AreaWidgetPrefab;
        [SerializeField]
        private Transform scrollContentTransform;
        /// <summary>
        /// The difficulty is kept as a string and turned into the enum with ToEnum at each rebuild.
        /// </summary>
        private string difficulty = "MEDIUM";

        private string zoneKey;
        private BattleEditorMenu battleEditorMenu;
        private BattleCharacterSelectionMenu battleCharracterSelectionMenu;
        private List<AreaWidget> widgets = new List<AreaWidget>();

        [Inject]
        private void OnInject()
        {
            ringsModel = (RingsGameStaticModel)gameModel;
        }

        public void Setup(string zoneKey, BattleCharacterSelectionMenu _battleCharracterSelectionMenu, BattleEditorMenu _battleEditorMenu)
        {
            battleCharracterSelectionMenu = _battleCharracterSelectionMenu;
            battleEditorMenu = _battleEditorMenu;
            this.zoneKey = zoneKey;

            Clean();
            ConfigureLevelMenu();
        }

        private void CreateAreaWidgets(List<ZoneLevelModel> models)
        {
            foreach (ZoneLevelModel model in models)
            {
                var areaWidget = Tools.Instantiate<AreaWidget>(AreaWidgetPrefab);
                // The widget stays inactive while it is set up and parented, so it is only enabled
                // once it is configured and placed in the scroll content.
                areaWidget.gameObject.SetActive(false);
                areaWidget.Setup(model, model.cost, battleCharracterSelectionMenu, battleEditorMenu, assetProvider);
                areaWidget.transform.SetParent(scrollContentTransform, false);
                widgets.Add(areaWidget);
                areaWidget.gameObject.SetActive(true);
            }
        }

        public void OnDifficultSelected(string difficulty)
        {
            // Selecting the current difficulty again does nothing, so the widgets are not rebuilt.
            if (difficulty != this.difficulty)
            {
                this.difficulty = difficulty;

                Clean();
                ConfigureLevelMenu();
            }
        }

        private void ConfigureLevelMenu()
        {
            List<string> mapKeys = ringsModel.GetZoneLevelModelKeysByZoneAndDifficult(zoneKey, difficulty.ToEnum(RingsGameStaticModel.DIFFICULT_TYPE.EASY));

            List<ZoneLevelModel> models = new List<ZoneLevelModel>();
            foreach (string key in mapKeys)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    models.Add(ringsModel.GetZoneLevelModel(key));
                }
                else
                {
                    Debug.LogWarning("#LevelMenu# Empty zone detected");
                }
            }

            CreateAreaWidgets(models);
        }

        private void Clean()
        {
            // DetachChildren removes every child of the scroll content at once, including objects
            // not tracked in widgets, so the layout ignores them before the end-of-frame Destroy
            // runs. Untracked children are detached but not destroyed.
            scrollContentTransform.DetachChildren();
            foreach (var widget in widgets)
            {
                Destroy(widget.gameObject);
            }
            widgets.Clear();
        }
    }
}

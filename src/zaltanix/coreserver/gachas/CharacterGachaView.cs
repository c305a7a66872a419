/*
 * Shows a character prize. Setup stores the provider and model and then runs Show, which loads a
 * GameObject named by the prize's json text, clones it and parents the clone under this view. The
 * value and highlight steps do nothing for characters.
 */
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Core.Game.AssetsProviders;
using UnityEngine;

namespace zaltanix.coreserver.gachas
{
    public class CharacterGachaView : GachaPrizeView
    {
        #region Public Properties
        public GameObject prefab { get; private set; }
        #endregion

        #region Public
        public override void Setup(IAssetProvider assetProvider, GachaPrizesModel model)
        {
            this.assetProvider = assetProvider;
            this.model = model;
            Show();
        }
        
        protected override void Setup()
        {
            // prefab first holds the loaded asset and is then overwritten by the clone, so the
            // property ends up pointing to the scene instance, not the asset.
            prefab = assetProvider.ProvideResourceByName<GameObject>(model.json, false, CleanType.ON_EXIT_SCENE);
            prefab = Instantiate(prefab);
            // Passing false keeps the clone's local position, rotation and scale values relative
            // to this view, instead of preserving its world pose.
            prefab.transform.SetParent(transform, false);
        }

        protected override void SetupHighlitght()
        {
        }

        protected override void SetupValue()
        {
        }

        public override void Dispose()
        {
        }
        #endregion
    }
}

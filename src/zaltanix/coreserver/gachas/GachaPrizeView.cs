/*
 * Base for prize views. IconGachaView and CharacterGachaView implement the public Setup by storing
 * the asset provider and model and then calling Show. Show runs the parameterless Setup,
 * SetupValue and SetupHighlitght in that order. Both fields must be set before Show, because every
 * step reads them.
 */
using System;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Core.Game.AssetsProviders;
using TMPro;
using UnityEngine;

namespace zaltanix.coreserver.gachas
{
    public abstract class GachaPrizeView : MonoBehaviour, IDisposable
    {
        protected GachaPrizesModel model;
        protected IAssetProvider assetProvider;
        public abstract void Setup(IAssetProvider assetProvider, GachaPrizesModel model);
        protected abstract void Setup();
        protected abstract void SetupValue();
        protected abstract void SetupHighlitght();
        public abstract void Dispose();

        protected void Show()
        {
            Setup();
            SetupValue();
            SetupHighlitght();
        }
    }
}

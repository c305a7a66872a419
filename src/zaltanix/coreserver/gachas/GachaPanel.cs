/*
 * Shows a set of gacha prizes. Awake maps each prize type to a builder, and Setup sends every
 * prize through that map. Icon prizes go into a grid, and character prizes go under a placeholder
 * where only the newest is kept. OnShow turns on the preview camera and resets the close callback.
 * Callbacks registered after that accumulate, and OnClose tears down the created views, runs the
 * callbacks and then clears them. The order is OnShow, then registrations, then OnClose.
 */
using zaltanix.coreserver.calls.gachas;
using zaltanix.corebase;
using Zaltanix.Core.Game.AssetsProviders;
using System;
using System.Collections.Generic;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Zenject;

namespace zaltanix.coreserver.gachas
{
    public class GachaPanel : MonoBehaviour
    {
        [Inject(Id = "localplayer")]
        private IGameDynamicModel model;

        [Inject]
        private IGameStaticModel staticModel;

        [Inject]
        private IAssetProvider assetProvider;

        private GachaPrizesModel[] prizes;
        private GameObject createdCharacter;

        #region UI References
        [Header("UI References")]
        [SerializeField]
        private RectTransform iconsGrid;
        [SerializeField]
        private Camera previewCamera;
        [SerializeField]
        private Transform characterPlaceHolder;

        /// <summary>
        /// These are prefab templates. They share names with the view types, so in the creation
        /// methods the generic argument names the type and the plain argument names the prefab.
        /// </summary>
        [SerializeField]
        private GameObject IconGachaView;
        [SerializeField]
        private GameObject CharacterGachaView;
        #endregion

        /// <summary>
        /// RESOURCES, ITEMS and FRAGMENTS share the icon builder; only CHARACTERS uses the 3D
        /// character view.
        /// </summary>
        private Dictionary<GachaType, Action<GachaPrizesModel>>
            creationFunctions = new Dictionary<GachaType, Action<GachaPrizesModel>>();

        private List<GameObject> iconsCreated = new List<GameObject>();

        /// <summary>
        /// This stays null until OnShow or a registration, and OnClose sets it back to null.
        /// </summary>
        UnityAction onCloseEvent;

        private void Awake()
        {
            creationFunctions.Add(GachaType.RESOURCES, CreateIconGachaView);
            creationFunctions.Add(GachaType.CHARACTERS, CreateCharacterGachaView);
            creationFunctions.Add(GachaType.ITEMS, CreateIconGachaView);
            creationFunctions.Add(GachaType.FRAGMENTS, CreateIconGachaView);
            // The camera is switched off at start, so the character preview renders only between
            // OnShow and OnClose.
            previewCamera.gameObject.SetActive(false);
        }

        /// <summary>
        /// params lets callers pass prizes one by one or as an array. A null or empty input leaves
        /// the panel untouched.
        /// </summary>
        public void Setup(params GachaPrizesModel[] prizes)
        {
            if (prizes == null || prizes.Length == 0)
                return;

            foreach (var prize in prizes)
                creationFunctions[prize.Type].Invoke(prize);
        }

        #region creation

        private void CreateIconGachaView(GachaPrizesModel model)
        {
            var prizeView = Tools.Instantiate<IconGachaView>(IconGachaView);

            // A view that comes back null is skipped and not tracked.
            if (prizeView != null)
            {
                prizeView.Setup(assetProvider, model);
                prizeView.transform.SetParent(iconsGrid.transform, false);
                iconsCreated.Add(prizeView.gameObject);
            }
        }

        private void CreateCharacterGachaView(GachaPrizesModel model)
        {
            var prizeView = Tools.Instantiate<CharacterGachaView>(CharacterGachaView);
            prizeView.Setup(assetProvider, model);
            prizeView.transform.SetParent(characterPlaceHolder, false);
            // Only the last character is kept; an earlier one is destroyed.
            Destroy(createdCharacter);
            createdCharacter = prizeView.gameObject;
        }
        #endregion creation

        public void OnShow()
        {
            previewCamera.gameObject.SetActive(true);
            // This replaces the callback rather than adding to it, so any callbacks registered
            // before OnShow are dropped.
            onCloseEvent = () =>
            {
            };
        }

        public void OnClose()
        {
            this.previewCamera.gameObject.SetActive(false);
            // Destroy takes effect only at the end of the frame, so detaching first removes the
            // views from the placeholder and the grid immediately. Layout and child counts then
            // see them gone at once.
            this.characterPlaceHolder.DetachChildren();
            Destroy(this.createdCharacter);
            // This is the grid's own transform, reached through its GridLayoutGroup.
            this.iconsGrid.GetComponent<GridLayoutGroup>().transform.DetachChildren();

            foreach (var icon in iconsCreated)
                Destroy(icon);
            // Calling this when no callback is set, for example a second OnClose with nothing
            // registered in between, throws NullReferenceException.
            onCloseEvent();
            onCloseEvent = null;
        }

        public void OnClose(UnityAction onCloseAction)
        {
            // += on a null delegate simply creates it, so registering after an earlier OnClose
            // works.
            onCloseEvent += onCloseAction;
        }
    }
}

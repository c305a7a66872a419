/*
 * Presents one character in a 3D preview with its stats, portrait, title, evolve or invoke control
 * and crafting panel. The caller sets the id with SetCharacterId before Initialize. Initialize
 * loads the static model and, when present, the warehouse model, spawns the preview view, builds
 * the widgets and swaps the main camera for the preview camera; FreeResources undoes each of
 * these. Evolve and invoke clicks check with the character system, act, and on success rebuild the
 * whole menu through RestartMenu. Crafting changes report back through ItemModified, which floats
 * each message above the view and rebuilds the stats.
 */
namespace Zaltanix.Rings.UI {
    using UnityEngine;
    using System.Collections;
    using TMPro;
    using System.Collections.Generic;
    using System;
    using zaltanix.chat;
    using zaltanix;
    using Zaltanix.Rings.RingsCharacter;
    using zaltanix.corebase;
    using Zaltanix.Rings.Items;
    using Zenject;
    using Zaltanix.Core.Game.AssetsProviders;
    using Zaltanix.Core.Game.Base.Warehouses;
    using Zaltanix.Rings.Characters;
    using Zaltanix.Core.Game.Utils;
    using DG.Tweening;
    using Zaltanix.Rings.Base;
    using zaltanix.corebase.user;
    using Zaltanix.Kernel;
    using zaltanix.coreserver.controllers;
    using Zaltanix.Rings.Base.Merchant;

    public class OneCharMenuUI : BaseMenuUI
    {
        [Inject]
        private IWarehouse<Inventory> _inventoryWarehouse;
        [Inject]
        IChatController chat;
        [Inject]
        global::Rings.System.SkillSystem.SkillSystem skillSystem;
        public OneCharCraftingWidget craftingWidget;
        [Inject]
        zaltanix.corebase.ItemSystem itemSystem;
        [Inject]
        CharacterSystem characterSystem;
        [Inject]
        private IWarehouse<RingsCharacterModel> characterWarehouse;
        [Inject]
        private IWarehouse<Inventory> inventoryWarehouse;
        [Inject]
        private IWarehouse<RingsItem> itemWarehouse;
        [Inject(Id = "localplayer")]
        IGameDynamicModel _iGameDynamicModel;
        /// <summary>
        /// Casts the injected local player model to its Rings type; a model of another type makes
        /// the getter throw an invalid cast exception.
        /// </summary>
        public Zaltanix.Rings.Base.RingsGameDynamicModel _gameDynamicModel
        {
            get
            {
                return (Zaltanix.Rings.Base.RingsGameDynamicModel)_iGameDynamicModel;
            }
        }

        [Inject]
        IAssetProvider _assetProvider;
        [Inject]
        IGameStaticModel _gameStaticModel;
        [Inject] public IWarehouse<RingsCharacterModel> _characterWarehouse { get; private set; }
        public Zaltanix.Rings.Base.RingsGameStaticModel ringsModel { get; private set; }
        [Inject] public zaltanix.corebase.user.UserController _userController { get; private set; }
        [Inject] private ModelFactory factory;

        RingsCharacterStaticModel currentStaticChar;
        RingsCharacterModel currentCharacterModel;
        string currentIdChar;
        [Header("UI References")]
        [SerializeField]
        private GameObject directionalLight;

        [SerializeField]
        private Camera previewCamera;

        [SerializeField]
        private Camera mainCamera;
        [SerializeField]
        private CharacterPlaceHolderManager characterPlaceHolder;
        public AllStatsWidget allStatsWidget;

        public LightCharacterWidget characterWidget;

        public CharTitleWidget charTitleWidget;
        public TMP_Text temporaryLabel;
        public RectTransform temporaryUIElement;

        public ActiveColorButtonWidget evolveButton;
        public ResourceWidget evolveResourceWidget;
        public TMP_Text evolveLabel;
        public TMP_Text evolveFragments;

        public List<ParticleSystem> charEvolveParticles;
        [SerializeField]
        Zaltanix.Core.Game.Utils.RotateTargetByTouch rotateSystem;

        [Inject] DiContainer _zenject;
        [Inject] ServerTimeController _serverTime;
        [Inject] IMessageBusGlobalSubscriber _messageBus;

        private RingsBattleCharacterView currentView;
        private Vector2? _labelRestPosition;
        /// <summary>
        /// Zenject calls this after the fields are injected, so the static model is available to
        /// cast once here instead of on each use.
        /// </summary>
        [Inject]
        void OnInject() {
            ringsModel = (Zaltanix.Rings.Base.RingsGameStaticModel)_gameStaticModel;
        }
        /// <summary>
        /// Keeps the preview light off until Initialize has a character to show; FreeResources
        /// turns it off again.
        /// </summary>
        private void Awake()
        {
            directionalLight.SetActive(false);
        }
        public void SetCharacterId(string _id) {
            currentIdChar = _id;
        }
        /// <summary>
        /// Without an id the menu goes straight back and logs an error, leaving every widget and
        /// camera unchanged.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (!string.IsNullOrEmpty(currentIdChar))
            {
                currentStaticChar = (RingsCharacterStaticModel)_gameStaticModel.GetCharacter(currentIdChar);
                // The warehouse lookup can yield null; the evolve and stats builders then fall
                // back to the static model alone.
                currentCharacterModel = characterWarehouse.Find(currentIdChar);
                CreateCharacterView();
                DoStatsWidget();
                DoPortraitWidget();
                DoCharTitleWidget();
                DoEvolveButton();
                directionalLight.SetActive(true);
                previewCamera.gameObject.SetActive(true);
                mainCamera.enabled = false;
            }
            else
            {
                GoBackMenu();
                Debug.LogError("ERROR: currentIdChar NULL");
            }
        }
        /// <summary>
        /// With no warehouse model, the null is cast so that the overload taking a static model and
        /// a dynamic model is chosen. The fragment text reads current over max, so 3 of 10 gives
        /// 3/10. Both click handlers go to the helper, and the returned key labels the button.
        /// </summary>
        private void DoEvolveButton() {
            FragmentsInfo infoFragments;
            if (currentCharacterModel == null)
            {
                infoFragments = WidgetHelpers.GetCurrentFragments(currentStaticChar, (RingsCharacterDynamicModel)null, _inventoryWarehouse);
            }
            else {
                infoFragments = WidgetHelpers.GetCurrentFragments(currentCharacterModel, _inventoryWarehouse);
            }
            WidgetHelpers.EvolveData data = WidgetHelpers.OneCharMenuHelper.GetData(_assetProvider,characterSystem,currentCharacterModel, currentStaticChar, OnCharacterEvolveClick, OnCharacterInvokeClick);
            evolveResourceWidget.Initialize(data.resourceData);
            evolveFragments.text = infoFragments.current + "/" + infoFragments.max;
            evolveLabel.text = LanguageWrapper.Get(data.keyButton, LanguageSheetType.BUILDER);
        }

        void SendSyncErrorEvent(int errorCode)
        {
            _messageBus.Notify(new zaltanix.corebase.SyncErrorEvent(errorCode));
        }

        /// <summary>
        /// ErrorCodes.CharacterNone is the only result that lets the evolve go ahead; any other
        /// code is mapped to a message key and shown as a popup. The evolve result arrives through
        /// a callback, and only success rebuilds the menu; a failed result leaves it as it is.
        /// </summary>
        private void OnCharacterEvolveClick(string id) {
            var errorCode = characterSystem.CanEvolveCharacter(id);

            if (errorCode == ErrorCodes.CharacterNone)
            {
                if (AudioCollection._instance != null)
                {
                    AudioCollection._instance.Play(ConfigAudio.build_summon);
                }
                characterSystem.Evolve(id, (bool success) =>
                {
                    if (success) {
                        RestartMenu(id);
                    }
                });
            }
            else
            {
                string key = ConfigGeneral.GetErrorKey(errorCode);

                ShowErrorPopup(key);
            }
        }

        /// <summary>
        /// Follows the same check, sound and callback steps as OnCharacterEvolveClick, calling
        /// CanInvoke and Invoke instead.
        /// </summary>
        private void OnCharacterInvokeClick(string id)
        {
            var errorCode = characterSystem.CanInvoke(id);

            if (errorCode == ErrorCodes.CharacterNone)
            {
                if (AudioCollection._instance != null)
                {
                    AudioCollection._instance.Play(ConfigAudio.build_summon);
                }
                characterSystem.Invoke(id, (bool success) =>
                {
                    if (success)
                    {
                        RestartMenu(id);
                    }
                });
            }
            else
            {
                string key = ConfigGeneral.GetErrorKey(errorCode);

                ShowErrorPopup(key);
            }
        }

        /// <summary>
        /// Plays the evolve particles, then tears the menu down and builds it again for the given
        /// id. InitCraftingWidget is called by hand because in this class it otherwise runs only
        /// from InitializeAfterEnable, and FreeResources has just freed the crafting widget.
        /// </summary>
        private void RestartMenu(string _newId) {
            foreach (ParticleSystem _particle in charEvolveParticles)
            {
                _particle.Play();
            }
            FreeResources();
            SetCharacterId(_newId);
            Initialize();
            InitCraftingWidget();
        }

        /// <summary>
        /// The menu is rebuilt for the current character before the popup opens. Message keys wrap
        /// the code key, so a key K reads ME_K_TITLE and ME_K_MSG from the messages sheet; the
        /// popup gets no callback and is passed this menu.
        /// </summary>
        private void ShowErrorPopup(string _key) {
            RestartMenu(currentIdChar);
            string title = LanguageWrapper.Get("ME_" + _key + "_TITLE", LanguageSheetType.MESSAGES);
            string msg = LanguageWrapper.Get("ME_" + _key + "_MSG", LanguageSheetType.MESSAGES);
            MenuProvider.EnablePopup(title, msg, null, this);
        }
        protected override void InitializeAfterEnable()
        {
            base.InitializeAfterEnable();
            InitCraftingWidget();
        }
        void ItemModified(List<string> _messages)
        {
            foreach (string item in _messages)
            {
                ShowMessageInView(item);
            }
            DoStatsWidget();
        }
        private void InitCraftingWidget()
        {
            RingsCharacterDynamicModel playerCharacter = _gameDynamicModel.main_player;
            // Tells the crafting widget whether the previous menu was the characters list, by
            // comparing the last menu's element name with the name of that enum value.
            bool fromCharMenu = lastMenu.uiElement.elementName == TYPE_MENU.CharactersMenuUI.ToString();
             
            // ItemModified is passed as the callback, so changes made in the crafting widget come
            // back here to show messages and refresh the stats.
            OneCharCraftingWidgetData data = new OneCharCraftingWidgetData(currentCharacterModel, currentStaticChar,playerCharacter, inventoryWarehouse, _gameStaticModel, _assetProvider, itemSystem, skillSystem, ItemModified, factory,ringsModel, fromCharMenu);
            craftingWidget.Initialize(data);
        }
        private void DoCharTitleWidget()
        {
            CharTitleWidgetData data = WidgetHelpers.CharTitleWidgetHelper.GetData(_assetProvider, currentStaticChar);
            charTitleWidget.Initialize(data);
        }
        /// <summary>
        /// Stats come from the warehouse model when there is one, else from the static model.
        /// </summary>
        private void DoStatsWidget() {
            if (currentCharacterModel != null)
            {
                AllStatsWidgetData data = WidgetHelpers.AllStatsWidgetHelper.GetData(_assetProvider, currentCharacterModel);
                allStatsWidget.Initialize(data);
            }
            else {
                AllStatsWidgetData data = WidgetHelpers.AllStatsWidgetHelper.GetData(_assetProvider, currentStaticChar);
                allStatsWidget.Initialize(data);
            }
        }
        private void DoPortraitWidget() {
            LightCharacterWidgetData data = WidgetHelpers.CharacterWidgetHelper.GetData(_assetProvider, currentCharacterModel, currentStaticChar, OnCharacterPortraitClick);
            characterWidget.Initialize(data);
        }

        private void OnCharacterPortraitClick(string _id)
        {
            Debug.LogError("NOT IMPLEMENTED");
        }

        /// <summary>
        /// Loads the view prefab named by the static model, instantiates it under the placeholder
        /// for the character's class, and zeroes its local position and rotation so it sits exactly
        /// on that holder. SetParent with false keeps the local values instead of the world pose.
        /// The new object becomes the touch rotation target.
        /// </summary>
        private void CreateCharacterView()
        {
            RingsBattleCharacterView rawChar = _assetProvider.ProvideResourceByName<RingsBattleCharacterView>(currentStaticChar.view, false);
            currentView = UnityEngine.Object.Instantiate(rawChar);
            Transform parentHolder = characterPlaceHolder.GetTransform(currentStaticChar.CLASS);
            currentView.transform.SetParent(parentHolder, false);
            currentView.transform.localPosition = Vector3.zero;
            currentView.transform.localRotation = Quaternion.identity;
            rotateSystem.target = currentView.gameObject;
        }

        public void ShowMessageInView(string _message)
        {
            Debug.LogError("_message " + _message);
            temporaryLabel.text = _message;
            temporaryLabel.gameObject.SetActive(true);
            float time = 0.75f;
            // The resting position is saved from the first message, before any rise, so
            // WaitAndUnload puts the label back where it was; DOComplete ends a tween still
            // running, and the label restarts from rest, so quick repeat messages do not stack the
            // offsets.
            if (_labelRestPosition == null)
            {
                _labelRestPosition = temporaryUIElement.anchoredPosition;
            }
            Vector2 startAnchoredPosition = _labelRestPosition.Value;
            temporaryUIElement.DOComplete();
            temporaryUIElement.anchoredPosition = startAnchoredPosition;
            temporaryUIElement.DOAnchorPos(new Vector2(temporaryUIElement.anchoredPosition.x, temporaryUIElement.anchoredPosition.y + 100), time).SetEase(Ease.OutBounce);
            // The hide waits twice the rise time, 1.5 seconds for 0.75, so the label holds at the
            // top before WaitAndUnload resets it.
            StartCoroutine(WaitAndUnload(time * 2, startAnchoredPosition));
        }

        /// <summary>
        /// Restores the scale to one and the label to the saved rest position, then hides the label
        /// after the wait.
        /// </summary>
        private IEnumerator WaitAndUnload(float time, Vector2 anchoredPosition)
        {
            yield return new WaitForSeconds(time);
            Vector3 currentScale = temporaryUIElement.transform.localScale;
            temporaryUIElement.transform.localScale = Vector3.one;
            temporaryUIElement.anchoredPosition = anchoredPosition;
            temporaryLabel.gameObject.SetActive(false);
        }
        private void FreeWidgets() {
            allStatsWidget.FreeResources();
            characterWidget.FreeResources();
            charTitleWidget.FreeResources();
            craftingWidget.FreeResources();
        }


        /// <summary>
        /// DestroyImmediate removes the view at once rather than at frame end, so the old view is
        /// gone before a RestartMenu that calls Initialize right after creates the next one. The
        /// rotation target is cleared, the light and preview camera are turned off, and the main
        /// camera is turned back on, reversing Initialize.
        /// </summary>
        public override void FreeResources()
        {
            base.FreeResources();
            FreeWidgets();
            if (currentView != null)
            {
                currentView.transform.parent = null;
                currentView.transform.localScale = Vector3.one;
                currentView.transform.localRotation = Quaternion.Euler(Vector3.zero);
                UnityEngine.Object.DestroyImmediate(currentView.gameObject);
                currentView = null;
            }
            rotateSystem.target = null;
            directionalLight.SetActive(false);
            previewCamera.gameObject.SetActive(false);
            mainCamera.enabled = true;
        }

        protected override void BlockingMenu()
        {
        }

        protected override void UnBlockingMenu()
        {
        }
        /// <summary>
        /// Serializes a view-character chat entry carrying the current id, with fixed literals in
        /// the other fields, and sends it on the default channel, named by the enum value's string.
        /// </summary>
        public void ShareCurrentChar() {
            Debug.LogError("ShareCurrentChar ");
            String sendData = ChatConfiguration.SendData(new ViewCharacterChatData
            {
                Date = new DateTime(2007, 10, 10),
                From = "from",
                Message = "MIRA!!",
                Sender = "Sender",
                CharacterId = currentIdChar
            });
            chat.SendMessageChat(ChatChannelsController.TYPE_CHANNEL.DEFAULT.ToString(), sendData);
        }
    }

}

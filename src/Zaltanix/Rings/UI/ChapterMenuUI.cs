/*
 * Drives the chapter screen for one zone. Setup reads level counts and saved progress for each
 * difficulty, picks the furthest unlocked level (or the one played last when returning from a
 * battle), and builds the level map. SetDifficulty rebuilds the map through ClearMap and
 * ConfigureLevelMenu. SetupLevel colours each level entry by progress and wires completed and
 * current entries to SetSelectedLevel. Selecting a level refreshes the energy cost, the
 * deduplicated enemy list, the rewards and the title, all read from levels[selectedLevel], so
 * levels must be built before any of them run. GoToBattle checks energy, remembers the selection
 * and hands the rivals gathered by SetEnemies to the character selection menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.AssetsProviders;
using zaltanix.corebase;
using DG.Tweening;
using TMPro;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.UI
{
    public class ChapterMenuUI : BaseMenuUI
    {

        /// <summary>
        /// Cast once in OnInject into ringsModel; SetEnemies still calls GetCharacter on this
        /// interface directly.
        /// </summary>
        [Inject]
        private IGameStaticModel gameModel = null;

        [Inject]
        public UserController userController = null;
        [Inject]
        public IAssetProvider assetProvider = null;
        /// <summary>
        /// Progress records for the local player, looked up by zone key plus a difficulty suffix
        /// such as "_EASY".
        /// </summary>
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicModel = null;

        private RingsGameStaticModel ringsModel = null;

        [SerializeField]
        private TextMeshProUGUI chapterNameText = null;
        [SerializeField]
        private TextMeshProUGUI chapterDescriptionText = null;

        [SerializeField]
        private GameObject mapPrefab = null;
        [SerializeField]
        private GameObject scrollGrid = null;

        [SerializeField]
        private Color completedLevelColor = new Color();
        [SerializeField]
        private Color currentLevelColor = new Color();
        [SerializeField]
        private Color lockedLevelColor = new Color();

        [SerializeField]
        private SelectedLevelIconWidget selectedLevelIconWidget = null;

        [SerializeField]
        private DifficultyButtonWidget easyButton = null;
        [SerializeField]
        private DifficultyButtonWidget normalButton = null;
        [SerializeField]
        private DifficultyButtonWidget hardButton = null;

        [SerializeField]
        private TextMeshProUGUI currentEnergyText = null;
        [SerializeField]
        private TextMeshProUGUI costEnergyText = null;
        [SerializeField]
        private Color redColor = new Color();
        [SerializeField]
        private Color greenColor = new Color();

        [SerializeField]
        private GameObject enemySlotWidget = null;
        [SerializeField]
        private GameObject enemiesGrid = null;
        /// <summary>
        /// Pooled enemy icon slots: SetEnemies hides all of them, reuses them in order and
        /// instantiates enemySlotWidget only when more are needed, so the list only grows.
        /// </summary>
        [SerializeField]
        private List<GameObject> enemiesSlot = new List<GameObject>();

        [SerializeField]
        private GameObject characterRewardWidget = null;
        [SerializeField]
        private GameObject itemRewardWidget = null;
        [SerializeField]
        private GameObject rewardsGrid = null;
        /// <summary>
        /// Reward slots are pooled the same way as enemiesSlot, with one list for characters and
        /// one for items.
        /// </summary>
        [SerializeField]
        private List<GameObject> rewardscharactersSlot = new List<GameObject>();
        [SerializeField]
        private List<GameObject> rewardsItemsSlot = new List<GameObject>();

        /// <summary>
        /// Two alternative progress bars; RepositionButtons shows one by aspect ratio, and
        /// GetLevelsAndProgress fills both.
        /// </summary>
        [SerializeField]
        private GameObject progressNormal = null;
        [SerializeField]
        private GameObject progressUltraWide = null;

        [SerializeField]
        private TextMeshProUGUI levelSelectedNumberText = null;
        [SerializeField]
        private TextMeshProUGUI levelSelectedNameText = null;

        /// <summary>
        /// The button currently shown as SELECTED; SetDifficulty resets it to UNLOCKED before
        /// marking the new one.
        /// </summary>
        private DifficultyButtonWidget currentDifficultyButton = null;

        private BattleEditorMenu battleEditorMenu = null;
        private BattleCharacterSelectionMenu battleCharacterSelectionMenu = null;

        /// <summary>
        /// Highest difficulty reached; InitializeCurrentLevel sets it to EASY or MEDIUM, and
        /// SetDifficulty refuses MEDIUM while it is below that.
        /// </summary>
        private RingsGameStaticModel.DIFFICULT_TYPE maxDifficulty = RingsGameStaticModel.DIFFICULT_TYPE.MEDIUM;

        private string zoneKey = null;

        private List<ZoneLevelModel> levels = new List<ZoneLevelModel>();
        /// <summary>
        /// Selected difficulty, cast to int as an index into the two arrays below and used to fetch
        /// level keys.
        /// </summary>
        private RingsGameStaticModel.DIFFICULT_TYPE difficulty = 0;

        /// <summary>
        /// selectedLevel is the zero-based index into levels shown in the detail panel;
        /// currentLevel is the start level SetDifficulty picks for a difficulty.
        /// </summary>
        private int selectedLevel = 0;
        private int currentLevel = 0;

        /// <summary>
        /// Indexed 0 EASY, 1 MEDIUM, 2 HARD: the level count per difficulty and the saved
        /// currentLevel of its progress record.
        /// </summary>
        private int[] levelsByDifficulty = new int[3];
        private int[] progressByDifficulty = new int[3];

        /// <summary>
        /// Map pieces in the scroll grid, each holding entry widgets for up to four levels (five
        /// for the first, see SetupLevel); SetupLevel appends new ones and ClearMap hides them.
        /// </summary>
        public List<LevelMapWidget> levelMapList = new List<LevelMapWidget>();

        private bool isTemple = false;

        private List<ArenaRivalCharacter> rivals = new List<ArenaRivalCharacter>();

        /// <summary>
        /// Selection saved by GoToBattle and restored by InitializeCurrentLevel when keepLastLevel
        /// is set.
        /// </summary>
        private int lastPlayedLevel = 0;
        private RingsGameStaticModel.DIFFICULT_TYPE lastPlayedDifficulty = RingsGameStaticModel.DIFFICULT_TYPE.EASY;

        /// <summary>
        /// Furthest unlocked level and its difficulty; GoToBattle compares the selection with
        /// these.
        /// </summary>
        private int maxAvailableLevel = 0;
        private RingsGameStaticModel.DIFFICULT_TYPE maxAvailableDifficulty = RingsGameStaticModel.DIFFICULT_TYPE.EASY;

        /// <summary>
        /// Set by GoToBattle when the played level is not the furthest one, and cleared by
        /// GoBackMenu.
        /// </summary>
        private bool keepLastLevel = false;

        [Inject]
        private void OnInject()
        {
            // The explicit cast throws InvalidCastException if the bound static model is of
            // another type.
            this.ringsModel = (RingsGameStaticModel)gameModel;
        }

        #region BaseMenuUI Implementation

        public override void Initialize()
        {
            base.Initialize();
            // Button positions and the progress bar variant depend only on the aspect ratio, so
            // they are set here rather than in each Setup.
            RepositionButtons();
        }

        #endregion

        #region Public Methods

        public void Setup(string zoneKey, BattleEditorMenu _battleEditorMenu, bool temple = false)
        {
            isTemple = temple;
            // Chapter texts use keys built from the zone key; for zone "Z1" they read "CH_Z1_NAME"
            // and "CH_Z1_DESCRIPTION".
            chapterNameText.text = LanguageWrapper.Get("CH_" + zoneKey + "_NAME", LanguageSheetType.CHAPTERS);
            chapterDescriptionText.text = LanguageWrapper.Get("CH_" + zoneKey + "_DESCRIPTION", LanguageSheetType.CHAPTERS); 
            battleCharacterSelectionMenu = MenuProvider.GetMenu<BattleCharacterSelectionMenu>(TYPE_MENU.BattleCharacterSelectionMenuUI);
            battleEditorMenu = _battleEditorMenu;
            this.zoneKey = zoneKey;
            // SetDifficulty unselects currentDifficultyButton first, so it needs a non-null button
            // before InitializeCurrentLevel runs.
            this.currentDifficultyButton = this.easyButton;


            // Order matters: counts and progress must be filled before InitializeCurrentLevel
            // reads them to choose the difficulty and level.
            this.GetLevelsAndProgress();
            this.InitializeCurrentLevel();

            // Builds the map again for the difficulty now in this.difficulty; selectedLevel is
            // already set, so SetupLevel re-anchors the marker and refreshes the panel.
            this.ConfigureLevelMenu();
            // This is the numerator shown before the "/cost" text from SetEnergyCost.
            this.currentEnergyText.text = userController.GetResourceAmount(ReflectionHelpers.Description(RESOURCE_TYPE.ENERGY)).ToString();
        }

        private void GetLevelsAndProgress()
        {

            // Each level count comes from the static model. Without a progress record the array
            // keeps its current value, which FreeResources resets to 0.
            levelsByDifficulty[0] = this.ringsModel.GetZoneLevelModelKeysByZoneAndDifficult(this.zoneKey, RingsGameStaticModel.DIFFICULT_TYPE.EASY).Count;
            ProgressDynamicModel pdm = this.dynamicModel.GetProgressByTemplateId(zoneKey + "_EASY");
            if (pdm != null)
            {
                progressByDifficulty[0] = pdm.currentLevel;
            }

            levelsByDifficulty[1] = this.ringsModel.GetZoneLevelModelKeysByZoneAndDifficult(this.zoneKey, RingsGameStaticModel.DIFFICULT_TYPE.MEDIUM).Count;
            pdm = this.dynamicModel.GetProgressByTemplateId(zoneKey + "_MEDIUM");
            if (pdm != null)
            {
                progressByDifficulty[1] = pdm.currentLevel;
            }

            levelsByDifficulty[2] = this.ringsModel.GetZoneLevelModelKeysByZoneAndDifficult(this.zoneKey, RingsGameStaticModel.DIFFICULT_TYPE.HARD).Count;
            pdm = this.dynamicModel.GetProgressByTemplateId(zoneKey + "_HARD");
            if (pdm != null)
            {
                progressByDifficulty[2] = pdm.currentLevel;
            }

            // The percentage covers all three difficulties: with 10 levels each and progress 10, 4
            // and 0, 14 / 30 gives a fill of 0.4667 and the text "46%", since the cast to int
            // truncates.
            float totalLevels = levelsByDifficulty[0] + levelsByDifficulty[1] + levelsByDifficulty[2];
            float totalProgress = progressByDifficulty[0] + progressByDifficulty[1] + progressByDifficulty[2];

            float totalPercent = totalProgress/ totalLevels;

            // Both bar variants are updated so whichever one RepositionButtons left active is
            // current; the child names must match the prefab exactly.
            Image progressImage = this.progressNormal.transform.FindChild("CurrentProgressImage").GetComponent<Image>();
            progressImage.fillAmount = totalPercent;
            progressImage.transform.FindChild("CurrentProgressValueText").GetComponent<TextMeshProUGUI>().text = ((int)(totalPercent * 100)).ToString() + "%";

            progressImage = this.progressUltraWide.transform.FindChild("CurrentProgressImage").GetComponent<Image>();
            progressImage.fillAmount = totalPercent;
            progressImage.transform.FindChild("CurrentProgressValueText").GetComponent<TextMeshProUGUI>().text = ((int)(totalPercent * 100)).ToString() + "%";
        }

        private void InitializeCurrentLevel()
        {
            // EASY is unlocked unconditionally. MEDIUM unlocks only once EASY progress equals its
            // level count, for example 10 of 10. HARD is not unlocked here.
            this.easyButton.SetState(DifficultyButtonWidget.DIFFICULTY_BUTTON_STATE.UNLOCKED);
            this.maxDifficulty = RingsGameStaticModel.DIFFICULT_TYPE.EASY;
            this.currentLevel = this.progressByDifficulty[0];

            if (this.currentLevel == this.levelsByDifficulty[0])
            {
                this.maxDifficulty = RingsGameStaticModel.DIFFICULT_TYPE.MEDIUM;
                this.currentLevel = this.progressByDifficulty[1];
                this.normalButton.SetState(DifficultyButtonWidget.DIFFICULTY_BUTTON_STATE.UNLOCKED);
            }

            // The furthest unlocked level and the selection start at the same point; selectedLevel
            // must be set before SetDifficulty so SetupLevel places the marker on it.
            this.maxAvailableLevel = this.currentLevel;
            this.maxAvailableDifficulty = this.maxDifficulty;
            this.selectedLevel = this.currentLevel;
            // On return from a battle, restore the difficulty and level played last. SetDifficulty
            // first selects its own start level, then SetSelectedLevel moves to the saved one and
            // RepositionGrid scrolls to it.
            if (this.keepLastLevel)
            {
                this.currentLevel = this.lastPlayedLevel;
                this.difficulty = this.lastPlayedDifficulty;
                this.SetDifficulty(this.lastPlayedDifficulty);
                this.SetSelectedLevel(this.lastPlayedLevel);
                this.RepositionGrid(this.lastPlayedLevel);
            }
            else
            {
                // Without a saved selection, the view opens on the furthest unlocked difficulty
                // and level.
                this.SetDifficulty(this.maxDifficulty);
                this.SetSelectedLevel(this.selectedLevel);
            }
        }

        private void ConfigureLevelMenu()
        {


            // Level keys come in the order the static model returns them; an empty key is skipped
            // with a warning, which shifts later levels down one index.
            List<String> levelKeys = ringsModel.GetZoneLevelModelKeysByZoneAndDifficult(this.zoneKey, difficulty);
            ProgressDynamicModel pdm = dynamicModel.GetProgressByTemplateId(zoneKey + difficulty);
            levels = new List<ZoneLevelModel>();
            foreach (string s in levelKeys)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    levels.Add(ringsModel.GetZoneLevelModel(s));
                }
                else
                {
                    Debug.LogWarning("#LevelMenu# Empty zone detected");
                }
            }
            // Index i is the position in levels, and SetupLevel compares it against the saved
            // progress.
            for (int i = 0; i < levels.Count; i++)
            {
                SetupLevel(i);
            }
        }

        /// <summary>
        /// Lays out one level entry: it finds or creates the entry's map piece, colours and wires
        /// the entry by progress, and fills the detail panel when this is the selected level.
        /// </summary>
        private void SetupLevel(int index)
        {
            // A new piece is added when the index passes the current capacity: with one piece,
            // index 5 exceeds 4 and appends a second, and index 9 exceeds 8 and appends a third.
            if (index > this.levelMapList.Count * 4)
            {
                LevelMapWidget lmw = Instantiate(this.mapPrefab, scrollGrid.transform).GetComponent<LevelMapWidget>();
                lmw.transform.localScale = Vector3.one;
                lmw.firstWidget = false;
                lmw.active = false;
                lmw.HideAll();

                this.levelMapList.Add(lmw);
            }

            // Integer division maps indices to pieces: 0 to 4 go to piece 0 with slot equal to
            // index, 5 to 8 go to piece 1 in slots 1 to 4, and 9 to 12 go to piece 2. Index 0
            // gives (-1)/4 = 0, since C# truncates toward zero.
            int mapIndex = Mathf.Clamp(Mathf.CeilToInt((index - 1) / 4), 0, this.levelMapList.Count);
            int slot = index - (mapIndex * 4);

            EnterLevelWidget elw = this.levelMapList[mapIndex].GetEnterLevelWidget(slot);
            // Levels below the saved progress count as completed, and the one equal to it is next
            // to play; both get SetSelectedLevel as their callback. Later levels get no selection
            // callback.
            if (index < this.progressByDifficulty[(int)difficulty])
            {
                elw.Setup(index, this.SetSelectedLevel, this.completedLevelColor);
            }
            else if (index == this.progressByDifficulty[(int)difficulty])
            {
                elw.Setup(index, this.SetSelectedLevel, this.currentLevelColor);
            }
            else
            {
                elw.Setup(index, null, this.lockedLevelColor);
            }

            if (index == this.selectedLevel)
            {
                // The marker is anchored to the widget holding this level, which is shown below.
                this.selectedLevelIconWidget.Configure(elw.gameObject, elw.IsLeft(), this.levelMapList[mapIndex].transform);
                this.SetEnergyCost();
                this.SetEnemies();
                this.SetRewards();
                this.SetLevelName(index);
            }

            // ClearMap hides the pieces, so each piece in use is shown again here.
            this.levelMapList[mapIndex].gameObject.SetActive(true);

        }

        /// <summary>
        /// Reselecting the same index does nothing.
        /// </summary>
        private void SetSelectedLevel(int index)
        {
            if (this.selectedLevel != index)
            {
                this.selectedLevel = index;
                // This uses the same index-to-piece mapping as SetupLevel.
                int mapIndex = Mathf.Clamp(Mathf.CeilToInt((index - 1) / 4), 0, this.levelMapList.Count);
                int slot = index - (mapIndex * 4);

                EnterLevelWidget elw = this.levelMapList[mapIndex].GetEnterLevelWidget(slot);

                 // Finds the highest-indexed active map piece after the first (or 0 if there is
                 // none) and anchors the marker to it, not to the piece holding the entry.
                 int contLevel = 0;
                for (int i = 1; i < levelMapList.Count; i++)
                {
                    if (i > contLevel)
                    {
                        if (levelMapList[i].gameObject.activeInHierarchy)
                        {
                            contLevel = i;
                        }
                    }
                }

                this.selectedLevelIconWidget.Configure(elw.gameObject, elw.IsLeft() , levelMapList[contLevel].transform);
                // These panel refreshers all read levels[selectedLevel], so selectedLevel must be
                // updated first.
                this.SetEnergyCost();
                this.SetEnemies();
                this.SetRewards();
                this.SetLevelName(index);
            }
        }

        /// <summary>
        /// Scrolls the grid a quarter row per level, matching four levels per piece: with cell
        /// height 400, spacing 40 and index 8, y = 235 + 8 × 440 / 4 = 1115, tweened over half a
        /// second.
        /// </summary>
        private void RepositionGrid(int index)
        {
            RectTransform rect = scrollGrid.GetComponent<RectTransform>();
            GridLayoutGroup group = scrollGrid.GetComponent<GridLayoutGroup>();

            Vector3 pos = rect.anchoredPosition;
            pos.y = 235 + index * (group.cellSize.y + group.spacing.y) / 4;
            rect.DOAnchorPos(pos, 0.5f).SetEase(Ease.InOutQuad);
        }

        /// <summary>
        /// Builds the rival list from every wave of the selected level, keeping each character id
        /// once with the level from its first appearance, then shows one icon per distinct
        /// character.
        /// </summary>
        private void SetEnemies()
        {
            List<string> characters = new List<string>();

            rivals = new List<ArenaRivalCharacter>();
            // waveLevels is read at the same index as waveCharacters, so the two arrays must be
            // parallel; int.Parse throws on a non-numeric level.
            for (int j = 0; j < levels[this.selectedLevel].GetWavesData().Count; j++)
            {
                for (int i = 0; i < levels[this.selectedLevel].GetWavesData()[j].waveCharacters.Length; i++)
                {                    
                    if (!characters.Contains(levels[this.selectedLevel].GetWavesData()[j].waveCharacters[i]))
                    {
                        ArenaRivalCharacter arc = new ArenaRivalCharacter();
                        arc.staticId = levels[this.selectedLevel].GetWavesData()[j].waveCharacters[i];
                        RingsCharacterStaticModel rcsm = (RingsCharacterStaticModel)gameModel.GetCharacter(arc.staticId);
                        if(rcsm == null)
                        {
                            Debug.LogError(arc.staticId + " NOT FOUND !");
                        }
                        arc.rarity = gameModel.GetCharacter(arc.staticId).rarity;
                        arc.level = int.Parse(levels[this.selectedLevel].GetWavesData()[j].waveLevels[i]);
                        rivals.Add(arc);
                        characters.Add(levels[this.selectedLevel].GetWavesData()[j].waveCharacters[i]);
                    }
                }
            }

            // Every pooled slot is hidden first, so slots beyond the new count stay hidden.
            for (int i = 0; i < this.enemiesSlot.Count; i++)
            {
                this.enemiesSlot[i].SetActive(false);
            }

            for (int i = 0; i < characters.Count; i++)
            {
                if (this.enemiesSlot.Count < i + 1)
                {
                    this.enemiesSlot.Add(Instantiate(this.enemySlotWidget, this.enemiesGrid.transform));
                }
                this.enemiesSlot[i].SetActive(true);
                RingsCharacterStaticModel rcsm = (RingsCharacterStaticModel)gameModel.GetCharacter(characters[i]);
                // Icons are loaded by the character's view name in the hexagon style.
                Sprite icon = this.assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconCharacter(rcsm.view, ConfigResources.TYPE_ICON.HEXAGON), false, CleanType.ON_CLEAN_ALL);

                if (icon == null)
                {
                    Debug.LogError("#ChapterMenuUI# The assetprovider couldn't find the icon " + ConfigResources.GetIconCharacter(characters[i], ConfigResources.TYPE_ICON.HEXAGON));
                }
                this.enemiesSlot[i].transform.FindChild("EnemyIconImage").GetComponent<Image>().sprite = icon;
            }
        }

        /// <summary>
        /// Shows character rewards first and item rewards after them in the shared rewardsGrid,
        /// reusing pooled slots as SetEnemies does; a null reward array leaves that group hidden.
        /// </summary>
        private void SetRewards()
        {
            for (int i = 0; i < this.rewardscharactersSlot.Count; i++)
            {
                this.rewardscharactersSlot[i].SetActive(false);
            }

            string[] characters = this.levels[this.selectedLevel].reward_characters;

            if (characters != null)
            {
                for (int i = 0; i < characters.Length; i++)
                {
                    if (this.rewardscharactersSlot.Count < i + 1)
                    {
                        this.rewardscharactersSlot.Add(Instantiate(this.characterRewardWidget, this.rewardsGrid.transform));
                    }
                    this.rewardscharactersSlot[i].SetActive(true);
                    RingsCharacterStaticModel rcsm = (RingsCharacterStaticModel)gameModel.GetCharacter(characters[i]);
                    Sprite icon = this.assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconCharacter(rcsm.view, ConfigResources.TYPE_ICON.HEXAGON), false, CleanType.ON_CLEAN_ALL);

                    if (icon == null)
                    {
                        Debug.LogError("#ChapterMenuUI# The assetprovider couldn't find the icon " + ConfigResources.GetIconCharacter(characters[i], ConfigResources.TYPE_ICON.HEXAGON));
                    }
                    this.rewardscharactersSlot[i].transform.FindChild("CharacterIconImage").GetComponent<Image>().sprite = icon;
                    // Moving each character slot to sibling 0 keeps them before the items but
                    // reverses their order: rewards A then B end up as B, A.
                    this.rewardscharactersSlot[i].GetComponent<RectTransform>().SetSiblingIndex(0);
                }
            }

            for (int i = 0; i < this.rewardsItemsSlot.Count; i++)
            {
                this.rewardsItemsSlot[i].SetActive(false);
            }

            string[] items = this.levels[this.selectedLevel].reward_items;

            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (this.rewardsItemsSlot.Count < i + 1)
                    {
                        this.rewardsItemsSlot.Add(Instantiate(this.itemRewardWidget, this.rewardsGrid.transform));
                    }
                    this.rewardsItemsSlot[i].SetActive(true);

                    Sprite icon = this.assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconCrafting(items[i]), false, CleanType.ON_CLEAN_ALL);

                    if (icon == null)
                    {
                        Debug.LogError("#ChapterMenuUI# The assetprovider couldn't find the icon " + ConfigResources.GetIconCrafting(items[i]));
                    }
                    this.rewardsItemsSlot[i].transform.FindChild("ItemIconImage").GetComponent<Image>().sprite = icon;

                    // The rarity badge is shown only when a rarity sprite exists for the item.
                    Sprite iconRarity = this.assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconCraftingRarity(items[i]), false, CleanType.ON_CLEAN_ALL);
                    if (iconRarity != null)
                    {
                        this.rewardsItemsSlot[i].transform.FindChild("ItemIconRarity").gameObject.SetActive(true);
                        this.rewardsItemsSlot[i].transform.FindChild("ItemIconRarity").GetComponent<Image>().sprite = iconRarity;
                    }
                    else
                    {
                        this.rewardsItemsSlot[i].transform.FindChild("ItemIconRarity").gameObject.SetActive(false);
                    }
                    
                    this.rewardsItemsSlot[i].transform.FindChild("Frame").GetComponent<Image>().color =  ConfigResources.GetRarityColor(items[i]);;
                    // Sibling index 999 moves the slot to the end, so items follow the characters
                    // in their listed order.
                    this.rewardsItemsSlot[i].GetComponent<RectTransform>().SetSiblingIndex(999);
                }
            }
        }

        public void GoToBattle()
        {
            // This is cost minus current energy: a cost of 6 with 4 energy gives 2 and shows the
            // insufficient-energy popup, and a result of 0 or less starts the battle.
            int requiredEnergy = this.levels[this.selectedLevel].cost - this.userController.GetResourceAmount(ReflectionHelpers.Description(RESOURCE_TYPE.ENERGY));

            if (requiredEnergy > 0)
            {
                string title = LanguageWrapper.Get("NOT_INSUFICIENT_ENERGY_TITLE", LanguageSheetType.NOTIFICATIONS);
                string msg = LanguageWrapper.Get("NOT_INSUFICIENT_ENERGY_MSG", LanguageSheetType.NOTIFICATIONS);

                MenuProvider.EnablePopup(title, msg, null, this);
            }
            else
            {
                // Playing anything other than the furthest unlocked level marks the selection to
                // be restored on the next Setup.
                if (this.difficulty != this.maxAvailableDifficulty || this.selectedLevel != this.maxAvailableLevel)
                {
                    this.keepLastLevel = true;
                }
                else
                {
                    this.keepLastLevel = false;
                }
                this.lastPlayedDifficulty = this.difficulty;
                this.lastPlayedLevel = this.selectedLevel;
                // Passes the rivals from the last SetEnemies call, which match selectedLevel
                // because every selection change refreshes them.
                this.battleCharacterSelectionMenu.Setup(this.zoneKey, this.levels[this.selectedLevel].id, this.rivals, true);
                this.GoNextMenu(this.battleCharacterSelectionMenu, false, true);
            }
        }



        #endregion

        #region Private Methods 

        /// <summary>
        /// Switches the map to a difficulty. Temple zones force EASY and hide the easy and normal
        /// buttons. Only EASY, or MEDIUM once maxDifficulty reaches it, is accepted; any other
        /// request leaves difficulty, map and selection as they were.
        /// </summary>
        public void SetDifficulty(RingsGameStaticModel.DIFFICULT_TYPE difficulty)
        {
            if (isTemple)
            {
                difficulty = RingsGameStaticModel.DIFFICULT_TYPE.EASY;
                this.easyButton.gameObject.SetActive(false);
                this.normalButton.gameObject.SetActive(false);
            }
            else
            {
                this.easyButton.gameObject.SetActive(true);
                this.normalButton.gameObject.SetActive(true);
            }
            bool available = false;
            this.currentLevel = 0;

            if ((int)difficulty == (int)RingsGameStaticModel.DIFFICULT_TYPE.EASY)
            {
                // Starts at the saved progress, clamped to the last level: 10 levels with progress
                // 10 give index 9, so a completed difficulty opens on its final level.
                this.currentLevel = Mathf.Clamp(this.progressByDifficulty[(int)difficulty], 0, this.levelsByDifficulty[(int)difficulty] - 1);
                this.currentDifficultyButton.SetState(DifficultyButtonWidget.DIFFICULTY_BUTTON_STATE.UNLOCKED);
                this.easyButton.SetState(DifficultyButtonWidget.DIFFICULTY_BUTTON_STATE.SELECTED);
                this.currentDifficultyButton = this.easyButton;
                available = true;
            }

            if (difficulty == RingsGameStaticModel.DIFFICULT_TYPE.MEDIUM && (int)this.maxDifficulty >= (int)RingsGameStaticModel.DIFFICULT_TYPE.MEDIUM)
            {
                this.currentLevel = Mathf.Clamp(this.progressByDifficulty[(int)difficulty], 0, this.levelsByDifficulty[(int)difficulty] - 1);
                this.currentDifficultyButton.SetState(DifficultyButtonWidget.DIFFICULTY_BUTTON_STATE.UNLOCKED);
                this.normalButton.SetState(DifficultyButtonWidget.DIFFICULTY_BUTTON_STATE.SELECTED);
                this.currentDifficultyButton = this.normalButton;
                available = true;
            }

            if (available)
            {
                this.difficulty = difficulty;
                // ClearMap must run before ConfigureLevelMenu so that pieces left from the
                // previous difficulty do not stay visible.
                this.ClearMap();
                this.ConfigureLevelMenu();
                this.SetSelectedLevel(this.currentLevel);
                this.RepositionGrid(this.currentLevel);
            }

        }

        /// <summary>
        /// Hides every map piece and its entries without destroying them; SetupLevel reuses them by
        /// index.
        /// </summary>
        private void ClearMap()
        {
            for (int i = 0; i < levelMapList.Count; i++)
            {
                levelMapList[i].HideAll();
                levelMapList[i].gameObject.SetActive(false);
                levelMapList[i].active = false;
            }
        }

        private void SetEnergyCost()
        {
            // The current energy text turns green when the cost is affordable and red otherwise.
            this.costEnergyText.text = "/" + this.levels[this.selectedLevel].cost;
            if (this.levels[this.selectedLevel].cost <= userController.GetResourceAmount(ReflectionHelpers.Description(RESOURCE_TYPE.ENERGY)))
            {
                this.currentEnergyText.color = this.greenColor;
            }
            else
            {
                this.currentEnergyText.color = this.redColor;
            }
        }

        private void SetLevelName(int index)
        {
            string levelName = string.Empty;
            // Level numbers are shown one-based, so index 0 appears as level 1.
            string num = LanguageWrapper.Get("BU_CHAPTERMENU_LEVEL", LanguageSheetType.BUILDER) + " " + (index + 1);

            if (!isTemple)
            {
                num += " - ";
                levelName = this.levels[this.selectedLevel].id;
                // Removing the difficulty suffix makes all difficulties share one name key; id
                // "Z1_L3_MEDIUM" reads "CH_Z1_L3".
                levelName = levelName.Replace("_EASY", string.Empty).Replace("_MEDIUM", string.Empty).Replace("_HARD", string.Empty);
                levelName = LanguageWrapper.Get("CH_" + levelName, LanguageSheetType.CHAPTERS);
            }

            this.levelSelectedNumberText.text = num;
            this.levelSelectedNameText.text = levelName;
        }

        /// <summary>
        /// Places the three difficulty buttons 160 units apart, starting further left on wider
        /// screens. The factor is 0 at 4:3 and 1 at 2.0555556; for 16:9 (about 1.7778) it is about
        /// 0.615, giving x ≈ 135 − 65 × 0.615 = 95. Mathf.Lerp clamps the factor, so screens
        /// outside that range stay at 135 or 70.
        /// </summary>
        private void RepositionButtons()
        {
            Vector3 pos = easyButton.transform.localPosition;
            float currentWidth = ConfigGeneral.aspectRatio;
            float maxWidth = 2.0555556f;
            float minWidth = 4f / 3f;
            float porcentage = (currentWidth - minWidth) / (maxWidth - minWidth);
            float posX = Mathf.Lerp(135f, 70f, porcentage);

            pos.x = posX;
            easyButton.transform.localPosition = pos;
            pos.x += 160f;
            normalButton.transform.localPosition = pos;
            pos.x += 160f;
            hardButton.transform.localPosition = pos;
            
            // Ratios up to 1.7888889 use the normal bar; wider ones use the ultra-wide bar.
            if (currentWidth <= 1.7888889f)
            {
                progressNormal.SetActive(true);
                progressUltraWide.SetActive(false);
            }
            else
            {
                progressNormal.SetActive(false);
                progressUltraWide.SetActive(true);
            }

        }

        /// <summary>
        /// Resets selection and progress and locks both buttons, which InitializeCurrentLevel
        /// unlocks again on the next Setup; lastPlayedLevel, lastPlayedDifficulty and keepLastLevel
        /// are kept so the last selection can be restored.
        /// </summary>
        public override void FreeResources()
        {
            base.FreeResources();
            ClearMap();
            selectedLevel = 0;
            currentLevel = 0;
            levelsByDifficulty = new int[3];
            progressByDifficulty = new int[3];
            difficulty = RingsGameStaticModel.DIFFICULT_TYPE.EASY;
            easyButton.SetState(DifficultyButtonWidget.DIFFICULTY_BUTTON_STATE.LOCKED);
            normalButton.SetState(DifficultyButtonWidget.DIFFICULTY_BUTTON_STATE.LOCKED);
        }

        protected override void BlockingMenu()
        {

        }

        protected override void UnBlockingMenu()
        {

        }

        public override void GoBackMenu()
        {
            base.GoBackMenu();
            // Going back drops the remembered selection, so the next Setup opens on the furthest
            // unlocked level.
            keepLastLevel = false;
        }



        #endregion
    }
}

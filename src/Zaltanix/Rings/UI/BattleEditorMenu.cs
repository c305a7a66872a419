/*
 * Runs a battle editor: a level made of a scene, a player team and enemy waves is built by hand in
 * the editor widgets, loaded from a campaign zone level or a PlayerPrefs copy, or drawn at random,
 * and is played by entering its scene. Initialize must run first, as it resolves from the project
 * container the services the other methods use and fills the dropdowns. Load and random actions
 * replace the shared level model and call Initialize again to rebind the widgets to it. Before
 * entering, the team becomes warehouse characters and the level may be registered as a one-level
 * area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zaltanix.corebase;
using zaltanix.json;
using zaltanix.kernel;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;
using DoozyUI;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json;
using Rings.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Random = UnityEngine.Random;

namespace Zaltanix.Rings.UI
{
    public class BattleEditorMenu : MonoBehaviour
    {
        /// <summary>
        /// Scenes before this index in the kernel settings are left out of the scene dropdown, so
        /// option n is scene index n + 3; the same value is also the default sceneId of a fresh
        /// level.
        /// </summary>
        private const int FIRST_SCENE_INDEX = 3;
        /// <summary>
        /// PlayerPrefs keys under which the custom level, the campaign-built level and the player
        /// team are kept as JSON.
        /// </summary>
        private const string KEY_SAVED_EDITOR_BATTLE_LEVEL = "savedEditorBattleLevel";
        private const string KEY_SAVED_EDITOR_BATTLE_LEVEL_CAMPAIGN = "savedEditorBattleLevelCampaign";
        private const string KEY_SAVED_EDITOR_PLAYER_CHARACTERS = "savedEditorPlayerCharacters";

        public TextMeshProUGUI textLoadedLevel;
        public UIElement uiElement;
        public EnemiesEditorWidget enemiesWidget;
        public EnemiesEditorWidget playerCharactersWidget;
        public BattleWavesEditorWidget battleWavesWidget;
        public TMP_Dropdown levelSceneDropdown;
        public ToggleGroup bossToggleGroup;
        public Toggle useCampaignMenuToggle;
        
        //Campaign Dropdowns
        public TMP_Dropdown zoneDropdown;
        public TMP_Dropdown zoneLevelDropdown;
        public TMP_Dropdown difficultDropdown;
        //Avoid campaign Dropdowns
        public TMP_Dropdown teamClassDropdown;
        public TMP_Dropdown enemyClassDropdown;

        /// <summary>
        /// Config resolved from the container; Initialize resets its area id, group and level, and
        /// the load and random actions set the area id again afterwards.
        /// </summary>
        private BattleLevelConfig _battleLevelConfig;
        /// <summary>
        /// The level being edited; load and random actions replace it, and Initialize creates a
        /// default one only when it is null.
        /// </summary>
        private BattleLevelStaticModel _battleLevelStaticModel;
        /// <summary>
        /// The team as edited in playerCharactersWidget; SetPlayerCharacters reads it when
        /// entering.
        /// </summary>
        private BattleWaveStaticModel _playerCharactersStaticModel;
        private RingsGameStaticModel _gameStaticModel;
        private IWarehouse<RingsCharacterModel> _characterWarehouse;
        private IJsonSystem _jsonSystem;
        private zaltanix.kernel.Kernel _kernel;

        /// <summary>
        /// Option lists are built once, on the first Initialize, and their order matches the
        /// dropdown indices the change handlers receive.
        /// </summary>
        private List<string> _options;
        private List<string> _zoneOptions;
        /// <summary>
        /// Rebuilt on every campaign refresh for the current zone and difficulty.
        /// </summary>
        private List<string> _zoneLevelOptions;
        private List<string> _difficultOptions;
        /// <summary>
        /// Filled in Start with CLASS_TYPE names minus NONE; both class dropdowns index into it.
        /// </summary>
        private List<string> classOptions = new List<string>();
        private zaltanix.kernel.Kernel kernel;
        /// <summary>
        /// Zone level key set by SetExternalZoneLevel and used by the campaign load only while
        /// externalZoneLoaded is true.
        /// </summary>
        private string currentExternalZone;
        private bool externalZoneLoaded;
        private bool externalZoneLoadedFlag;
        /// <summary>
        /// Campaign selections kept as option strings; currentDifficult must name a DIFFICULT_TYPE
        /// member because RefreshCampaignDropdowns parses it.
        /// </summary>
        private string currentZone;
        private string currentZoneLevel;
        private string currentDifficult;
        /// <summary>
        /// Scene id entered by GoGameScene.
        /// </summary>
        private const int SCENE_GAME_ID = 1;
        private static bool isBound = false;

        void Start()
        {
            // Names follow the enum's value order, which the class dropdowns and their handlers
            // rely on.
            var allClassKeys = Enum.GetValues(typeof(CLASS_TYPE));
            foreach (var key in allClassKeys)
            {
                classOptions.Add(key.ToString());
            }

            if (classOptions.Contains("NONE"))
                classOptions.Remove("NONE");
        }

        
        /// <summary>
        /// Custom level kept as JSON in PlayerPrefs; both accessors use _jsonSystem, which is set
        /// only in Initialize.
        /// </summary>
        public BattleLevelStaticModel savedEditorBattleLevel
        {
            get
            {
                var json = PlayerPrefs.GetString(KEY_SAVED_EDITOR_BATTLE_LEVEL, null);
                return _jsonSystem.DeserializeObject<BattleLevelStaticModel>(json);
            }
            set
            {
                var json = _jsonSystem.SerializeObject(value);
                PlayerPrefs.SetString(KEY_SAVED_EDITOR_BATTLE_LEVEL, json);
            }
        }
        
        /// <summary>
        /// Level built from a campaign zone level; SetLevelAreaByZoneLevel writes it and the load
        /// actions read it back, so the edited model becomes a new copy made from the JSON.
        /// </summary>
        public BattleLevelStaticModel savedEditorBattleLevelCampaign
        {
            get
            {
                var json = PlayerPrefs.GetString(KEY_SAVED_EDITOR_BATTLE_LEVEL_CAMPAIGN, null);
                return _jsonSystem.DeserializeObject<BattleLevelStaticModel>(json);
            }
            set
            {
                var json = _jsonSystem.SerializeObject(value);
                PlayerPrefs.SetString(KEY_SAVED_EDITOR_BATTLE_LEVEL_CAMPAIGN, json);
            }
        }

        /// <summary>
        /// Team kept the same way; nothing in this class reads or writes it.
        /// </summary>
        public BattleWaveStaticModel savedEditorPlayerCharacters
        {
            get
            {
                var json = PlayerPrefs.GetString(KEY_SAVED_EDITOR_PLAYER_CHARACTERS, null);
                return _jsonSystem.DeserializeObject<BattleWaveStaticModel>(json);
            }
            set
            {
                var json = _jsonSystem.SerializeObject(value);
                PlayerPrefs.SetString(KEY_SAVED_EDITOR_PLAYER_CHARACTERS, json);
            }
        }

        /// <summary>
        /// Called again by every load and random action: services are re-resolved and the config is
        /// reset each time, while the level model, team and option lists are created only when
        /// still null.
        /// </summary>
        public void Initialize()
        {
            gameObject.SetActive(true);
            _gameStaticModel = (RingsGameStaticModel) ProjectContext.Instance.Container.Resolve<IGameStaticModel>();
            _characterWarehouse = ProjectContext.Instance.Container.Resolve<IWarehouse<RingsCharacterModel>>();
            _jsonSystem = ProjectContext.Instance.Container.Resolve<IJsonSystem>();
            _kernel = ProjectContext.Instance.Container.Resolve<zaltanix.kernel.Kernel>();
            _battleLevelConfig = ProjectContext.Instance.Container.Resolve<BattleLevelConfig>();
            // Area id, group 0 and level 0 point at the single level SetLevelArea registers;
            // callers that need another area id set it after this call.
            _battleLevelConfig.levelAreaId = "BATTLE_EDITOR_AREA";
            _battleLevelConfig.levelGroup = 0;
            _battleLevelConfig.level = 0;

            if (_battleLevelStaticModel == null)
            {
                _battleLevelStaticModel = new BattleLevelStaticModel();
                // A fresh level starts with sceneId 3 and one empty wave.
                _battleLevelStaticModel.sceneId = FIRST_SCENE_INDEX;
                _battleLevelStaticModel.battleWaves.Add(new BattleWaveStaticModel());
            }

            if (_playerCharactersStaticModel == null)
            {
                _playerCharactersStaticModel = new BattleWaveStaticModel();
            }

            if (_options == null)
            {
                _options = new List<string>(_kernel.settings.scenes.Length);
                // Scene index i becomes option i - 3; with six scenes the dropdown lists indices
                // 3, 4 and 5.
                for (int i = FIRST_SCENE_INDEX; i < _kernel.settings.scenes.Length; i++)
                {
                    var sceneModel = _kernel.settings.scenes[i];
                    _options.Add(sceneModel.sceneName);
                }

                levelSceneDropdown.ClearOptions();
                levelSceneDropdown.AddOptions(_options);
            }

            if (_zoneOptions == null)
            {
                _zoneOptions = new List<string>(_gameStaticModel.GetZoneModelCount());
                var allKeys = _gameStaticModel.GetZoneModelKeys();
                for (int i = 0; i < allKeys.Count; i++)
                {
                    _zoneOptions.Add(allKeys[i]);
                }
                
                zoneDropdown.ClearOptions();
                zoneDropdown.AddOptions(_zoneOptions);
            }

            if (_difficultOptions == null)
            {
                _difficultOptions = new List<string>(3);
                // Difficulty names come from the first three DIFFICULT_TYPE values, 0 to 2.
                for (int i = 0; i < 3; i++)
                {
                    _difficultOptions.Add(((RingsGameStaticModel.DIFFICULT_TYPE)i).ToString());
                }
                
                difficultDropdown.ClearOptions();
                difficultDropdown.AddOptions(_difficultOptions);
            }

            
            // Order matters: Refresh sets currentZone and currentDifficult, which
            // RefreshCampaignDropdowns reads to find the level keys.
            Refresh();
            RefreshCampaignDropdowns();
            RefreshClassesDropdowns();
        }

        private void Refresh()
        {
            // Maps the level's sceneId back to an option: a scene at index 5 shows as option 2.
            levelSceneDropdown.value = _kernel.settings.GetSceneIndexById(_battleLevelStaticModel.sceneId) - FIRST_SCENE_INDEX;
            // Zone and difficulty follow the options their dropdowns show.
            currentDifficult = _difficultOptions[difficultDropdown.value];
            currentZone = _zoneOptions[zoneDropdown.value];
            
            // Binds the team widget to the current team and the waves widget to the current level,
            // whose wave clicks go to SetSelectedBattleWave.
            playerCharactersWidget.SetBattleWave(_playerCharactersStaticModel);
            playerCharactersWidget.Enable();
            
            battleWavesWidget.SetBattleLevel(_battleLevelStaticModel);
            battleWavesWidget.SetCallback(SetSelectedBattleWave);
            battleWavesWidget.Enable();
        }

        /// <summary>
        /// Rebuilds the level list for the current zone and difficulty and keeps the chosen level if
        /// the list has it, else selects its first entry, so the pair needs at least one level key.
        /// </summary>
        private void RefreshCampaignDropdowns()
        {
            // Clearing the list first makes the block below run on every call.
            _zoneLevelOptions = null;
            if(_zoneLevelOptions == null)
            {
                // Enum.Parse throws if currentDifficult is null or names no DIFFICULT_TYPE member,
                // so Refresh must have set it.
                var localZoneDifficult = (RingsGameStaticModel.DIFFICULT_TYPE) Enum.Parse(typeof(RingsGameStaticModel.DIFFICULT_TYPE), currentDifficult);
                var allKeys = _gameStaticModel.GetZoneLevelModelKeysByZoneAndDifficult(currentZone, localZoneDifficult);
                 _zoneLevelOptions = new List<string>(allKeys.Count);
                for (int i = 0; i < allKeys.Count; i++)
                {
                    _zoneLevelOptions.Add(allKeys[i]);
                }


                zoneLevelDropdown.ClearOptions();
                zoneLevelDropdown.AddOptions(_zoneLevelOptions);
                currentZoneLevel = _zoneLevelOptions.Contains(currentZoneLevel) ? currentZoneLevel : _zoneLevelOptions[0];
                // Shows the kept or first level: with keys L1 and L2 and L2 chosen before, option
                // 1 stays selected.
                zoneLevelDropdown.value = _zoneLevelOptions.IndexOf(currentZoneLevel);
            }
            

        }


        void RefreshClassesDropdowns()
        {
            // Both dropdowns list classOptions in the same order, so a selected index maps
            // straight back to a class name.
            teamClassDropdown.ClearOptions();
            enemyClassDropdown.ClearOptions();

            teamClassDropdown.AddOptions(classOptions);
            enemyClassDropdown.AddOptions(classOptions);
        }

        /// <summary>
        /// Called by the waves widget when a wave is picked; shows that wave's entries in
        /// enemiesWidget together with the boss toggle group.
        /// </summary>
        private void SetSelectedBattleWave(BattleWaveStaticModel battleWave)
        {
            enemiesWidget.SetBossToggleGroup(bossToggleGroup);
            enemiesWidget.SetBattleWave(battleWave);
            enemiesWidget.Enable();
        }
        /// <summary>
        /// Enters without calling SetLevelArea, unlike OnEnterButtonClick.
        /// </summary>
        public void OnEnterLevelButtonClick()
        {
           
            DoEnter();
        }


        public void OnLoadCampaignLevelButtonClick()
        {
            // Needs an earlier SetExternalZoneLevel with active true; otherwise it only logs an
            // error.
            if (!externalZoneLoaded)
            { 
                Debug.LogError("FALLO AL CARGAR CAMPAÑA");
                return;
            }
            
            // Builds the zone level's waves into the current model and saves it, then reloads that
            // saved copy before Initialize rebinds the widgets.
            SetLevelAreaByZoneLevel(currentExternalZone);
            _battleLevelStaticModel = savedEditorBattleLevelCampaign;
            Initialize();
            // Set after Initialize, which would otherwise leave the editor area id in place.
            _battleLevelConfig.levelAreaId = currentExternalZone;
        }


        public void OnLoadDropDownLevelButtonClick()
        {
            SetLevelAreaByZoneLevel(currentZoneLevel);
            _battleLevelStaticModel = savedEditorBattleLevelCampaign;
            Initialize();
            // Must follow Initialize for the same reason as in the campaign load.
            _battleLevelConfig.levelAreaId = currentZoneLevel;
        }

        public void OnLoadCustomLevelButtonClick()
        {
            // Reads the copy saved by OnSaveCustomLevelButtonClick; the area id goes back to the
            // editor area.
            _battleLevelStaticModel = savedEditorBattleLevel;

            Initialize();
            _battleLevelConfig.levelAreaId = "BATTLE_EDITOR_AREA";
        }
        
        public void OnSaveCustomLevelButtonClick()
        {
            // Registers the level as an area under the current area id before saving it.
            SetLevelArea();
            savedEditorBattleLevel = _battleLevelStaticModel;
        }

        /// <summary>
        /// With active false the label shows NONE and the campaign load stops at its check until a
        /// zone level is set again.
        /// </summary>
        public void SetExternalZoneLevel(string _zoneLevel, bool active = true)
        {
            if (active)
            {
                currentExternalZone = _zoneLevel;
                textLoadedLevel.text = currentExternalZone;
                externalZoneLoadedFlag = externalZoneLoaded = true;
            }
            else
            {
                textLoadedLevel.text = "NONE";
                externalZoneLoadedFlag = externalZoneLoaded = false;
            }
        }
        
        public void DoEnter()
        {
            // Player characters must be registered and the player wave built before the scene is
            // entered.
            SetPlayerCharacters();
            
            DiContainer container = ProjectContext.Instance.Container;
            kernel = container.Resolve<zaltanix.kernel.Kernel>();
            // The scene is looked up by the level's sceneId, not by dropdown position.
            SceneModel sceneModel = kernel.settings.GetSceneById(_battleLevelStaticModel.sceneId);
            kernel.EnterScene(sceneModel);
        }

        public void OnEnterButtonClick()
        {
            SetLevelArea();
            DoEnter();
        }

        /// <summary>
        /// Splits the edited team: entries without a templateId are passed by id through the
        /// config, and entries with one get a made-up character that is built, registered in the
        /// warehouse and copied into the player wave. Example: an entry with id A and no template,
        /// then one with template X at level 5, gives playerCharacterIds [A] and one character
        /// BATTLE_EDITOR1 of X at level 5; i counts every entry, so these ids can skip numbers.
        /// </summary>
        private void SetPlayerCharacters()
        {
            var finalPlayerCharacters = new BattleWaveStaticModel();
            // Replaced on each call, so ids from an earlier entry do not carry over.
            _battleLevelConfig.playerCharacterIds = new List<string>();
            for (int i = 0; i < _playerCharactersStaticModel.enemies.Count; i++)
            {
                var staticModel = _playerCharactersStaticModel.enemies[i];
                if (string.IsNullOrEmpty(staticModel.templateId))
                {
                    _battleLevelConfig.playerCharacterIds.Add(staticModel.id);
                }
                else
                {
                    RingsCharacterDynamicModel dynamicModel = new RingsCharacterDynamicModelFake("BATTLE_EDITOR" + i, staticModel.templateId);
                    dynamicModel.level = staticModel.level;
                    var characterStaticModel = _gameStaticModel.characters[dynamicModel.templateId];
                    // Built with the game's leveling data and an empty inventory map.
                    var characterModel = new RingsCharacterModel(characterStaticModel, dynamicModel, _gameStaticModel.GetLeveling(), 
                        new Dictionary<string, zaltanix.corebase.Inventory>());
                    _characterWarehouse.Register(characterModel.Id, characterModel);
                    finalPlayerCharacters.enemies.Add(staticModel);
                }
            }

            // The player wave holds only the template entries; id-only entries are listed only in
            // the config.
            _battleLevelStaticModel.playerWave = finalPlayerCharacters;
        }

        /// <summary>
        /// Wraps the current level as the only level of the only group of an area named by the
        /// config's area id, matching group 0 and level 0 set in Initialize, and registers it in
        /// the game static model.
        /// </summary>
        private void SetLevelArea()
        {
            var levelGroup = new LevelGroupStaticModel();
            levelGroup.levels = new BattleLevelStaticModel[1];
            levelGroup.levels[0] = _battleLevelStaticModel;
            var levelArea = new LevelAreaStaticModel();
            levelArea.id = _battleLevelConfig.levelAreaId;
            levelArea.groups = new LevelGroupStaticModel[1];
            levelArea.groups[0] = levelGroup;

            _gameStaticModel.AddLevelAreaStaticModel(levelArea.id, levelArea);
        }

        /// <summary>
        /// Replaces the current level's waves with those of a campaign zone level, keeping its
        /// scene and player wave, and saves the result under the campaign key.
        /// </summary>
        private void SetLevelAreaByZoneLevel(string _levelZone)
        {
            ZoneLevelModel campaignLevel = _gameStaticModel.GetZoneLevelModel(_levelZone);
            List<BattleWaveStaticModel> battleWaves = new List<BattleWaveStaticModel>();

            // Waves 1 to 5 are read in order and any that GetWave rejects are skipped, so later
            // waves move up: if wave 2 is rejected the list is waves 1, 3, 4 and 5.
            BattleWaveStaticModel wave1 =  GetWave(campaignLevel.wave1_characters, campaignLevel.wave1_levels);
            if (wave1 != null)
            {
                battleWaves.Add(wave1);
            }

            BattleWaveStaticModel wave2 =  GetWave(campaignLevel.wave2_characters, campaignLevel.wave2_levels);
            if (wave2 != null)
            {
                battleWaves.Add(wave2);
            }

            BattleWaveStaticModel wave3 =  GetWave(campaignLevel.wave3_characters, campaignLevel.wave3_levels);
            if (wave3 != null)
            {
                battleWaves.Add(wave3);
            }
            BattleWaveStaticModel wave4 =  GetWave(campaignLevel.wave4_characters, campaignLevel.wave4_levels);
            if (wave4 != null)
            {
                battleWaves.Add(wave4);
            }
            BattleWaveStaticModel wave5 =  GetWave(campaignLevel.wave5_characters, campaignLevel.wave5_levels);
            if (wave5 != null)
            {
                battleWaves.Add(wave5);
            }

            _battleLevelStaticModel.battleWaves = battleWaves;
            savedEditorBattleLevelCampaign = _battleLevelStaticModel;
        }

        /// <summary>
        /// Logs the title, then each entry, all at error level; a null array logs just the title.
        /// </summary>
        private void DebugString(string[] _debug, string _title)
        {
            Debug.LogError(_title);
            if(_debug == null)
            {return;}
            for (int i = 0; i < _debug.Length; i++)
            {
                Debug.LogError(_debug[i]);
            }

        }

        /// <summary>
        /// Returns null for a missing or empty character list, or when any entry is exactly "none",
        /// even after earlier entries were read.
        /// </summary>
        private BattleWaveStaticModel GetWave(string[] _chars, string[] _levels)
        {
            if (_chars == null || _chars.Length == 0 )
            {
                return null;
            }
            BattleWaveStaticModel wave = new BattleWaveStaticModel();
            for (int j = 0; j < _chars.Length; j++)
            {
                if (_chars[j].Equals("none"))
                {
                    return null;
                }
                BattleEnemyStaticModel enemy = new BattleEnemyStaticModel();
                // Each name becomes both id and templateId.
                enemy.templateId = enemy.id = _chars[j];
                // _levels must be at least as long as _chars and hold integers: A and B with 3 and
                // 7 give levels 3 and 7; a shorter array throws IndexOutOfRangeException and a
                // non-number throws FormatException.
                enemy.level = int.Parse(_levels[j]);
                wave.enemies.Add(enemy);
            }

            return wave;
        }

        public void OnLevelSceneDropdownValueChanged(int newOption)
        {
            // Option n maps back to scene index n + 3 and stores that scene's id: option 0 stores
            // the id of scene 3.
            _battleLevelStaticModel.sceneId = _kernel.settings.scenes[newOption + FIRST_SCENE_INDEX].id;
        }


        public void OnZoneDropdownValueChanged(int newOption)
        {
            // Changing zone or difficulty rebuilds the level list, while changing the level below
            // only records it.
            currentZone =  _zoneOptions[newOption];
            RefreshCampaignDropdowns();
        }

        public void OnZoneLevelDropdownValueChanged(int newOption)
        {
            currentZoneLevel =  _zoneLevelOptions[newOption];
        }
        public void OnDifficultDropdownValueChanged(int newOption)
        {
            currentDifficult =  _difficultOptions[newOption];
            RefreshCampaignDropdowns();
        }

        /// <summary>
        /// Enters the scene with id 1 whatever the edited level is.
        /// </summary>
        public void GoGameScene()
        {
            DiContainer container = ProjectContext.Instance.Container;
            zaltanix.kernel.Kernel kernel = container.Resolve<zaltanix.kernel.Kernel>();
            SceneModel sceneModel = kernel.settings.GetSceneById(SCENE_GAME_ID);
            kernel.EnterScene(sceneModel);
        }

        /// <summary>
        /// Builds the same one-level area as SetLevelArea but returns it without registering it.
        /// </summary>
        private LevelAreaStaticModel GetLevelConfig()
        {
            var levelGroup = new LevelGroupStaticModel();
            levelGroup.levels = new BattleLevelStaticModel[1];
            levelGroup.levels[0] = _battleLevelStaticModel;
            var levelArea = new LevelAreaStaticModel();
            levelArea.id = _battleLevelConfig.levelAreaId;
            levelArea.groups = new LevelGroupStaticModel[1];
            levelArea.groups[0] = levelGroup;

            return levelArea;
        }
        
        

        /// <summary>
        /// Draws up to four distinct characters, makes them both the edited team and the level's
        /// player wave, and starts a new level that keeps the current waves; sceneId goes back to
        /// 3, so a chosen scene is lost.
        /// </summary>
        public void SelectRandomCharacters(string characterNameFilter)
        {
            BattleWaveStaticModel teamCluster = new BattleWaveStaticModel();
            teamCluster.enemies = GetRandomEnemyList(characterNameFilter);

            _playerCharactersStaticModel = teamCluster;

            var waves = _battleLevelStaticModel.battleWaves;
            _battleLevelStaticModel = new BattleLevelStaticModel();
            _battleLevelStaticModel.playerWave = teamCluster;
            _battleLevelStaticModel.battleWaves = waves;
            _battleLevelStaticModel.sceneId = FIRST_SCENE_INDEX;

            Initialize();
            _battleLevelConfig.levelAreaId = "BATTLE_EDITOR_AREA";
        }

        /// <summary>
        /// Keeps the player wave and replaces every wave with one wave of four random enemies,
        /// repeats allowed; the edited team model is left as it is.
        /// </summary>
        public void SelectRandomEnemies(string characterNameFilter)
        {
            var playerWave = _battleLevelStaticModel.playerWave;
            BattleWaveStaticModel enemyCluster = new BattleWaveStaticModel();
            enemyCluster.enemies = GetRandomEnemyList(characterNameFilter, true);

            var waves = new List<BattleWaveStaticModel>();
           
            waves.Add(enemyCluster);

            _battleLevelStaticModel = new BattleLevelStaticModel();
            _battleLevelStaticModel.playerWave = playerWave;
            _battleLevelStaticModel.battleWaves = waves;
            _battleLevelStaticModel.sceneId = FIRST_SCENE_INDEX;

            // After these two lines the list holds exactly the new wave.
            _battleLevelStaticModel.battleWaves.Clear();
            _battleLevelStaticModel.battleWaves.Add(enemyCluster);

            Initialize();
            _battleLevelConfig.levelAreaId = "BATTLE_EDITOR_AREA";
        }

        public void FindRandomEnemyList()
        {
            // An empty filter skips filtering, so any pickable character can be drawn.
            SelectRandomEnemies(string.Empty);
        }

        public void FindTeamList()
        {
            SelectRandomCharacters(string.Empty);
        }

        /// <summary>
        /// Draws until four characters are accepted (without repeats, no more than the filter
        /// leaves), all at level 1. A rejected draw is rerolled and does not count toward the four.
        /// </summary>
        public List<BattleEnemyStaticModel> GetRandomEnemyList(string nameFilter = "", bool allowedRepeated = false)
        {
            List<BattleEnemyStaticModel> newTeam = new List<BattleEnemyStaticModel>();
            var fullCharacterList = _gameStaticModel.Characters.ToList<string>();

            List<string> usedCharacters = new List<string>();
            List<string> filteredNames;
            if (nameFilter != string.Empty)
            {
                filteredNames = ApplyFilterToCharacterList(fullCharacterList, nameFilter);
            }
            else
            {
                filteredNames = fullCharacterList;
            }
            
            // Names containing MAIN or TEST are never picked; they stay in the draw range and are
            // rerolled.
            Func<string, bool> pickable = name => !name.Contains("MAIN") && !name.Contains("TEST");
            int usableCount = filteredNames.Count(pickable);
            // With no pickable name the loop is skipped and an empty list is returned, so the
            // reroll loop never spins on an empty pool.
            bool teamReady = usableCount == 0;
            // Without repeats the size is capped by the pickable names: a filter leaving 3 gives a
            // team of 3; with repeats it is always 4.
            int teamSize = allowedRepeated ? 4 : Math.Min(4, usableCount);
            int teamIteration = 0;
            while (!teamReady)
            {
                // Random.Range with ints excludes the upper bound, so every index of the list can
                // be drawn.
                var possibleCharacter = filteredNames.ElementAt(Random.Range(0, filteredNames.Count));
                if (!allowedRepeated && usedCharacters.Contains(possibleCharacter))
                {
                    continue;
                }

                if (!pickable(possibleCharacter))
                    continue;

                usedCharacters.Add(possibleCharacter);
                BattleEnemyStaticModel enemyStaticModel = new BattleEnemyStaticModel();
                enemyStaticModel.templateId = possibleCharacter;
                enemyStaticModel.level = 1;

                newTeam.Add(enemyStaticModel);


                teamIteration++;

                if (teamIteration >= teamSize)
                {
                    teamReady = true;
                }
            }

            return newTeam;
        }

        /// <summary>
        /// Keeps names that contain the filter as a case-sensitive substring, in their original
        /// order.
        /// </summary>
        private List<string> ApplyFilterToCharacterList(List<string> allNames, string filter)
        {
            List<string> filteredList = new List<string>();
            foreach (var name in allNames)
            {
                if (name.Contains(filter))
                {
                    filteredList.Add(name);
                }
            }

            return filteredList;
        }

        public void OnTeamClassOptionChanged(int newOption)
        {
            // The option index maps into classOptions, and the class name becomes a substring
            // filter on character names.
            SelectRandomCharacters(this.classOptions[newOption]);
        }

        public void OnEnemyClassOptionChanged(int newOption)
        {
            SelectRandomEnemies(this.classOptions[newOption]);
        }
    }
}

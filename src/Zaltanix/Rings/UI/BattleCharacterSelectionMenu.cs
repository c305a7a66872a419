/*
 * Builds the team-selection screen shown before a battle. It fills a pool of widgets with the
 * local player's sorted characters, shows the opposing characters, and lets the player toggle
 * characters into a fixed set of team placeholders. On confirmation it writes the battle setup and
 * enters the battle scene. A Setup overload must run before Initialize, because Initialize copies
 * the chapter and zone that Setup stores into the shared BattleLevelConfig. Selection state lives
 * in two parallel lists, charactersIds and usedCharacters, which AddRemoveCharacterId keeps in
 * step; every toggle ends by re-evaluating the fight button. The chosen team is saved to
 * PlayerPrefs in FreeResources and restored at the end of Setup, keyed per chapter or per
 * campaign.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.json;
using zaltanix.kernel;
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Tasks;

namespace Zaltanix.Rings.UI
{
    public class BattleCharacterSelectionMenu : BaseMenuUI
    {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel player;

        [SerializeField] private GameObject charactersGrid1, charactersGrid2;
        [SerializeField] private GameObject characterWidget;
        [SerializeField] public GameObject selectionZone;

        [SerializeField] private Button fightButton;

        [Inject] private IAssetProvider assetProvider;
        [Inject] private IGameStaticModel gameStaticModel;

        /// <summary>
        /// The injected static model cast to its Rings type; Setup resolves it when still null,
        /// because Setup can run before Initialize assigns it.
        /// </summary>
        private RingsGameStaticModel _gameStaticModel;

        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;

        private IWarehouse<RingsCharacterModel> _characterWarehouse;
        private IJsonSystem _jsonSystem;
        private zaltanix.kernel.Kernel _kernel;

        private string chapterId;
        private string currentExternalZone;
        
        public List<GameObject> teamPlaceholders = new List<GameObject>();
        /// <summary>
        /// Ids of the selected player characters in selection order; its count drives the fight
        /// button and the saved build.
        /// </summary>
        private List<string> charactersIds = new List<string>();
        [SerializeField] private List<CharacterInfoWidget> enemyCharacters = new List<CharacterInfoWidget>();
        /// <summary>
        /// Pool of player character widgets, reused across Setup calls and grown only when the
        /// player has more characters than the pool holds.
        /// </summary>
        private List<CharacterInfoWidget> allPlayerCharacters = new List<CharacterInfoWidget>();
        /// <summary>
        /// One entry per selected character with its placeholder index and spawned view; its count
        /// against teamPlaceholders.Count decides whether another character fits.
        /// </summary>
        private List<CharacterViewInfo> usedCharacters = new List<CharacterViewInfo>();
        /// <summary>
        /// Opponent display data: cleared and refilled from the rival model by the first Setup
        /// overload, or replaced by the list passed to the second.
        /// </summary>
        private List<ArenaRivalCharacter> enemies = new List<ArenaRivalCharacter>();

        [Inject] private ArenaSystem arenaSystem;

        private BattleLevelConfig _battleLevelConfig;

        private BattleLevelStaticModel _battleLevelStaticModel;
        private BattleWaveStaticModel _playerCharactersStaticModel;
        /// <summary>
        /// Written into the battle level model, and used by DoEnter to look up the scene to load.
        /// </summary>
        private const int BATTLE_SCENE_ID = 3;

        private bool battleLevelConfigBound;
        /// <summary>
        /// True for battles built from zone-level waves, false for arena battles built from rival
        /// characters.
        /// </summary>
        private bool campaing = true;
        private string rivalId = string.Empty;
        private RingsGameDynamicModel rivalGameModel;
        /// <summary>
        /// Fight-button threshold: -1 by default, 0 after Initialize when no tutorial is running,
        /// or any value from SetMinCharactersSelected; a positive value demands an exact team size.
        /// </summary>
        private int minCharsToOpenButton = -1;

        /// <summary>
        /// Set only by SetEnemiesByArenaRival; OnEnterButtonClick refuses non-campaign battles
        /// until it is true.
        /// </summary>
        bool arenaReady;

        /// <summary>
        /// Converts the rival's characters into enemies and fills the widgets. It restores the
        /// saved team last, because restoring marks the player widgets as selected and needs them
        /// to exist.
        /// </summary>
        public void Setup(string _chapterId, string _zoneLevel, 
            string _rivalId, RingsGameDynamicModel rivalGameModel,  
            bool campaing = true)
        {
            chapterId = _chapterId;
            
            this.campaing = campaing;
            this.rivalId = _rivalId;
            this.rivalGameModel = rivalGameModel;
            // CreateEnemies only appends, so without this clear a second Setup would also show the
            // previous rival's characters.
            enemies.Clear();

            currentExternalZone = _zoneLevel;

            if (_gameStaticModel == null)
            {
                _gameStaticModel = (RingsGameStaticModel) ProjectContext.Instance.Container.Resolve<IGameStaticModel>();
            }

            AddDynamicCharacters();
            CreateEnemies();
            AddEnemies();

            GetCharactersBuild();
        }

        /// <summary>
        /// The enemy list is stored by reference, not copied, and CreateEnemies is skipped because
        /// the enemies arrive ready-made.
        /// </summary>
        public void Setup(string _chapterId, string _zoneLevel,
                  List<ArenaRivalCharacter> enemies,
                  bool campaing = true)
        {
            chapterId = _chapterId;

            this.campaing = campaing;
            this.enemies = enemies;

            currentExternalZone = _zoneLevel;

            if (_gameStaticModel == null)
            {
                _gameStaticModel = (RingsGameStaticModel) ProjectContext.Instance.Container.Resolve<IGameStaticModel>();
            }

            AddDynamicCharacters();
            AddEnemies();

            GetCharactersBuild();
        }

        /// <summary>
        /// Hides every pooled widget, then re-shows or creates one per sorted character. Example: a
        /// pool of 6 and 4 characters gives widgets 0–3 active and 4–5 hidden.
        /// </summary>
        private void AddDynamicCharacters()
        {
            for (var i = 0; i < allPlayerCharacters.Count; i++)
            {
                allPlayerCharacters[i].gameObject.SetActive(false);
            }
            
            var index = 0;
            var characters = ((RingsGameDynamicModel) _gameDynamicModel).GetSortedCharacters();
            for (var i = 0; i < characters.Count; i++)
            {
                var characterId = characters[i].Id;

                CharacterInfoWidget widget;
                if (index >= allPlayerCharacters.Count)
                {
                    var parent = charactersGrid2.transform;
                    // Only newly created widgets alternate grids by index: even indices go to
                    // charactersGrid1 and odd ones to charactersGrid2, so index 4 goes to grid 1
                    // and index 5 to grid 2.
                    if (index % 2 == 0)
                    {
                        parent = charactersGrid1.transform;
                    }

                    widget = Instantiate(characterWidget, parent)
                        .GetComponent<CharacterInfoWidget>();
                    widget.transform.localScale = Vector3.one;
                    widget.transform.localRotation = Quaternion.Euler(0, 0, 10);
                    allPlayerCharacters.Add(widget);
                }
                else
                {
                    widget = allPlayerCharacters[index];
                    widget.gameObject.SetActive(true);
                }

                // The display data's staticId holds the player character's own id; rarity comes
                // from its template's static model and level from the dynamic model.
                var playerCharacterDynamicModel = (RingsCharacterDynamicModel) player.GetCharacter(characterId);
                var displayData = new ArenaRivalCharacter(); 
                displayData.staticId = characterId;
                displayData.rarity = _gameStaticModel.GetCharacter(playerCharacterDynamicModel.templateId).rarity;
                displayData.level = playerCharacterDynamicModel.level;

                // The widget receives AddRemoveCharacterId as its callback, the method that
                // toggles whichever character id it is given.
                widget.Init(assetProvider, gameStaticModel, displayData, AddRemoveCharacterId);
                index++;
            }
        }

        /// <summary>
        /// Appends one enemy per character id in the rival model, looked up in the rival's
        /// warehouse and carrying both its template id and instance id.
        /// </summary>
        private void CreateEnemies()
        {
            foreach (var characterId in rivalGameModel.Characters)
            {
                var character = rivalGameModel.characterWarehouse.Find(characterId);

                var enemy = new ArenaRivalCharacter();
                enemy.staticId = character.TemplateId;
                enemy.dynamicId = character.Id;
                enemy.level = character.GetLevel();
                enemy.rarity = character.rarity;

                enemies.Add(enemy);
            }
        }

        /// <summary>
        /// Fills enemy widgets in order up to the shorter of the two lists, then hides the rest.
        /// lastIndexUsed stays -1 with no enemies, so every widget is hidden. Example: 5 widgets
        /// and 3 enemies gives 0–2 shown and 3–4 hidden.
        /// </summary>
        private void AddEnemies()
        {
            var lastIndexUsed = -1;
            for (var i = 0; i < enemyCharacters.Count && i < enemies.Count; i++)
            {
                lastIndexUsed = i;
                var widget = enemyCharacters[i];

                widget.gameObject.SetActive(true);
                widget.Init(assetProvider, gameStaticModel, enemies[i]);
            }

            for (var i = lastIndexUsed + 1; i < enemyCharacters.Count; i++)
            {
                enemyCharacters[i].gameObject.SetActive(false);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Outside the tutorial a threshold of 0 lets any team of one or more characters enable
            // the fight button; during the tutorial the earlier value is kept.
            if (!TaskInitTutorial.TutorialRunnig) minCharsToOpenButton = 0;

            // Resets the double-entry guard so a reopened menu can start a battle again.
            enterButtonFlag = false;

            _gameStaticModel = (RingsGameStaticModel) ProjectContext.Instance.Container.Resolve<IGameStaticModel>();

            _characterWarehouse = ProjectContext.Instance.Container
                .Resolve<IWarehouse<RingsCharacterModel>>();

            _jsonSystem = ProjectContext.Instance.Container.Resolve<IJsonSystem>();
            _kernel = ProjectContext.Instance.Container.Resolve<zaltanix.kernel.Kernel>();

            // Points the shared config at this chapter and zone with group and level 0, the same
            // indices as the single group and level that SetLevelArea registers.
            _battleLevelConfig = ProjectContext.Instance.Container.Resolve<BattleLevelConfig>();
            _battleLevelConfig.chapterId = chapterId;
            _battleLevelConfig.levelAreaId = currentExternalZone;
            _battleLevelConfig.levelGroup = 0;
            _battleLevelConfig.level = 0;

            // The level model is created once per menu instance, with the battle scene id and one
            // empty wave; later openings only replace its waves and rivals.
            if (_battleLevelStaticModel == null)
            {
                _battleLevelStaticModel = new BattleLevelStaticModel();
                _battleLevelStaticModel.sceneId = BATTLE_SCENE_ID;
                _battleLevelStaticModel.battleWaves.Add(new BattleWaveStaticModel());
            }

            if (campaing)
            {
                SetLevelAreaByZoneLevel(currentExternalZone);
            }
            else
            {
                SetEnemiesByArenaRival();
            }

            selectionZone.gameObject.SetActive(true);
            SetFightButtonColor();
        }

        /// <summary>
        /// Builds up to five waves from the zone level's paired character and level arrays and
        /// skips any wave that GetWave rejects, so later waves move up. Example: an empty wave 3
        /// leaves waves 1, 2, 4 and 5 at indices 0–3.
        /// </summary>
        private void SetLevelAreaByZoneLevel(string _levelZone)
        {
            var zoneLevelModel = _gameStaticModel.GetZoneLevelModel(_levelZone);
            var waves = new List<BattleWaveStaticModel>();

            var wave1 = GetWave(zoneLevelModel.wave1_characters, zoneLevelModel.wave1_levels);
            if (wave1 != null)
            {
                waves.Add(wave1);
            }

            var wave2 = GetWave(zoneLevelModel.wave2_characters, zoneLevelModel.wave2_levels);
            if (wave2 != null)
            {
                waves.Add(wave2);
            }

            var wave3 = GetWave(zoneLevelModel.wave3_characters, zoneLevelModel.wave3_levels);
            if (wave3 != null)
            {
                waves.Add(wave3);
            }

            var wave4 = GetWave(zoneLevelModel.wave4_characters, zoneLevelModel.wave4_levels);
            if (wave4 != null)
            {
                waves.Add(wave4);
            }

            var wave5 = GetWave(zoneLevelModel.wave5_characters, zoneLevelModel.wave5_levels);
            if (wave5 != null)
            {
                waves.Add(wave5);
            }

            _battleLevelStaticModel.battleWaves = waves;
        }
        
        
        
        /// <summary>
        /// Records the rival id and the rival's warehouse characters, then builds one wave from the
        /// enemies list. Levels are turned into strings for GetWave to parse back, so level 12
        /// becomes "12" and then 12 again.
        /// </summary>
        private void SetEnemiesByArenaRival()
        {
            // Marks the arena setup as done, which OnEnterButtonClick requires before a
            // non-campaign battle can start.
            arenaReady = true;
            // Cleared first because the level model is reused across openings and the loop below
            // only appends.
            _battleLevelStaticModel.arenaRivals.Clear();

            var waves = new List<BattleWaveStaticModel>();

            

            var _chars = new string[enemies.Count];
            var _levels = new string[enemies.Count];

            _battleLevelStaticModel.rivalId = rivalId;

            foreach (var characterId in rivalGameModel.Characters)
            {
                var character = rivalGameModel.characterWarehouse.Find(characterId);

                _battleLevelStaticModel.arenaRivals.Add(character);
            }

            for (var i = 0; i < enemies.Count; i++)
            {
                _chars[i] = enemies[i].staticId;
                _levels[i] = enemies[i].level.ToString();
            }

            var wave1 = GetWave(_chars, _levels);

            waves.Add(wave1);
            _battleLevelStaticModel.battleWaves = waves;
        }

        /// <summary>
        /// Pairs characters with levels up to the shorter array. It returns null for a null or
        /// empty list, or when any entry is "none", which discards the whole wave even after
        /// earlier enemies were added. Example: chars {a, b} and levels {3} give one enemy a at
        /// level 3. int.Parse throws on a non-numeric level.
        /// </summary>
        private BattleWaveStaticModel GetWave(string[] _chars, string[] _levels)
        {
            if (_chars == null || _chars.Length == 0)
            {
                return null;
            }

            var wave = new BattleWaveStaticModel();

            for (var i = 0; i < _chars.Length && i < _levels.Length; ++i)
            {
                if (_chars[i].Equals("none"))
                {
                    return null;
                }

                var enemy = new BattleEnemyStaticModel();
                // The character string serves as both the id and the templateId of the enemy.
                enemy.templateId = enemy.id = _chars[i];
                enemy.level = int.Parse(_levels[i]);

                wave.enemies.Add(enemy);
            }

            return wave;
        }

        bool enterButtonFlag;
        /// <summary>
        /// Starts the battle once. It needs at least one selected character and no entry already
        /// under way, and a non-campaign battle also needs SetEnemiesByArenaRival to have run.
        /// </summary>
        public void OnEnterButtonClick()
        {
            if (charactersIds.Count <= 0 || enterButtonFlag) return;
            if (!campaing && !arenaReady) return;

            // Set before entering so that repeated clicks during the scene change are ignored;
            // Initialize and FreeResources reset it.
            enterButtonFlag = true;
            SetLevelArea();
            DoEnter();
        }

        /// <summary>
        /// Wraps the level model in an area holding one group with one level, registered on the
        /// static model under the config's levelAreaId, so the group and level indices 0 written by
        /// Initialize address it.
        /// </summary>
        private void SetLevelArea()
        {
            var levelGroupStaticModel = new LevelGroupStaticModel();
            levelGroupStaticModel.levels = new BattleLevelStaticModel[] {_battleLevelStaticModel};

            var levelAreaStaticModel = new LevelAreaStaticModel();
            levelAreaStaticModel.id = _battleLevelConfig.levelAreaId;
            levelAreaStaticModel.groups = new LevelGroupStaticModel[1];
            levelAreaStaticModel.groups[0] = levelGroupStaticModel;

            _gameStaticModel.AddLevelAreaStaticModel(levelAreaStaticModel.id, levelAreaStaticModel);
        }

        /// <summary>
        /// Team ids are written into the config before the scene is entered; the menu hides only
        /// after EnterScene has been called.
        /// </summary>
        private void DoEnter()
        {
            SetPlayerCharacters();

            SceneModel sceneModel = _kernel.settings.GetSceneById(_battleLevelStaticModel.sceneId);

            _kernel.EnterScene(sceneModel);

            Hide();
        }

        private void SetPlayerCharacters()
        {
            var playerCharactersStaticModel = new BattleWaveStaticModel();
            // A fresh list copy, so the later Clear of charactersIds in FreeResources leaves the
            // config's team intact.
            _battleLevelConfig.playerCharacterIds = new List<string>();
            for (var i = 0; i < charactersIds.Count; i++)
            {
                _battleLevelConfig.playerCharacterIds.Add(charactersIds[i]);
            }

            _battleLevelStaticModel.playerWave = playerCharactersStaticModel;
        }

        /// <summary>
        /// Toggles off whichever character occupies the placeholder at index; does nothing if that
        /// placeholder is empty.
        /// </summary>
        public void RemoveCharacterByIndex(int index)
        {
            for (var i = 0; i < usedCharacters.Count; i++)
            {
                if (usedCharacters[i].placeholderIndex == index)
                {
                    AddRemoveCharacterId(usedCharacters[i].id);
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles a character. A selected id is removed: its view is destroyed, its placeholder
        /// freed and its card unmarked. An unselected id is added only while a placeholder is free,
        /// spawning its battle view there; when every placeholder is taken, only the fight button
        /// is refreshed.
        /// </summary>
        private void AddRemoveCharacterId(string characterId)
        {
            if (charactersIds.Contains(characterId))
            {
                // CharacterViewInfo is a struct, so List.Remove matches the copy found here by
                // field values and removes the stored entry.
                CharacterViewInfo viewInfo = new CharacterViewInfo();
                for (var i = 0; i < usedCharacters.Count; i++)
                {
                    if (usedCharacters[i].id == characterId)
                    {
                        viewInfo = usedCharacters[i];
                        break;
                    }
                }

                usedCharacters.Remove(viewInfo);
                Destroy(viewInfo.view.gameObject);
                charactersIds.Remove(characterId);
                // Releases the removed entry's placeholder so that GetFirstFreePlaceholder can
                // hand it out again.
                teamPlaceholders[viewInfo.placeholderIndex]
                    .GetComponent<CharacterSelectionPlaceholder>().FreeResources();

                for (var i = 0; i < allPlayerCharacters.Count; i++)
                {
                    var info = allPlayerCharacters[i];
                    if (info.GetTemplateId() == characterId)
                    {
                        info.SetSelected(false);
                    }
                }
            }
            else if (teamPlaceholders.Count > usedCharacters.Count)
            {
                // characterId is the player's character id; its template names the static model.
                var characterDynamicModel = (RingsCharacterDynamicModel) player.GetCharacter(characterId);
                // The view prefab is loaded by the name stored in the character's static model,
                // then instantiated under the lowest free placeholder.
                var characterStaticModel = (RingsCharacterStaticModel) _gameStaticModel.GetCharacter(characterDynamicModel.templateId);
                RingsBattleCharacterView characterView =
                    assetProvider.ProvideResourceByName<RingsBattleCharacterView>(characterStaticModel.view);


                var firstFreePlaceholder = GetFirstFreePlaceholder();

                characterView = Instantiate(characterView, teamPlaceholders[firstFreePlaceholder].transform);

                // Resets the local transform so the view sits exactly on the placeholder, at unit
                // scale and without rotation.
                characterView.transform.localPosition = Vector3.zero;
                characterView.transform.localScale = Vector3.one;
                characterView.transform.localRotation = Quaternion.identity;

                // Both charactersIds and usedCharacters are appended here, which keeps them the
                // same length.
                charactersIds.Add(characterId);
                var viewInfo = new CharacterViewInfo();
                viewInfo.id = characterId;
                viewInfo.placeholderIndex = firstFreePlaceholder;
                viewInfo.view = characterView;
                usedCharacters.Add(viewInfo);

                teamPlaceholders[firstFreePlaceholder].GetComponent<CharacterSelectionPlaceholder>()
                    .Setup(characterId, AddRemoveCharacterId);

                for (var i = 0; i < allPlayerCharacters.Count; i++)
                {
                    var info = allPlayerCharacters[i];
                    if (info.GetTemplateId() == characterId)
                    {
                        info.SetSelected(true);
                    }
                }
            }

            SetFightButtonColor();
        }

        /// <summary>
        /// Imposes an exact team size: any positive value disables the fight button for every other
        /// count.
        /// </summary>
        public void SetMinCharactersSelected(int minChars)
        {
            minCharsToOpenButton = minChars;
        }

        /// <summary>
        /// With a positive threshold the button is enabled only at exactly that count, so a
        /// threshold of 3 accepts 3 but not 2 or 4. With -1 or 0 it is enabled from one character
        /// upward, because the comparison is count &gt; 0.
        /// </summary>
        private void SetFightButtonColor()
        {
            if (minCharsToOpenButton > 0)
            {
                if (charactersIds.Count == minCharsToOpenButton)
                {
                    fightButton.interactable = true;
                }
                else
                {
                    fightButton.interactable = false;
                }
            }
            else if (charactersIds.Count > Mathf.Max(0, minCharsToOpenButton))
            {
                fightButton.interactable = true;
            }
            else
            {
                fightButton.interactable = false;
            }
        }

        /// <summary>
        /// Lists the indices 0..n-1, removes the ones in use and returns the lowest remaining.
        /// Example: 3 placeholders with 0 and 2 used gives 1. Callers first check that fewer
        /// characters are used than placeholders exist, because an empty list would throw.
        /// </summary>
        private int GetFirstFreePlaceholder()
        {
            var freePlaceholders = new List<int>();
            for (var i = 0; i < teamPlaceholders.Count; i++)
            {
                freePlaceholders.Add(i);
            }

            for (var i = 0; i < usedCharacters.Count; i++)
            {
                freePlaceholders.Remove(usedCharacters[i].placeholderIndex);
            }

            return freePlaceholders[0];
        }

        public override void FreeResources()
        {
            base.FreeResources();

            // Saving must come before Clear, which empties charactersIds and would leave nothing
            // to store.
            SaveCharactersBuild();

            Clear();
            selectionZone.gameObject.SetActive(false);
            enterButtonFlag = false;

            foreach (CharacterInfoWidget widget in allPlayerCharacters)
            {
                widget.Dispose();
            }

            // Disposes only the enemy widgets that AddEnemies initialized, the first min(enemies,
            // widgets) of them.
            for (var i = 0; i < enemies.Count && i < enemyCharacters.Count; i++)
            {
                enemyCharacters[i].Dispose();
            }

            for (var i = 0; i < teamPlaceholders.Count; i++)
            {
                teamPlaceholders[i].GetComponent<CharacterSelectionPlaceholder>().FreeResources();
            }
        }

        /// <summary>
        /// Destroys the spawned views and empties both selection lists; placeholders are not freed
        /// here, which FreeResources does afterwards.
        /// </summary>
        public void Clear()
        {
            CharacterViewInfo viewInfo = new CharacterViewInfo();
            for (var i = 0; i < usedCharacters.Count; i++)
            {
                viewInfo = usedCharacters[i];
                Destroy(viewInfo.view.gameObject);
            }

            usedCharacters.Clear();
            charactersIds.Clear();
        }

        protected override void BlockingMenu()
        {
        }

        protected override void UnBlockingMenu()
        {
        }

        /// <summary>
        /// In campaign mode the previous menu is treated as a ChapterMenuUI and set up again with
        /// this chapter, with the flag passed as true for temple chapters, before the base
        /// navigation runs.
        /// </summary>
        public override void GoBackMenu()
        {
            if (campaing)
            {
                var chapterMenu = (ChapterMenuUI) lastMenu;
                chapterMenu.Setup(chapterId, null, chapterId.Contains("TEMPLE"));
            }

            base.GoBackMenu();
        }

        /// <summary>
        /// Per-selection record that links a character id to its placeholder index and spawned
        /// view.
        /// </summary>
        struct CharacterViewInfo
        {
            public string id;
            public int placeholderIndex;
            public RingsBattleCharacterView view;
        }
        
        /// <summary>
        /// Key: campaign chapters without TEMPLE in the id share CAMPAING_CHARACTERS_BUILD, and the
        /// others use their chapter id, so TEMPLE_2 gives TEMPLE_2_CHARACTERS_BUILD. An empty team
        /// is not saved, so the previous build stays stored.
        /// </summary>
        private void SaveCharactersBuild()
        {
            if (charactersIds.Count <= 0) return;

            var id = chapterId;

            if (campaing && !id.Contains("TEMPLE")) id = "CAMPAING";

            var team = new string[charactersIds.Count];
            for (var i = 0; i < charactersIds.Count; i++)
            {
                team[i] = charactersIds[i];
            }

            id += "_CHARACTERS_BUILD";

            PlayerPrefsX.SetStringArray(id, team);
        }

        /// <summary>
        /// Reads the team under the same key as SaveCharactersBuild and replays each id through
        /// AddRemoveCharacterId. Ids beyond the free placeholders are ignored, and an id already
        /// selected would be toggled off.
        /// </summary>
        private void GetCharactersBuild()
        {
            var id = chapterId;

            if (campaing && !id.Contains("TEMPLE")) id = "CAMPAING";

            id += "_CHARACTERS_BUILD";

            var team = PlayerPrefsX.GetStringArray(id);
            for (var i = 0; i < team.Length; i++)
            {
                AddRemoveCharacterId(team[i]);
            }
        }
    }
}

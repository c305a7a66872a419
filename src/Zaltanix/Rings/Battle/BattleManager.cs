/*
 * Runs a turn-based battle in which one local team fights a series of enemy waves. ConfigureBattle
 * resets the per-battle state and finds the terrain, and InitializeBattle then starts wave 0.
 * InitWave registers characters with the turn manager, switches cameras, places the characters and
 * schedules the first NewTurn. Each NewTurn takes the next acting character from the turn manager,
 * animates the progress bar and then calls ExecuteTurn. CharacterFinishedTurn either starts
 * another turn or ends the wave. Characters move between activeCharacters and deadCharacters
 * through CharacterHasDied and ReviveCharacter, and those two dictionaries back every targeting
 * query.
 */
using zaltanix.coreserver.calls.gachas;
using zaltanix.kernel;
using Zaltanix.Messaging;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Rings.Calls.Battle;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.RPG.TurnManager;
using Zaltanix.Rings.UI;
using Zaltanix.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.Battle
{

	public class BattleManager : MonoBehaviour
	{
		/// <summary>
		/// BattleCallsSystem and ArenaSystem receive the final result in FinishBattle;
		/// ringsGameConfig supplies the game speed and the skill-camera settings.
		/// </summary>
		[Inject] BattleCallsSystem battleCallSystem;
		[Inject] RingsGameConfig ringsGameConfig;
		[Inject] ModelFactory modeFactory;
		[Inject] ArenaSystem arenaSystem;

		/// <summary>
		/// Resolved only in InitializeBattle, so FinishWave and CharacterHasDied need that call to
		/// have run first; OnDestroy guards with ?. for the same reason.
		/// </summary>
		private IMessageBus messageBus;

		private BattleConfig config;

		private int currentEnemyIndex;

		/// <summary>
		/// Created only on wave 0 and reused by later waves, so survivors keep their turn progress
		/// across waves.
		/// </summary>
		public TurnManager tm;

        /// <summary>
        /// Set by NewTurn from the acting character's owner; OWN triggers the skill camera in
        /// ExecuteTurn and the position restore in CharacterFinishedTurn.
        /// </summary>
        private TeamTurn teamTurn;
		public TeamTurn TeamTurn { get { return teamTurn; } }

		private const int SCENE_GAME_ID = 1;

		/// <summary>
		/// Keyed by character ID. A character sits in exactly one of activeCharacters and
		/// deadCharacters: CharacterHasDied moves it to the dead list and ReviveCharacter moves it
		/// back.
		/// </summary>
		private Dictionary<string, RingsBattleCharacterController> activeCharacters = new Dictionary<string, RingsBattleCharacterController>();
		private Dictionary<string, RingsBattleCharacterController> deadCharacters = new Dictionary<string, RingsBattleCharacterController>();
		/// <summary>
		/// Non-local characters killed so far, with static ID and level, passed to the
		/// end-of-battle call; a revive removes the entry again.
		/// </summary>
		private Dictionary<string, DynamicCharacterPreBattleInfo> enemiesKilled = new Dictionary<string, DynamicCharacterPreBattleInfo>();

		private int currentWaveIndex;
		/// <summary>
		/// Cached by InitWave; its terrainSection selects the terrain section used for cameras,
		/// positions and shake.
		/// </summary>
		private BattleWave currentBattleWave;

		/// <summary>
		/// Enemy chosen by clicking during automatic battle; cleared when it dies or when automatic
		/// mode is switched off.
		/// </summary>
		private RingsBattleCharacterController focusInAuto;

		/// <summary>
		/// How many upcoming turns NewTurn asks the turn manager to predict.
		/// </summary>
		private int TURNS_TO_PREDICT = 6;
		/// <summary>
		/// ID of the acting character; while it is empty or names a removed character,
		/// GetCurrentTurnCharacter returns null.
		/// </summary>
		private string currentTurn = string.Empty;

		/// <summary>
		/// Overwritten by LoadBattleAssets with the scene object named in the config.
		/// </summary>
		[SerializeField] BattleTerrain battleTerrain;

		/// <summary>
		/// Built lazily by GoBackScene only to supply the scene ID to load.
		/// </summary>
		BattleLevelStaticModel _battleLevelStaticModel;

		/// <summary>
		/// Running suffix that gives every placed view a distinct name; ConfigureBattle does not
		/// reset it.
		/// </summary>
		int countChar;

		/// <summary>
		/// True while local characters stand in their normal slots with the section camera active;
		/// guards both camera-switch methods against running twice.
		/// </summary>
		bool inOriginalPositions;

		#region Events
		/// <summary>
		/// Called every LateUpdate and after each position change; cleared on configure, on wave 0
		/// camera setup and at battle end.
		/// </summary>
		public Action onCameraChange;
		#endregion

		/// <summary>
		/// Raises the named character to maximum priority in the turn manager; the cast relies on
		/// this handler being subscribed only for MessageEventExtraTurn.
		/// </summary>
		void MessageEventExtraTurn(IMessageBusEvent msg) {
			MessageEventExtraTurn e = (MessageEventExtraTurn) msg;
			tm.SetMaxPriorityToCharacter(e.characterId);
		}

        /// <summary>
        /// Must run before InitializeBattle. The dictionaries are replaced rather than cleared, but
        /// tm, countChar and inOriginalPositions keep their values.
        /// </summary>
        public void ConfigureBattle(BattleConfig config)
        {

            //Soft reset for the battle manager
            this.activeCharacters = new Dictionary<string, RingsBattleCharacterController>();
            this.deadCharacters = new Dictionary<string, RingsBattleCharacterController>();
            this.focusInAuto = null;
            this.enemiesKilled = new Dictionary<string, DynamicCharacterPreBattleInfo>();
            this.currentBattleWave = null;
            this.onCameraChange = null;
            this.currentWaveIndex = 0;

            this.config = config;
            this.LoadBattleAssets();
        }

		public void LoadBattleAssets()
		{
			// GameObject.Find returns null when no active object has that name, and GetComponent
			// would then throw.
			battleTerrain = GameObject.Find(this.config.battleTerrain).GetComponent<BattleTerrain>();
		}

		/// <summary>
		/// InitWave runs first so activeCharacters already holds wave 0 when InitializeForBattle is
		/// called. The first NewTurn is delayed by Invoke, so the subscription and the time scale
		/// are in place before it runs.
		/// </summary>
		public void InitializeBattle () {
			currentWaveIndex = 0;
			InitWave(currentWaveIndex);

			DiContainer diContainer = FindObjectOfType<SceneContext>().Container;
			messageBus = diContainer.Resolve<IMessageBus>();
			messageBus.Subscribe<MessageEventExtraTurn>(MessageEventExtraTurn);

			foreach(KeyValuePair<string, RingsBattleCharacterController> c in activeCharacters) {
				c.Value.InitializeForBattle();
			}

			Time.timeScale = ringsGameConfig.GameSpeed;
		}

		public void InitWave(int wave)
		{
			// Reads currentWaveIndex while the next lines read the wave argument; both callers
			// pass currentWaveIndex, so they agree.
			currentBattleWave = this.config.battleWaves[currentWaveIndex];

			List<string> players = new List<string>();
			players.Add(this.config.battleWaves[wave].enemyPlayer.id);
			// The local team is registered and the UI initialized only on the first wave; later
			// waves add just the new enemies.
			if (currentWaveIndex == 0)
			{
				players.Add(config.localPlayer.id);
				UIBattleController._instance.Initialize();
			}
			
			this.InitTurnManager(players);
			this.InitCamera();
			this.SetCharactersInitialPositions();

			foreach (string s in activeCharacters.Keys)
			{
				UIBattleController._instance.UpdateProgressBarById(s);
			}

			// Invoke looks the method up by name, so renaming NewTurn silently breaks the first
			// turn. The delay scales inversely with speed: with battleSpeed 2 it is 0.25 s of
			// scaled time.
			this.Invoke("NewTurn", (0.5f / this.config.battleSpeed));
		}

		void InitCamera()
		{
			if (currentWaveIndex == 0)
			{
				onCameraChange = null;
			}
			else
			{
				// From wave 1 on, the previous wave's section camera is switched off before the
				// new section's camera is switched on.
				battleTerrain.sections[config.battleWaves[currentWaveIndex - 1].terrainSection].sectionCamera.gameObject.SetActive(false);
			}

			SectionBattleTerrain section = battleTerrain.sections[currentBattleWave.terrainSection];
			section.sectionCamera.gameObject.SetActive(true);
		}

		private void FinishWave(ConfigGameplay.BATTLE_RESULT result)
		{
			// The index is incremented before the check, so it counts finished waves. With 3
			// waves, winning wave 0 gives 1 < 3 and the next wave starts; winning wave 2 gives 3
			// and the battle ends. A draw or defeat always ends the battle.
			currentWaveIndex++;

			if (result == ConfigGameplay.BATTLE_RESULT.VICTORY && currentWaveIndex < this.config.battleWaves.Count)
			{
				var didFinishWave = new MessageWaveFinished(currentWaveIndex, config.battleWaves.Count);
				messageBus.Notify<MessageWaveFinished>(didFinishWave);

				foreach (RingsBattleCharacterController c in activeCharacters.Values)
				{
					c.PrepareToNewWave();
				}

				// The banner's completion callback starts the next wave with the already
				// incremented index.
				UIBattleController._instance.ShowNextWaveBanner(OnNewWaveBannerFinished);
			}
			else
			{
				this.FinishBattle(result);
			}
		}

		void OnNewWaveBannerFinished()
		{
			InitWave(currentWaveIndex);
		}

		public void FinishBattle (ConfigGameplay.BATTLE_RESULT result) {
			this.onCameraChange = null;

			// Undoes the battle speed set in InitializeBattle.
			Time.timeScale = 1;

			foreach(RingsBattleCharacterController c in activeCharacters.Values) {
				c.Destroy();
			}
			// Destroys the enemies of waves not yet fought. After FinishWave has incremented the
			// index, a defeat in wave 0 of 3 starts here at 1 and removes waves 1 and 2.
			for (int i = currentWaveIndex; i < config.battleWaves.Count; i++)
			{
				List<RingsBattleCharacterController> enemies = GetCharactersByPlayerId(config.battleWaves[i].enemyPlayer.id);
				for (int j = 0; j < enemies.Count; j++)
				{
					enemies[j].Destroy();
					Destroy(enemies[j].view.gameObject);
				}
			}

			UIBattleController._instance.Clear();

			// Arena battles report to the rival ID and campaign battles to the level name; both
			// get the killed enemies and the finish-menu callback.
			if (config.battleType == BattleType.ARENA)
			{
				arenaSystem.EndBattle(config, enemiesKilled, config.rivaId, result, UIBattleController._instance.ShowFinishBattleMenu);
			}
			else
			{
				battleCallSystem.EndBattle(config, enemiesKilled, config.levelName, result, UIBattleController._instance.ShowFinishBattleMenu);
			}
		}

		public void GoBackScene()
		{
			if (_battleLevelStaticModel == null)
			{
				_battleLevelStaticModel = new BattleLevelStaticModel();
				_battleLevelStaticModel.sceneId = SCENE_GAME_ID;
				_battleLevelStaticModel.battleWaves.Add(new BattleWaveStaticModel());
			}

			// During the tutorial no zone menu is forced; otherwise the chapter name, upper-cased,
			// selects it.
			if (TaskInitTutorial.TutorialRunnig)
			{
				GameMenuUI.forceMenu_zoneKey = string.Empty;
			}
			else
			{
				GameMenuUI.forceMenu_zoneKey = config.chapterName.ToUpper();
			}

			// Uses the project-level container because the kernel is resolved there, not in the
			// scene context.
			DiContainer diContainer = ProjectContext.Instance.Container;
			zaltanix.kernel.Kernel kernel = diContainer.Resolve<zaltanix.kernel.Kernel>();
			SceneModel scene = kernel.settings.GetSceneById(_battleLevelStaticModel.sceneId);
			kernel.EnterScene(scene);
		}

		/// <summary>
		/// Local characters are placed only on wave 0 and stay where they are for later waves,
		/// while each wave's enemies fill the enemy slots in order. Each side's index grows by one
		/// per character, so a section needs at least as many slots as characters or the indexing
		/// throws.
		/// </summary>
		private void SetCharactersInitialPositions()
		{
			int indexLocal = 0;
			int indexEnemy = 0;
			SectionBattleTerrain currentSection = battleTerrain.sections[currentBattleWave.terrainSection];

			foreach (RingsBattleCharacterController c in activeCharacters.Values)
			{
				// Owner is compared by reference with config.localPlayer here, whereas other
				// methods use Owner.local.
				if (c.Owner == config.localPlayer)
				{
					if (currentWaveIndex == 0)
					{
						c.view.Initialize(currentSection.localCharactersPositions[indexLocal].transform, Vector3.zero, OnClickView);
						c.view.name = c.view.name + "_local" + countChar;
						indexLocal++;
						countChar++;
						c.Enable();
					}
				}
				else
				{
					c.view.Initialize(currentSection.enemyCharactersPositions[indexEnemy].transform, Vector3.zero, OnClickView);
					c.view.name = c.view.name + "_enemy" + countChar;
					
					// In a campaign, the first enemy placed in the last wave is enlarged: with 3
					// waves this happens when currentWaveIndex is 2.
					if(config.battleType == BattleType.CAMPAING && currentWaveIndex == config.battleWaves.Count - 1 && indexEnemy == 0)
					{
						c.view.transform.localScale = c.view.transform.localScale * 1.5f;
					}
					indexEnemy++;
					countChar++;
					c.Enable();
				}
			}

            if (this.onCameraChange != null)
            {
                onCameraChange();
            }
		}

		void LateUpdate()
		{
			if (onCameraChange != null)
			{
				onCameraChange();
			}
        }


		/// <summary>
		/// Passed to every view as its click callback; clicks on characters no longer active are
		/// ignored.
		/// </summary>
		void OnClickView(RingsBattleCharacterModel _owner)
		{
            if (this.activeCharacters.ContainsKey(_owner.Id))
            {
            	RingsBattleCharacterController controlle = activeCharacters[_owner.Id];

            	if (controlle != null)
            	{
            		controlle.OnClickView();
            		Focus(controlle);
            	}
            }
		}

        /// <summary>
        /// Acts only in automatic battle and only on enemies. Clicking the focused enemy again
        /// clears the focus, and clicking another enemy moves it.
        /// </summary>
        void Focus(RingsBattleCharacterController controller)
        {
            if (!this.GetBattleConfig().automaticBattle)
            {
                return;
            }

            if (controller != null)
            {
            	if (!controller.Owner.local)
            	{
		            if (focusInAuto != null)
		            {
		            	if (focusInAuto.ID.Equals(controller.ID))
		                {
		                    focusInAuto.view.SetAsFocus(false);
		                    focusInAuto = null;
		                }
		                else
		                {
		                    focusInAuto.view.SetAsFocus(false);
		                    focusInAuto = controller;
		                    focusInAuto.view.SetAsFocus(true);
		                }
		            }
		            else
		            {
		                focusInAuto = controller;
		                focusInAuto.view.SetAsFocus(true);
		            }

		    	}
            }
        }

        public void SetCharactersLocalSkillPositions()
        {
        	if (!inOriginalPositions)
        		return;

        	if (!ringsGameConfig.ChangeCameraForSKills)
        		return;

    		// Random.Range with ints returns 0 to 99, and the switch proceeds when the roll is at
    		// most ChangePercentage. With 30, rolls 0 to 30 pass, a 31 in 100 chance.
    		if (UnityEngine.Random.Range(0, 100) > ringsGameConfig.ChangePercentage)
    	  		return;

        	inOriginalPositions = false;
        	battleTerrain.sections[currentBattleWave.terrainSection].sectionCamera.gameObject.SetActive(false);
        	battleTerrain.sections[currentBattleWave.terrainSection].localSkillCamera.gameObject.SetActive(true);

        	foreach (RingsBattleCharacterController c in activeCharacters.Values)
			{
				if (c.Owner == config.localPlayer)
				{
					// The other local characters are hidden and the acting one moves to the skill
					// spot; this needs an acting character, or the call on the next statement
					// throws.
					if (c != GetCurrentTurnCharacter())
					{
						c.view.SendToUnderworld();						
					}
				}
			}

			GetCurrentTurnCharacter().view.SendToPosition(battleTerrain.sections[currentBattleWave.terrainSection].localSkillPosition);

			if (this.onCameraChange != null)
			{
				onCameraChange();
			}
		}

		/// <summary>
		/// Reverses the skill view: restores the section camera and returns every local view, the
		/// acting one included, to its saved position.
		/// </summary>
		public void SetCharactersOriginalPositions()
		{
			if (inOriginalPositions)
				return;

			inOriginalPositions = true;
        	battleTerrain.sections[currentBattleWave.terrainSection].sectionCamera.gameObject.SetActive(true);
        	battleTerrain.sections[currentBattleWave.terrainSection].localSkillCamera.gameObject.SetActive(false);

			foreach (RingsBattleCharacterController c in activeCharacters.Values)
			{
				if (c.Owner == config.localPlayer)
				{
					c.view.RestorePosition();
				}
			}

			if (this.onCameraChange != null)
			{
				onCameraChange();
			}
		}

		public void CharacterFinishedTurn()
		{
            // A mode change requested during the turn takes effect here, between turns.
            ChangeAutomaticMode();

			if (this.TeamTurn == TeamTurn.OWN)
			{
				SetCharactersOriginalPositions();
			}

			// win becomes false if any local character is active, and lost becomes false if any
			// enemy is active. lost stays true when no enemy remains, which is mapped to VICTORY;
			// win stays true when no local character remains, mapped to DEFEAT; both stay true
			// only when nobody is active, which is a DRAW.
			bool lost = true;
			bool win = true;
			
			foreach (RingsBattleCharacterController c in activeCharacters.Values)
			{
				if (c.Owner.local)
				{
					win = false;
				}
				else
				{
					lost = false;
				}
			}

			if (!lost && !win)
			{
				NewTurn();
			}
			else if (lost && win)
			{
				this.FinishWave(ConfigGameplay.BATTLE_RESULT.DRAW);
			}
			else if (lost)
			{
				this.FinishWave(ConfigGameplay.BATTLE_RESULT.VICTORY);
			}
			else
			{
				this.FinishWave(ConfigGameplay.BATTLE_RESULT.DEFEAT);
			}
		}


		public void NewTurn () {
			List<string> charactersPredicted = tm.GetNextTurnsPrediction(TURNS_TO_PREDICT);
			// The first entry is the acting character; every returned entry also updates its
			// controller's progress, so the list must not be empty.
			List<TurnCharacter> TurnExecute = tm.NextTurn(); 


			Debug.Log("#PROGRESS# ---- NEW TURN");
			for (int i = 0; i < TurnExecute.Count; i++) {
				activeCharacters[TurnExecute[i].id].SetProgress(TurnExecute[i].progress);
			}

			currentTurn = TurnExecute[0].id;

            if (this.GetCurrentTurnCharacter().Owner.local)
            {
                this.teamTurn = TeamTurn.OWN;
            }
            else
            {
                this.teamTurn = TeamTurn.ENEMY;
            }

            // ExecuteTurn runs as the callback once the progress bar has finished updating.
            UIBattleController._instance.UpdateProgressbar(ExecuteTurn);
            this.PrintStateOfBattle();
        }

        public void ExecuteTurn()
        {
			activeCharacters[currentTurn].ExecuteTurnStart();

			if (this.TeamTurn == TeamTurn.OWN)
			{
				// Forced to true so the guard in SetCharactersLocalSkillPositions lets the switch
				// be tried on every own turn.
				inOriginalPositions = true;
				SetCharactersLocalSkillPositions();
			}
        }

		public RingsBattleCharacterController GetCurrentTurnCharacter()
		{
            if (this.activeCharacters.ContainsKey(this.currentTurn))
            {
                return this.activeCharacters[this.currentTurn];
            }
            return null;
		}

		private void InitTurnManager(List<string> playersId)
		{
            // Wave 0 starts a fresh turn manager and roster. Later waves add only new characters,
            // and Dictionary.Add throws if an ID is already active.
            if (currentWaveIndex == 0)
            {
                this.tm = new TurnManager();
                this.tm.SetBattleManager(this);
                this.activeCharacters.Clear();
            }

            for (int i = 0; i < playersId.Count; i++)
            {
                List<RingsBattleCharacterController> characters = this.GetCharactersByPlayerId(playersId[i]);
                
                for (int j = 0; j < characters.Count; j++)
                {
                    this.tm.AddCharacter(characters[j].ID, characters[j].GetAgility(), characters[j].GetProgress());
                    this.activeCharacters.Add(characters[j].ID, characters[j]);
                    UIBattleController._instance.GetProgressBar().AddCharacter(characters[j].ID);
                    Debug.Log("#InitBattle#  Added character " + characters[j].ID);
                }                
            }
		}

		/// <summary>
		/// Returns the team's own list, not a copy, so callers that change it change the team. An
		/// unknown ID logs an error and yields an empty list.
		/// </summary>
		private List<RingsBattleCharacterController> GetCharactersByPlayerId(string id)
		{
			if (this.config.localPlayer.id == id)
			{
				return this.config.localPlayer.team.battleCharacters;
			}

			for (int i = 0; i < this.config.battleWaves.Count; i++)
			{
				BattleWave wave = this.config.battleWaves[i];
				if (wave.enemyPlayer.id == id)
				{
					return wave.enemyPlayer.team.battleCharacters;
				}
			}

			Debug.LogError("#BattleManager# The player with id: " + id + " doesn't have any characters in his team");

			return (new List<RingsBattleCharacterController>());
		}

		/// <summary>
		/// Finds characters whose state marks them dead in the current skill while they are still
		/// in the active list.
		/// </summary>
		public List<RingsBattleCharacterController> GetAllCharactersKillInLastSkill()
		{
			List<RingsBattleCharacterController> characters = new List<RingsBattleCharacterController>();
			foreach(string s in activeCharacters.Keys)
			{
				if(activeCharacters[s].CharacterState == CharacterState.DEAD_IN_CURRENT_SKILL)
				{ 
					characters.Add(activeCharacters[s]);
				}
			}

			return characters;
		}

		/// <summary>
		/// An unknown ID logs and returns. Otherwise the character leaves the turn manager, the
		/// active list and the progress bar before it is disabled and stored as dead. The death
		/// message goes out last, after the focus has been cleared.
		/// </summary>
		public void CharacterHasDied(string id)
		{
			Debug.Log("#Dead character# " + id + "has died");
			if (!activeCharacters.ContainsKey(id))
			{
				Debug.LogError("#BattleManager# The character " + id + "has died, but it can't be found in the characters dictionary");
				return;
			}

			RingsBattleCharacterController controller = activeCharacters[id];

			if (controller.Owner.local == false)
			{
				enemiesKilled.Add(controller.ID, new DynamicCharacterPreBattleInfo(controller.StaticID, controller.GetLevel()));
			}

			tm.RemoveCharacter(id);
			this.activeCharacters.Remove(id);
			UIBattleController._instance.GetProgressBar().RemoveCharacter(id);
			controller.view.StopAnims();
			controller.Disable();

			deadCharacters.Add(id, controller);
			if (focusInAuto != null && focusInAuto.ID.Equals(id))
            {
                focusInAuto = null;
            }

			var didDeadMsg = new MessageCharacterDead(controller);
			messageBus.Notify<MessageCharacterDead>(didDeadMsg);
		}

		public void ReviveCharacter(string id)
		{
			// Two cases pass this check: a character in the dead list is fully re-registered,
			// while one still active but in a dead state is revived in place.
			if (!this.IsADeadCharacter(id))
			{
				Debug.LogError("#BattleManager# Trying to revive the character " + id + " , but it doesn´t exist in the deadCharacters list");
				return;
			}

			if (!this.deadCharacters.ContainsKey(id))
			{
				this.activeCharacters[id].Revive();
				return;
			}

			RingsBattleCharacterController controller = this.deadCharacters[id];
			
			if (!controller.Owner.local)
			{
				this.enemiesKilled.Remove(controller.ID);
			}

			// A re-registered character restarts with progress 0, so it acts after those that
			// already have progress.
			this.tm.AddCharacter(id, controller.GetAgility(), 0);
			this.deadCharacters.Remove(id);
			this.activeCharacters.Add(id, controller);
			UIBattleController._instance.GetProgressBar().AddCharacter(id);
			controller.Enable();
			controller.Revive();
		}

		private bool IsADeadCharacter(string id)
		{
			if (this.deadCharacters.ContainsKey(id))
			{
				return true;
			}

			// A fighter still in the active list also counts as dead if its own state says so; it is
			// then revived where it stands.
			if (this.activeCharacters.ContainsKey(id))
			{
				RingsBattleCharacterController controller = this.activeCharacters[id];
				if(controller.IsDead())
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The invoker's team ID is the reference for team matching. Target types not handled below
		/// return an empty list.
		/// </summary>
		public List<RingsBattleCharacterController> GetAllCharactersByTargetType(string invoker, EffectTargetType type)
		{
			List<RingsBattleCharacterController> result = new List<RingsBattleCharacterController>();
			string teamById = string.Empty;
			
            try{
                // A dead invoker's team is read from the dead list. When the invoker is unknown,
                // teamById stays empty. TEAM then matches nobody and ENEMY matches everyone.
                teamById = (this.activeCharacters.ContainsKey(invoker) ? this.activeCharacters[invoker] : this.deadCharacters[invoker]).Owner.team.teamId;
            }catch(Exception){Debug.Log("A");}

			// OWN yields the invoker only while it is active, so a dead invoker gets no self
			// target.
			if (type == EffectTargetType.OWN)
			{
				if (this.activeCharacters.Keys.Contains(invoker))
				{
					result.Add(this.activeCharacters[invoker]);
				}
			}
			else if (type == EffectTargetType.TEAM_ALL || type == EffectTargetType.TEAM)
			{
				foreach (string key in this.activeCharacters.Keys)
				{
					if (this.activeCharacters[key].Owner.team.teamId == teamById)
					{
						result.Add(this.activeCharacters[key]);
					}
				}
			}
			else if (type == EffectTargetType.ENEMY_ALL || type == EffectTargetType.ENEMY)
			{
				foreach (string key in this.activeCharacters.Keys)
				{
					if (this.activeCharacters[key].Owner.team.teamId != teamById)
					{
						result.Add(this.activeCharacters[key]);
					}
				}
			}
			else if (type == EffectTargetType.ENEMY_RND)
			{
				// ENEMY_RND picks one living fighter of the other teams, or none when there is none.
				List<RingsBattleCharacterController> enemies = GetAliveCharactersForTeam(teamById, false);
				if (enemies.Count > 0)
				{
					result.Add(enemies[UnityEngine.Random.Range(0, enemies.Count)]);
				}
			}

			return result;
		}

		/// <summary>
		/// With myTeam true it returns the members of teamId, and with false everyone outside it.
		/// alive selects the active or the dead dictionary: for example, teamId A with myTeam false
		/// and alive true gives every active character whose team is not A.
		/// </summary>
		public List<RingsBattleCharacterController> GetAliveCharactersForTeam(string teamId, bool myTeam, bool alive = true)
		{
			List<RingsBattleCharacterController> chars = new List<RingsBattleCharacterController>();
			Dictionary<string, RingsBattleCharacterController> collection;
			if (alive)
            {
				collection = activeCharacters;
			}
			else
            {
				collection = deadCharacters;
			}

			foreach(string key in collection.Keys) {
				if(collection[key].Owner.team.teamId == teamId) { 
					if(myTeam) {
						chars.Add(collection[key]);
					}
				} else if(!myTeam)
                {
					chars.Add(collection[key]);
                }
			}

			return chars;
		}

		/// <summary>
		/// Dead characters are derived rather than read from deadCharacters: the roster is copied
		/// and each active character's ID is struck out once. The local roster is chosen when
		/// teamId is the local team and myTeam is true, or when it is not and myTeam is false;
		/// otherwise the current wave's enemy roster is used, so enemies of earlier waves are not
		/// included.
		/// </summary>
		public List<RingsBattleCharacterController> GetDeadCharactersForTeam(string teamId, bool myTeam)
		{
			List<RingsBattleCharacterController> chars = new List<RingsBattleCharacterController>();
			if ((teamId == config.localPlayer.team.teamId) == myTeam)
			{
				chars = new List<RingsBattleCharacterController>(config.localPlayer.team.battleCharacters);
			}
			else
			{
				chars = new List<RingsBattleCharacterController>(config.battleWaves[currentWaveIndex].enemyPlayer.team.battleCharacters);
			}

			foreach (RingsBattleCharacterController c in activeCharacters.Values)
			{
				for (int i = 0; i < chars.Count; i++)
				{
					if (c.ID == chars[i].ID)
					{
						chars.RemoveAt(i);
						break;
					}
				}
			}

			return chars;
		}

		public List<RingsBattleCharacterController> GetAllCharactersForTeam(string teamId, bool myTeam)
		{
			List<RingsBattleCharacterController> chars = new List<RingsBattleCharacterController>();
			chars.AddRange(GetAliveCharactersForTeam(teamId, myTeam));
			chars.AddRange(GetDeadCharactersForTeam(teamId, myTeam));

			return chars;
		}

		/// <summary>
		/// MAX and MIN keep the first best entry because the comparison is strict, and they return
		/// null for an empty list. Any other search type picks a random entry, which throws on an
		/// empty list.
		/// </summary>
		public RingsBattleCharacterController FindCharacter(List<RingsBattleCharacterController> characterList, StatType stat, ConfigGameplay.CHARACTER_SEARCH_TYPE searchType)
		{
			float value;
			RingsBattleCharacterController result = null;

			if (searchType == ConfigGameplay.CHARACTER_SEARCH_TYPE.MAX)
			{
				value = float.MinValue;
			}
			else if (searchType == ConfigGameplay.CHARACTER_SEARCH_TYPE.MIN)
			{
				value = float.MaxValue;
			}
			else
			{
				return characterList[UnityEngine.Random.Range(0, characterList.Count)];
			}
			for (int i = 0; i < characterList.Count; i++)
			{
				float tmpValue = characterList[i].GetStatValue(stat);

				if (searchType == ConfigGameplay.CHARACTER_SEARCH_TYPE.MAX)
				{
					if (tmpValue > value)
					{
						result = characterList[i];
						value = tmpValue;
					}
				}
				else if (searchType == ConfigGameplay.CHARACTER_SEARCH_TYPE.MIN)
				{
					if (tmpValue < value)
					{
						result = characterList[i];
						value = tmpValue;
					}
				}
			}

			return result;
		}

		private void PrintStateOfBattle()
		{
			string status = "<color=magenta>----BATTLE STATUS ---- </color>\n";

			foreach (RingsBattleCharacterController c in activeCharacters.Values)
			{
				// Pads IDs to 20 characters and progress to four digits so the log columns line
				// up.
				status += "\n +  ID: " + string.Format("{0,-20}", c.ID) + " PROGRESS: " + string.Format("{0:0000}", tm.GetCharacterProgress(c.ID));
				status += "\n                  STATS " + c.GetStatsStatus();
				status += "\n                  BUFFS: ";
				foreach (Buff b in c.Buffs)
				{
					status += "<color=magenta> [Type:" + b.EffectType + " Stat: " + b.StatModifier.type + " Amount: " + b.StatModifier.GetValue() + "  Duration: " + b.DurationValue + "]</color>\n";
				}
				status += "\n\n";
			}

			Debug.Log("#Status# " + status);
		}

		public RingsBattleCharacterController GetActiveCharacterById(string id)
		{
			if (activeCharacters.ContainsKey(id))
			{
				return activeCharacters[id];
			}

			Debug.LogError("#BattleManager# The character with ID " + id + " doesn't exists in the dictionary activeCharacters");
			return null;
		}

		/// <summary>
		/// Counts active characters with strictly lower progress than the given one: with
		/// progresses 10, 40, 40 and 70, an ID at 40 gets 1. An ID that is not active throws.
		/// </summary>
		public int GetActiveCharacterRelativeProgressIndexById(string id)
		{
			int result = 0;

			foreach (RingsBattleCharacterController c in activeCharacters.Values)
			{
				if (c.GetProgress() < activeCharacters[id].GetProgress())
				{
					result++;
				}
			}

			return result;
		}

		#region Automatic and Manual battle

		/// <summary>
		/// Requested mode; copied into the config only by ChangeAutomaticMode, which runs at the
		/// end of each turn or at once when forced.
		/// </summary>
		bool automaticMode;
		

		public void SetBattleAutomaticMode(bool _automatic, bool force = false)
		{
			this.automaticMode = _automatic;

			if(force)
			{
				this.ChangeAutomaticMode();
			}

		}

		public void ChangeAutomaticMode()
		{
            // Leaving automatic mode also removes the focus highlight, so no stale target remains.
            this.config.automaticBattle = this.automaticMode;
            if (!this.automaticMode)
            {
                if (this.focusInAuto != null)
                {
                    this.focusInAuto.view.SetAsFocus(false);
                }
                this.focusInAuto = null;
            }
		}

		public BattleConfig GetBattleConfig()
		{
			return this.config;
		}

		/// <summary>
		/// Replaces the focus without changing any view's focus highlight.
		/// </summary>
		public void SetFocus(RingsBattleCharacterController _focus)
        {
            this.focusInAuto = _focus;
        }

		public RingsBattleCharacterController GetFocus()
		{
            return this.focusInAuto;
        }

		public bool HaveFocus()
		{
			return !(this.focusInAuto == null);
		}

		private void OnDestroy()
		{
			messageBus?.UnSubscribe<MessageEventExtraTurn>(MessageEventExtraTurn);
		}

		#endregion End Focus


		public int GetCurrentWaveIndex()
		{
			return currentWaveIndex;
		}

		public int GetActiveCharactersAmount()
		{
			return activeCharacters.Count;
		}
		/// <summary>
		/// Needs currentBattleWave, so it works only after InitWave.
		/// </summary>
		public void ShakeCamera()
		{
			battleTerrain.sections[currentBattleWave.terrainSection].sectionCamera.GetComponent<BattleCamera>().Shake(0.4f, 1.2f);
		}
	}

	#region Models

	/// <summary>
	/// local decides the side in the win checks and in targeting, and team.teamId groups characters
	/// for targeting.
	/// </summary>
	public class BattlePlayer
	{
		public BattleCharactersTeam team;
		public bool local;
		public string id;
	}

	public class BattleWave
	{
		/// <summary>
		/// Index into battleTerrain.sections.
		/// </summary>
		public int terrainSection;
		public BattlePlayer enemyPlayer;
	}

	#endregion
}

/// <summary>
/// Test character that registers with BattleController's turn manager under its GameObject name, so
/// names must be unique; disabling removes it, and its agility is pushed every frame.
/// </summary>
public class FakeCharacter : MonoBehaviour
{
	public UnityEngine.UI.Slider ProgressBar;
	public UnityEngine.UI.Text agilityUI;

	public int agility;

	public Color originColor;

	public void OnEnable()
	{
		BattleController._instance.tm.AddCharacter(gameObject.name, agility, 0);
		
		GetComponent<MeshRenderer>().material.color = originColor;
	}

	public void Update()
	{
		agilityUI.text = agility.ToString();
		BattleController._instance.tm.SetCharacterAgility(this.gameObject.name, this.agility);
	}

	public void OnDisable()
	{
		BattleController._instance.tm.RemoveCharacter(this.gameObject.name);
	}

	public void UpdateProgressBar(int progress, bool fast = false)
	{
		if (fast)
		{
			ProgressBar.value = progress;
		}
		else 
		{ 
			// The one-argument call resolves to the private coroutine overload because C# prefers
			// a candidate that needs no default arguments.
			StartCoroutine(UpdateProgressBar(progress));
		}
	}
	
	private IEnumerator UpdateProgressBar(int progress)
	{
		float time = 0;
		float startProgress = ProgressBar.value;
		
		// Moves the bar toward the target over 0.5 s of scaled time, then sets the target.
		while (time < BattleController.UPDATE_BAR_TIME)
		{
			ProgressBar.value = Mathf.Lerp(startProgress, progress, time/BattleController.UPDATE_BAR_TIME);
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		// The loop stops with a fraction below 1, so the bar is set to the exact target at the
		// end.
		ProgressBar.value = progress;
	}
}

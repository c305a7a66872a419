/*
 * Task that assembles a BattleConfig from the current BattleLevelConfig and the static level data,
 * then hands it to the battle manager and starts the battle. The local team holds the player's
 * chosen characters at their owned levels plus any allies from the level's playerWave. Each battle
 * wave gets its own enemy player, filled either with arena rivals or with campaign template
 * enemies. The battle manager is configured and initialized before the arena or calls system
 * starts the battle, and the skill manager is initialized last, before Complete.
 */
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.corebase;
using zaltanix.taskmanager;
using System.Collections.Generic;
using Zenject;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.Calls.Battle;
using Zaltanix.Rings.Calls.Arena;

namespace Zaltanix.Rings.Gameplay
{
    public class TaskInitBattle : Task
    {
        [Inject] IGameStaticModel _baseGameStaticModel;
        [Inject] RingsBattleCharacterControllerFactory _characterFactory;
        [Inject] BattleManager battleManager;
         [Inject] SkillManager _skillManager;
        [Inject] BattleCallsSystem battleCallSystem;

        [Inject] ArenaSystem arenaSystem;
 
        [Inject(Id = "localplayer")] public zaltanix.corebase.IGameDynamicModel player;

        protected override void DoStart()
        {
            RingsGameStaticModel ringsGameStaticModel = (RingsGameStaticModel)_baseGameStaticModel;

            BattleConfig battle = new BattleConfig();

            // The level selection comes from a BattleLevelConfig resolved from the project
            // container, so it must be bound there before this task runs.
            BattleLevelConfig data = Zenject.ProjectContext.Instance.Container.Resolve<BattleLevelConfig>();

            // The area is found by id, then levelGroup selects the group within it and level
            // selects the battle level within that group.
            LevelAreaStaticModel levelArea = ringsGameStaticModel.GetLevelAreaStaticModelById(data.levelAreaId);
            LevelGroupStaticModel levelGroup = levelArea.groups[data.levelGroup];
            BattleLevelStaticModel level = levelGroup.levels[data.level];

            battle.levelName = data.levelAreaId;
            battle.chapterName = data.chapterId;
            
            battle.localPlayer = new BattlePlayer();
            battle.localPlayer.id = "PlayerLocal";
            battle.localPlayer.local = true;
            battle.localPlayer.team = new BattleCharactersTeam();
            battle.localPlayer.team.teamId = "LocalTeam";
            battle.localPlayer.team.battleCharacters = new List<RingsBattleCharacterController>();



			for (int i = 0; i < data.playerCharacterIds.Count; i++)
			{
				// Each chosen id must exist in the player's dynamic model, which supplies its
				// level; the id is also recorded in realCharacters.
				var battleCharacter = _characterFactory.CreateCharacterControllerByID(data.playerCharacterIds[i], battle.localPlayer, player.GetCharacter(data.playerCharacterIds[i]).level);

                battle.localPlayer.team.battleCharacters.Add(battleCharacter);

                battle.realCharacters.Add(battleCharacter.ID);
            }

            for (int i = 0; i < level.playerWave.enemies.Count; i++)
            {
                // playerWave enemies join the local team as non-boss characters owned by the local
                // player and are not added to realCharacters.
                var battleCharacter = _characterFactory.CreateCharacterControllerByTemplateID(level.playerWave.enemies[i].templateId, battle.localPlayer, false, level.playerWave.enemies[i].level);
                battle.localPlayer.team.battleCharacters.Add(battleCharacter);
            }

            battle.battleWaves = new List<BattleWave>();

            for (int i = 0; i < level.battleWaves.Count; i++)
            {
                var battleWave = new BattleWave();

                var wave = level.battleWaves[i];

                battleWave.terrainSection = wave.battleTerrainSection;

                var enemyPlayer = new BattlePlayer();

                // Each wave gets a separate enemy player, such as Enemy0 and Enemy1, and all of
                // them share the teamId EnemyTeam.
                enemyPlayer.id = "Enemy" + i;
                enemyPlayer.local = false;
                enemyPlayer.team = new BattleCharactersTeam();
                enemyPlayer.team.teamId = "EnemyTeam";

                battleWave.enemyPlayer = enemyPlayer;

                enemyPlayer.team.battleCharacters = new List<RingsBattleCharacterController>();

                // The battle type is decided by the area id. In the Arena every wave is filled
                // from the same level.arenaRivals list, built from full character models.
                if (data.levelAreaId == "Arena")
                {
                    battle.battleType = BattleType.ARENA;

                    battle.rivaId = level.rivalId;

                    for (int j = 0; j < level.arenaRivals.Count; j++)
                    {
                        
                        RingsCharacter.RingsCharacterModel arenaRival = level.arenaRivals[j];
                        var isBoss = j == wave.bossIndex;
                        var battleCharacter = _characterFactory.CreateCharacterControllerByCharacterModel(arenaRival, enemyPlayer);
                        enemyPlayer.team.battleCharacters.Add(battleCharacter);
                    }
                }
                else
                {
                    battle.battleType = BattleType.CAMPAING;

                    for (int j = 0; j < wave.enemies.Count; j++)
                    {
                        var baseEnemy = wave.enemies[j];

                        // The enemy at bossIndex in this wave is created as a boss.
                        var isBoss = j == wave.bossIndex;

                        var battleCharacter = _characterFactory.CreateCharacterControllerByTemplateID(baseEnemy.templateId, enemyPlayer, isBoss, baseEnemy.level);

                        enemyPlayer.team.battleCharacters.Add(battleCharacter);
                    }
                }
                
                battle.battleWaves.Add(battleWave);
            }

            battle.battleTerrain = "BattleTerrain";

            // The battle is configured and then initialized before either system starts it.
            battleManager.ConfigureBattle(battle);

            battleManager.InitializeBattle();


            if (data.levelAreaId == "Arena")
            {
                arenaSystem.StartBattle();
            }
            else
            {
                battleCallSystem.StartBattle(battle);
            }

            // Subscribes the skill manager to wave-finished messages once the battle is set up.
            _skillManager.Initialize();

            if (UnityEngine.Debug.isDebugBuild)
            {
                var debugConfig = Zenject.ProjectContext.Instance.Container.Resolve<RingsGameConfig>();
            }

            Complete();
        }
    }
}

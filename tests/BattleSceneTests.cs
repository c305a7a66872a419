/*
 * Plays campaign battles in the battle scene and checks turns, AI targeting, buffs, waves, revives
 * and the end screen. A battle is entered in one of two ways. Choose taps through the menus.
 * EnterLevel builds a level area from a zone level's waves and enters the scene directly. Both
 * wait until BattleManager has its config. Fighter, PlayersTurn and Hp then read the live
 * controllers, and most tests wait for the player's turn before acting on them.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.corebase.user;
using zaltanix.kernel;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config.ConfigGame;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;
using Zenject;

/// <summary>
/// Campaign battles from the start command, entered as team selection enters them, for a new player of the
/// server stand-in (50 energy; VALKYRIA_N at level 0, GOLEM_W at level 40).
/// </summary>
public class BattleSceneTests
{
	/// <summary>Starts the game, waits for scene 1, then sets the level and the heroes as team selection does and enters the battle scene.</summary>
	private static BattleManager EnterLevel(string zoneLevel, string chapter, params string[] heroes)
	{
		Game.Start();
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 3f));
		DiContainer project = ProjectContext.Instance.Container;
		var data = (RingsGameStaticModel)project.Resolve<zaltanix.corebase.IGameStaticModel>();
		var level = new BattleLevelStaticModel { sceneId = Game.BattleSceneId };
		foreach (ZoneLevelModel.WaveData wave in data.GetZoneLevelModel(zoneLevel).GetWavesData())
		{
			// Each wave character becomes an enemy whose id and template are its name, at the
			// level found at the same index in waveLevels; a non-numeric level makes int.Parse
			// throw.
			var enemies = wave.waveCharacters.Select((c, i) => new BattleEnemyStaticModel { id = c, templateId = c, level = int.Parse(wave.waveLevels[i]) });
			level.battleWaves.Add(new BattleWaveStaticModel { enemies = enemies.ToList() });
		}
		var group = new LevelGroupStaticModel { levels = new[] { level } };
		// The level area is registered under the zone level's own id, with one group holding the
		// single level, so setting config.levelAreaId to that id below finds it.
		data.AddLevelAreaStaticModel(zoneLevel, new LevelAreaStaticModel { id = zoneLevel, groups = new[] { group } });
		var config = project.Resolve<BattleLevelConfig>();
		config.levelAreaId = zoneLevel;
		config.chapterId = chapter;
		config.playerCharacterIds = heroes.ToList();
		Kernel kernel = project.Resolve<Kernel>();
		kernel.EnterScene(kernel.settings.GetSceneById(Game.BattleSceneId));
		// Fails unless a BattleManager exists and has its config within 3 seconds.
		Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<BattleManager>()?.GetBattleConfig() != null, 3f));
		return Object.FindObjectOfType<BattleManager>();
	}

	/// <summary>Starts the game and taps, from the home screen, a card of the map, the go button of its current level, the heroes' portraits and the fight button.</summary>
	private static BattleManager Choose(string card, params string[] portraits)
	{
		Game.Start();
		Assert.True(Engine.RunUntil(() => MenuProvider.currentMenu != null && MenuProvider.currentMenu is GameMenuUI, 5f));
		// Uses the tap helper from CampaignTests, which lets the game settle after each tap before
		// the next.
		CampaignTests.Tap(new[] { "Play", card, "GoButton" }.Concat(portraits).Append("fightButton").ToArray());
		Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<BattleManager>()?.GetBattleConfig() != null, 3f));
		return Object.FindObjectOfType<BattleManager>();
	}

	private static int Energy() { return ProjectContext.Instance.Container.Resolve<UserController>().GetResourceAmount("energy"); }

	private static GameObject Named(string name) { return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name); }

	/// <summary>Runs the battle until the end screen shows; says whether it was a victory.</summary>
	private static bool EndScreen(float seconds)
	{
		Assert.True(Engine.RunUntil(() => Named("EndBattleMenu") != null, seconds));
		Transform menu = Named("EndBattleMenu").transform;
		// Exactly one of the victory and defeat texts must be showing.
		Assert.NotEqual(menu.Find("victoryText").gameObject.activeSelf, menu.Find("defeatText").gameObject.activeSelf);
		return menu.Find("victoryText").gameObject.activeSelf;
	}

	private static RingsBattleCharacterController Fighter(BattleManager battle, string template, bool local)
	{
		// Targets are looked up as seen from the first character of the local team: TEAM_ALL gives
		// its side, ENEMY_ALL the other; First throws if no fighter has the template.
		return battle.GetAllCharactersByTargetType(battle.GetBattleConfig().localPlayer.team.battleCharacters[0].ID, local ? Zaltanix.Rings.Gameplay.Effect.EffectTargetType.TEAM_ALL : Zaltanix.Rings.Gameplay.Effect.EffectTargetType.ENEMY_ALL)
			.First(c => c.StaticID == template);
	}

	private static bool PlayersTurn(BattleManager battle)
	{
		// The player's turn is when the current character waits for a skill choice; up to 10
		// seconds are allowed for enemies to act first.
		return Engine.RunUntil(() => battle.GetCurrentTurnCharacter() != null && battle.GetCurrentTurnCharacter().waitingForSkillFlag, 10f);
	}

	private static float Hp(RingsBattleCharacterController fighter) { return fighter.GetStatValue(Zaltanix.RPG.Stats.StatType.HP); }

	[Fact]
	public void ACampaignLevelChosenOnTheMapAndPlayedByHandThenInAutoModeIsWonShowsItsEndScreenAndGoesBackToItsChapter()
	{
		BattleManager battle = Choose("ChapterCard1", "icon_character_quad_golem_w", "icon_character_quad_valkyria_n");
		RingsBattleCharacterController slime = Fighter(battle, "SLIME_W", false);
		Assert.True(PlayersTurn(battle));
		Assert.True(Commands.Tap("SkillButton0"));
		// Choosing the first skill makes the slime a valid target before it is tapped.
		Assert.Equal(CharacterSelectableState.SELECTABLE, slime.CharacterSelectableState);
		Assert.True(Commands.Tap(slime.view.name));
		// The hit has landed once the slime's HP falls below 315.
		Assert.True(Engine.RunUntil(() => Hp(slime) < 315, 5f));

		Assert.True(PlayersTurn(battle));
		// Auto mode plays out the rest of the battle.
		Assert.True(Commands.Tap("ManualAutoButton"));
		Assert.True(EndScreen(60f));
		// One experience value per hero in the team, each 10.
		Assert.Equal(new[] { "10", "10" }, Named("EndBattleMenu").GetComponentsInChildren<TMPro.TMP_Text>().Where(t => t.name == "experienceValue").Select(t => t.text));
		Assert.Equal(2, Named("rewardsGrid").transform.childCount);

		// The level's 5 energy was paid: 50 - 5 = 45.
		Assert.Equal(45, Energy());
		Assert.True(Commands.Tap("quitButton"));
		Assert.True(Engine.RunUntil(() => MenuProvider.currentMenu is ChapterMenuUI, 5f));
		Assert.Equal("The Valley", Named("chapterNameText").GetComponent<TMPro.TMP_Text>().text);
		Assert.Equal("", GameMenuUI.forceMenu_zoneKey);
		// Winning the first level makes the second node tappable.
		Assert.True(Named("LevelNode1").GetComponent<UnityEngine.UI.Button>().IsInteractable());
		Assert.Equal("33%", Named("CurrentProgressValueText").GetComponent<TMPro.TMP_Text>().text);
	}

	[Fact]
	public void ALevelLostShowsTheDefeat()
	{
		BattleManager battle = Choose("TempleCard1", "icon_character_quad_valkyria_n");
		Assert.True(PlayersTurn(battle));
		Assert.True(Commands.Tap("ManualAutoButton"));
		// One hero alone in auto mode must lose within two minutes.
		Assert.False(EndScreen(120f));

		// This level cost 10 energy: 50 - 40.
		Assert.Equal(40, Energy());
	}

	[Fact]
	public void PauseHoldsTheBattleAndGivingUpLosesIt()
	{
		BattleManager battle = EnterLevel("CHAPTER1_EASY_1", "CHAPTER1", "GOLEM_W");
		Assert.True(PlayersTurn(battle));
		Assert.True(Commands.Tap("ManualAutoButton"));
		Assert.True(Commands.Tap("PauseButton"));
		// Game time must not move while paused: 5 seconds of frames leave Time.time unchanged.
		float time = Time.time;
		Engine.RunFor(5f);
		Assert.Equal(time, Time.time);
		Assert.True(Commands.Tap("LeaveButton"));
		// Leaving counts as a defeat, and its end screen comes within 5 seconds.
		Assert.False(EndScreen(5f));
		// No progress-bar icon stays active after giving up.
		Assert.DoesNotContain(Object.FindObjectsOfType<ProgressBarIcon>(), icon => icon.active);
	}

	[Fact]
	public void AClearedWaveBringsTheNextWithItsBanner()
	{
		BattleManager battle = EnterLevel("CHAPTER1_EASY_2", "CHAPTER1", "GOLEM_W");
		Assert.True(PlayersTurn(battle));
		Assert.True(Commands.Tap("ManualAutoButton"));
		// The wave index is zero-based, so 1 is the second wave, which the banner text shows as
		// "Wave 2".
		Assert.True(Engine.RunUntil(() => battle.GetCurrentWaveIndex() == 1, 60f));

		Assert.NotNull(Named("NewWaveBanner"));
		// The banner must go away and the second wave be in, leaving 2 active characters.
		Assert.True(Engine.RunUntil(() => Named("NewWaveBanner") == null && battle.GetActiveCharactersAmount() == 2, 10f));
		Assert.Equal("Wave 2", Named("waveText").GetComponent<TMPro.TMP_Text>().text);
		Assert.True(EndScreen(120f));
	}

	[Fact]
	public void TheAiHitsItsProvokerFirstElseTheWeakestByHp()
	{
		BattleManager battle = EnterLevel("CHAPTER1_EASY_2", "CHAPTER1", "GOLEM_W", "VALKYRIA_N");
		RingsBattleCharacterController golem = Fighter(battle, "GOLEM_W", true), valkyrie = Fighter(battle, "VALKYRIA_N", true);
		RingsBattleCharacterController[] slimes = battle.GetAllCharactersByTargetType(golem.ID, Zaltanix.Rings.Gameplay.Effect.EffectTargetType.ENEMY_ALL).ToArray();
		Assert.True(PlayersTurn(battle));
		float golemHp = Hp(golem), valkyrieHp = Hp(valkyrie);
		// Forced to act with no provoke, the first slime hits the valkyrie: the wait ends on
		// either HP dropping, and the golem's must be unchanged.
		slimes[0].AIController.SelectSkill();
		Assert.True(Engine.RunUntil(() => Hp(golem) < golemHp || Hp(valkyrie) < valkyrieHp, 5f));
		Assert.Equal(golemHp, Hp(golem));

		Assert.True(PlayersTurn(battle));
		golemHp = Hp(golem);
		valkyrieHp = Hp(valkyrie);
		// A two-turn PROVOKED effect linking the golem and the second slime makes that slime
		// strike the golem, so this time the valkyrie's HP must stay as it was.
		slimes[1].CreateBuff(golem, new SkillResultTarget { effectType = EffectType.PROVOKED, target = slimes[1], duration = 2 });
		slimes[1].AIController.SelectSkill();
		Assert.True(Engine.RunUntil(() => Hp(golem) < golemHp || Hp(valkyrie) < valkyrieHp, 5f));
		Assert.Equal(valkyrieHp, Hp(valkyrie));
	}

	[Fact]
	public void TheAiPredictsItsOwnHitPicksRandomEnemiesAndAReusedLabelShowsItsCriticalBackground()
	{
		BattleManager battle = EnterLevel("CHAPTER1_EASY_1", "CHAPTER1", "GOLEM_W", "VALKYRIA_N");
		RingsBattleCharacterController golem = Fighter(battle, "GOLEM_W", true), valkyrie = Fighter(battle, "VALKYRIA_N", true), slime = Fighter(battle, "SLIME_W", false);
		Assert.True(PlayersTurn(battle));
		RingsSkillModel sword = valkyrie.GetSkillByName("VALKYRIA_SWORD_ATTACK");
		// Reseeding Unity's Random with 0 before each prediction makes the rolls repeat, so only
		// the attacker differs between calls.
		ConfigGameplay.FinalDamageCalculation Predict(string attacker) { Random.InitState(0); return sword.GetDamageAppliedFromTheEffects(battle, attacker, slime.ID); }
		float percent = Predict(valkyrie.ID).remainingLifePerc * 100;
		// The same sword predicted from the golem leaves a different remaining-life percentage, so
		// the prediction depends on who attacks.
		Assert.NotEqual(percent, Predict(golem.ID).remainingLifePerc * 100);
		// PrecalculateHit compares the predicted remaining life with the threshold; set equal to
		// the prediction, the inclusive operators hold and the strict ones fail.
		bool Holds(TYPE_OPERATOR oper) { Random.InitState(0); return valkyrie.AIController.PrecalculateHit(slime, sword, new StatOperatorValue { oper = oper, percent = percent }); }
		Assert.Equal(new[] { true, false, true, false }, new[] { Holds(TYPE_OPERATOR.LESS_OR_EQUAL), Holds(TYPE_OPERATOR.LESS), Holds(TYPE_OPERATOR.MORE_OR_EQUAL), Holds(TYPE_OPERATOR.MORE) });
		// With only one enemy, the random enemy target is that slime on each of 20 draws.
		Assert.All(Enumerable.Range(0, 20), i => Assert.Same(slime, battle.GetAllCharactersByTargetType(valkyrie.ID, EffectTargetType.ENEMY_RND).Single()));

		for (int i = 0; i < 2; i++)
		{
			TemporaryLabel label = BattleCanvas._instance.Load<TemporaryLabel>();
			// The last argument marks the label critical, so its critical background must be fully
			// opaque.
			label.Show(0, slime.view.gameObject, "99", TemporaryLabel.LABEL_TYPES.DAMAGE, 1.5f, true);
			Assert.Equal(1, label.transform.Find("criticalBackground").GetComponent<UnityEngine.UI.Image>().color.a);
			// Three seconds outlast the label's 1.5, so the second pass loads a label after the
			// first has run its time.
			Engine.RunFor(3f);
		}
	}

	[Fact]
	public void ABuffLastsItsTurnsThenItsStatComesBack()
	{
		BattleManager battle = EnterLevel("CHAPTER1_EASY_2", "CHAPTER1", "GOLEM_W", "VALKYRIA_N");
		RingsBattleCharacterController valkyrie = Fighter(battle, "VALKYRIA_N", true);
		Assert.True(PlayersTurn(battle));
		float defense = valkyrie.GetStatValue(Zaltanix.Rings.RPG.RingsStatType.DEF);
		// A two-turn defense buff raises DEF above its earlier value.
		valkyrie.CreateBuff(valkyrie, new SkillResultTarget { effectType = EffectType.DEFENSE_BUFF, target = valkyrie, duration = 2 });
		var durations = new List<int>();
		// Records each duration value, starting at the buff's 2.
		valkyrie.Buffs.Single().Duration.Subscribe(durations.Add);
		Assert.True(valkyrie.GetStatValue(Zaltanix.Rings.RPG.RingsStatType.DEF) > defense);

		Assert.True(Commands.Tap("ManualAutoButton"));
		Assert.True(Engine.RunUntil(() => !valkyrie.HasBuff(EffectType.DEFENSE_BUFF), 30f));
		// The duration steps 2, 1, 0 with the turns, and once the buff is gone DEF is back to
		// exactly its earlier value.
		Assert.Equal(new[] { 2, 1, 0 }, durations);
		Assert.Equal(defense, valkyrie.GetStatValue(Zaltanix.Rings.RPG.RingsStatType.DEF));
	}

	[Fact]
	public void WhenBothSidesFallInOneTurnTheBattleIsADrawWithoutRewards()
	{
		BattleManager battle = EnterLevel("CHAPTER1_EASY_1", "CHAPTER1", "GOLEM_W");
		RingsBattleCharacterController golem = Fighter(battle, "GOLEM_W", true), slime = Fighter(battle, "SLIME_W", false);
		Assert.True(PlayersTurn(battle));
		// Both sides fall before the turn ends; CharacterFinishedTurn then lets the battle find
		// both dead at once.
		slime.KillCharacter();
		golem.KillCharacter();
		battle.CharacterFinishedTurn();

		// The end screen shows its victory text, yet the rewards grid stays empty.
		Assert.True(EndScreen(5f));
		Assert.Empty(Named("rewardsGrid").transform.Cast<Transform>());
	}

	[Fact]
	public void ARevivedFighterComesBackIntoTheTurnOrderAndPlaysAgain()
	{
		BattleManager battle = EnterLevel("CHAPTER1_EASY_2", "CHAPTER1", "GOLEM_W", "VALKYRIA_N");
		RingsBattleCharacterController valkyrie = Fighter(battle, "VALKYRIA_N", true);
		Assert.True(PlayersTurn(battle));
		valkyrie.KillCharacter();
		// A dead fighter leaves the active characters, its team's living list and the next 6
		// predicted turns.
		Assert.Null(battle.GetActiveCharacterById(valkyrie.ID));
		Assert.DoesNotContain(valkyrie, battle.GetAllCharactersForTeam(valkyrie.Owner.team.teamId, false));
		Assert.DoesNotContain(valkyrie.ID, battle.tm.GetNextTurnsPrediction(6));

		battle.ReviveCharacter(valkyrie.ID);
		Assert.False(valkyrie.IsDead());
		// Reviving puts her back in the turn prediction.
		Assert.Contains(valkyrie.ID, battle.tm.GetNextTurnsPrediction(6));
		Assert.True(Commands.Tap("ManualAutoButton"));
		// The turn must pass to someone else and then come round to the valkyrie again, so she
		// plays after the revival.
		Assert.True(Engine.RunUntil(() => battle.GetCurrentTurnCharacter() != valkyrie, 10f));
		Assert.True(Engine.RunUntil(() => battle.GetCurrentTurnCharacter() == valkyrie, 20f));
	}
}

/*
 * Starts the full game, waits for the home menu and the arena's character-selection zone to finish
 * loading, and then drives the arena screens by tapping named objects. Each tap lets the engine
 * run for Commands.Settle, so the UI has reacted before the asserts. Assertions read TMP labels
 * found by object name, the children of the defense slots, and the ArenaSystem and player model
 * taken from the scene container. With no defense set, the ARENA button opens the defense screen,
 * so tests about rivals or the ranking call SetDefense first.
 */
using System.Linq;
using System.Reflection;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zaltanix.corebase.user;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;
using Zenject;

/// <summary>
/// The arena as a new player of the seed reaches it from the home screen (four heroes, 5 arena tickets, elo 1000):
/// the defense, the rivals, the ranking, and a rival's battle.
/// </summary>
public class ArenaTests
{
	private readonly ArenaMenuUI _arena;
	private readonly SetDefenseMenu _defense;
	private readonly ArenaSystem _system;
	private readonly RingsGameDynamicModel _player;

	public ArenaTests()
	{
		Game.Start();
		// Unity's overloaded == makes a destroyed menu equal null even though the pattern still
		// matches it; the extra check rules that case out.
		Assert.True(Engine.RunUntil(() => MenuProvider.currentMenu is GameMenuUI home && home != null && Object.FindObjectOfType<TaskLoadArenaCharacterSelectionZone>().completed, 5f));
		_arena = MenuProvider.GetMenu<ArenaMenuUI>(TYPE_MENU.ArenaMenuUI);
		_defense = MenuProvider.GetMenu<SetDefenseMenu>(TYPE_MENU.SetDefenseMenu);
		DiContainer scene = Object.FindObjectOfType<SceneContext>().Container;
		_system = scene.Resolve<ArenaSystem>();
		_player = scene.Resolve<RingsGameDynamicModel>("localplayer");
	}

	private static void Tap(string name)
	{
		// Fails with the name when nothing matches, then gives the UI its settle time.
		Assert.True(Commands.Tap(name), "nothing to tap named " + name);
		Engine.RunFor(Commands.Settle);
	}

	private static string Text(Component parent, string name)
	{
		// GetComponentsInChildren without true skips inactive objects, so a hidden label is not
		// found, and First throws.
		return parent.GetComponentsInChildren<TMP_Text>().First(t => t.name == name).text;
	}

	private PlayerArenaEntry[] Rows()
	{
		// Only active rows are counted.
		return _arena.GetComponentsInChildren<PlayerArenaEntry>();
	}

	/// <summary>Sets GOLEM_W as the defense from the defense screen the arena opens, and comes back to the arena.</summary>
	private void SetDefense()
	{
		// Works only while no defense is set, because only then does ARENA open the defense
		// screen.
		Tap("ARENA");
		Tap("icon_character_quad_golem_w");
		Tap("okButton");
		Assert.True(_arena.gameObject.activeSelf);
	}

	[Fact]
	public void WithNoDefenseTheArenaOpensTheDefenseScreenWhichSendsTheTeamAndShowsItNextTime()
	{
		Tap("ARENA");
		Assert.True(_defense.gameObject.activeSelf);
		Assert.False(_arena.gameObject.activeSelf);

		// Closing with an empty team shows the "Defense" popup; accepting it keeps the defense
		// screen open.
		Tap("closeButton");
		MultiPopupUI popup = MenuProvider.GetMenu<MultiPopupUI>(TYPE_MENU.MultiPopupUI);
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("Defense", popup.titleLabel.text);
		Tap("AcceptButton");
		Assert.True(_defense.gameObject.activeSelf);

		Tap("icon_character_quad_golem_w");
		// The chosen hero's model is cloned under the slot, and Unity's Instantiate adds "(Clone)"
		// to its name.
		Assert.Equal("GOLEM_W(Clone)", GameObject.Find("Slot0").transform.GetChild(0).name);
		Tap("okButton");
		Assert.True(_arena.gameObject.activeSelf);
		Assert.Equal(new[] { "GOLEM_W" }, _system.GetDefense().Select(c => c.staticId));

		Tap("closeButton");
		// With a defense set, ARENA now opens the arena itself.
		Tap("ARENA");
		Assert.True(_arena.gameObject.activeSelf);
		Tap("DefenseToggle");
		Assert.Equal("41", Text(_defense.transform.Find("Selected0"), "Level"));
		// Reopening shows the saved hero once, not a second copy in the slot.
		Assert.Equal(1, GameObject.Find("Slot0").transform.childCount);
		Tap("closeButton");
		Assert.True(_arena.gameObject.activeSelf);
	}

	[Fact]
	public void AHeroIsTakenOnlyWhileTheTeamHasRoomAndATapOnItsSlotTakesItOff()
	{
		// A new player owns no more heroes than a full team holds, so the team is one hero here.
		typeof(SetDefenseMenu).GetField("MAX_CHARACTER_SELECTED", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_defense, 1);
		Tap("ARENA");
		Tap("icon_character_quad_golem_w");
		// The team is full, so this tap must leave Slot1 empty.
		Tap("icon_character_quad_valkyria_n");
		Assert.Equal("GOLEM_W(Clone)", GameObject.Find("Slot0").transform.GetChild(0).name);
		Assert.Equal(0, GameObject.Find("Slot1").transform.childCount);

		// Tapping the filled slot empties it, and OK is disabled while the team is empty.
		Tap("Slot0");
		Assert.Equal(0, GameObject.Find("Slot0").transform.childCount);
		Assert.False(_defense.transform.Find("okButton").GetComponent<Button>().interactable);
		Tap("icon_character_quad_valkyria_n");
		Assert.Equal("VALKYRIA_N(Clone)", GameObject.Find("Slot0").transform.GetChild(0).name);
	}

	[Fact]
	public void TheDefenseScreenOpensForTwoHeroesOfOneTemplate()
	{
		// Dictionary.Add throws if the key exists; this adds a second hero of template GOLEM_W
		// before the screen first opens.
		_player.characters.Add("GOLEM_W2", new RingsCharacterDynamicModel { id = "GOLEM_W2", templateId = "GOLEM_W", level = 3 });
		Tap("ARENA");
		Assert.True(_defense.gameObject.activeSelf);
		Tap("icon_character_quad_golem_w");
		Assert.Equal("GOLEM_W(Clone)", GameObject.Find("Slot0").transform.GetChild(0).name);
	}

	[Fact]
	public void TheReloadButtonListsNewRivalsWithTheirTeamsAndTheCountdownToTheNextRefresh()
	{
		SetDefense();
		Assert.Empty(Rows());
		Tap("ReloadButton");
		Assert.True(Engine.RunUntil(() => Rows().Length > 0, 3f));
		// Rows show the nick up to its first '#', e.g. "Ab#12" shows as "Ab", in the order of the
		// model's rival list.
		Assert.Equal(_player.arena.rivals.Select(r => r.nick.Split('#')[0]), Rows().Select(r => Text(r, "Name")));
		Assert.Equal(_player.arena.rivals.Select(r => r.characters.Count), Rows().Select(r => r.GetComponentsInChildren<CharacterInfoWidget>().Length));
		string left = Text(_arena, "timeLabel");
		// The countdown starts at an hour or just under it.
		Assert.Matches("^(1h|59m)", left);
		Engine.RunFor(2f);
		// Two seconds later the label differs, so the countdown ticks.
		Assert.NotEqual(left, Text(_arena, "timeLabel"));
	}

	[Fact]
	public void TheRankingToggleListsThePlayersByPositionWithTheirDefenses()
	{
		SetDefense();
		Tap("RankingToggle");
		PlayerArenaEntry[] rows = Rows();
		// At most 10 ranking rows are shown.
		Assert.Equal(System.Math.Min(_player.global_ranking.ranking.Count, 10), rows.Length);
		// Positions are 1-based and shown as "#1", "#2" and so on.
		Assert.Equal(Enumerable.Range(1, rows.Length).Select(i => "#" + i), rows.Select(r => Text(r, "rankingPosition")));
		int[] elos = rows.Select(r => int.Parse(Text(r, "Elo"))).ToArray();
		Assert.Equal(elos.OrderByDescending(e => e), elos);
		Assert.Equal(_player.global_ranking.ranking.Take(rows.Length).Select(r => r.arena_defense.characters.Count), rows.Select(r => r.GetComponentsInChildren<CharacterInfoWidget>().Length));
		string nick = ProjectContext.Instance.Container.Resolve<RingsUserModel>("localplayer").nick;
		// FindIndex gives −1 when the nick is absent, which would make the expected text "Rank
		// #0".
		int place = _player.global_ranking.ranking.FindIndex(r => r.arena_defense.nick == nick) + 1;
		Assert.Equal("Rank #" + place, Text(_arena, "rankValueText"));
		// In the ranking view rows cannot be tapped, and the reload widget is hidden.
		Assert.All(rows, r => Assert.False(r.GetComponent<Button>().interactable));
		Assert.False(_arena.transform.Find("reloadWidget").gameObject.activeSelf);
	}

	[Fact]
	public void WithNoTicketsATapOnARivalShowsThePopupAndStartsNoBattle()
	{
		SetDefense();
		Tap("ReloadButton");
		// Takes away all 5 tickets, leaving 0.
		Object.FindObjectOfType<SceneContext>().Container.Resolve<UserController>().AddResourceAmount("arena_tickets", -5);
		Tap("Rival0");
		Assert.Equal("No tickets", MenuProvider.GetMenu<MultiPopupUI>(TYPE_MENU.MultiPopupUI).titleLabel.text);
		Assert.False(MenuProvider.GetMenu<BattleCharacterSelectionMenu>(TYPE_MENU.BattleCharacterSelectionMenuUI).gameObject.activeSelf);
	}

	private static GameObject Named(string name)
	{
		// FindObjectsOfType skips inactive objects, so this finds only a shown menu.
		return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
	}

	/// <summary>Reloads the rivals until the built-in one that GOLEM_W beats alone is drawn; says its row.</summary>
	private int DrawWeakRival()
	{
		// Each reload uses Tap's settle time to finish; after 50 draws without the rival the test
		// fails.
		for (int i = 0; i < 50; i++)
		{
			Tap("ReloadButton");
			int row = _player.arena.rivals.FindIndex(r => r.id == "BOT_SLIMES");
			if (row >= 0)
				return row;
		}
		throw new Xunit.Sdk.XunitException("no weak rival drawn");
	}

	[Fact]
	public void ARivalTappedIsFoughtInTheBattleSceneForATicketAndItsWinMovesTheEloAndComesBackToTheArena()
	{
		SetDefense();
		int row = DrawWeakRival();
		ArenaRival rival = _player.arena.rivals[row];
		int other = row == 0 ? 1 : 0;
		// Two taps with no settling between them: the selection screen must show the first rival's
		// team, so the second tap has no effect.
		Assert.True(Commands.Tap("Rival" + row));
		Assert.True(Commands.Tap("Rival" + other));
		Engine.RunFor(Commands.Settle);
		var selection = MenuProvider.GetMenu<BattleCharacterSelectionMenu>(TYPE_MENU.BattleCharacterSelectionMenuUI);
		Assert.Same(selection, MenuProvider.currentMenu);
		// Levels are shown one higher than the model's, e.g. level 40 reads "41".
		Assert.Equal(rival.characters.Select(c => c.level + 1 + ""), selection.GetComponentsInChildren<CharacterInfoWidget>().Where(w => w.name.StartsWith("EnemyCharacter")).Select(w => Text(w, "Level")));

		// SLIME_W, whose card the rival's team also shows, fights its own SLIME_W.
		Tap("icon_character_quad_golem_w");
		Tap("icon_character_quad_slime_w");
		Tap("fightButton");
		// A current-turn character waiting for a skill means the battle is ready for input; auto
		// mode then plays it out within 120 seconds.
		Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<BattleManager>()?.GetCurrentTurnCharacter()?.waitingForSkillFlag == true, 10f));
		Tap("ManualAutoButton");
		Assert.True(Engine.RunUntil(() => Named("EndBattleMenu") != null, 120f));
		Assert.True(Named("EndBattleMenu").transform.Find("victoryText").gameObject.activeSelf);
		Tap("quitButton");

		Assert.True(Engine.RunUntil(() => MenuProvider.currentMenu is ArenaMenuUI arena && arena != null, 5f));
		var stats = Object.FindObjectOfType<PlayerStatsWidget>();
		// 1000 plus 20 for the win, and 5 tickets minus 1.
		Assert.Equal("1020", Text(stats, "eloValueText"));
		Assert.Equal("4", Text(stats, "ticketsText"));
		// The beaten rival's row can no longer be tapped.
		Assert.False(GameObject.Find("Rival" + row).GetComponent<Button>().interactable);
	}
}

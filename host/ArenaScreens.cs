// The host's part: the arena's screens in scene 1, and the additive scene of the arena's selection zone.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using zaltanix.kernel;
using Zaltanix.Rings.UI;
using zaltanix.taskmanager;

namespace Host
{
	/// <summary>
	/// The arena menu's title, stats, rival rows, reload widget and toggles, the defense menu's selected
	/// heroes, and the loading step that adds the selection zone's scene; and that scene, its zone of slots.
	/// </summary>
	public static class ArenaScreens
	{
		/// <summary>The additive scene holding the selection zone.</summary>
		public const string ZoneScene = "ArenaCharacterSelection";

		/// <summary>The rows of the arena's list, as many as ArenaMenuUI shows (MAX_RIVALS).</summary>
		private const int Rows = 10;

		/// <summary>The heroes of a team: a row's portraits, the defense's selected heroes, the zone's slots.</summary>
		private const int Team = 4;

		/// <summary>Scene 1's arena parts, made before the scene filler fills the rest.</summary>
		public static void Build(TaskManager manager)
		{
			ArenaMenuUI arena = Game.Root<ArenaMenuUI>();
			var title = Game.CreateChild<ArenaMenuTitleWidget>(arena, "titleWidget");
			BattleSceneBuilder.Set(title, "avatar", Game.CreateChild<AvatarWidget>(title, "avatar"));
			BattleSceneBuilder.Set(arena, "titleWidget", title);
			BattleSceneBuilder.Set(arena, "playerEntries", Enumerable.Range(0, Rows).Select(i => Row(arena, "Rival" + i)).ToArray());

			var group = Game.CreateChild<ToggleGroup>(arena, "selectionButtons");
			BattleSceneBuilder.Set(arena, "selectionButtons", group);
			BattleSceneBuilder.Set(arena, "matchButton", Toggle(group, "RivalsToggle", arena.ShowRivals));
			Toggle(group, "RankingToggle", arena.ShowRanking);
			Toggle(group, "DefenseToggle", arena.OpenSetDefenseMenu);
			var reload = Game.CreateChild<ReloadRivalsWidget>(arena, "reloadWidget");
			Game.CreateChild<Button>(reload, "ReloadButton").onClick.AddListener(arena.LoadNewRivals);
			BattleSceneBuilder.Set(arena, "reloadWidget", reload);

			SetDefenseMenu defense = Game.Root<SetDefenseMenu>();
			BattleSceneBuilder.Set(defense, "characterInfoWidgetPrefab", Game.CreateChild<CharacterInfoWidget>(SceneFiller.Prefabs(defense), "characterInfoWidgetPrefab").gameObject);
			BattleSceneBuilder.Set(defense, "selectedCharactersInfoWidget", Enumerable.Range(0, Team).Select(i => Hidden(Game.CreateChild<CharacterInfoWidget>(defense, "Selected" + i))).ToArray());

			Game.CreateChild<TaskLoadArenaCharacterSelectionZone>(manager, "TaskLoadArenaCharacterSelectionZone").sceneName = ZoneScene;
		}

		/// <summary>The selection zone's scene: the tagged zone with its slots, each a 3D button.</summary>
		public static void SelectionZone()
		{
			var zone = Game.Create<CharacterSelectionManager>("ArenaCharacterSelectionZone");
			zone.gameObject.tag = "ArenaCharacterSelectionZone";
			for (int i = 0; i < Team; i++)
			{
				var slot = Game.CreateChild<CharacterSelectionPlaceholder>(zone, "Slot" + i);
				BattleSceneBuilder.Set(slot, "button3d", slot.gameObject.AddComponent<Button3D>());
				zone.teamPlaceholders.Add(slot.gameObject);
			}
		}

		/// <summary>A rival row: a button on the whole row, its own avatar, and its heroes' portraits.</summary>
		private static PlayerArenaEntry Row(Component parent, string name)
		{
			var row = Game.CreateChild<PlayerArenaEntry>(parent, name);
			var button = row.gameObject.AddComponent<Button>();
			button.onClick.AddListener(row.SetSelected);
			BattleSceneBuilder.Set(row, "button", button);
			BattleSceneBuilder.Set(row, "avatar", Game.CreateChild<AvatarWidget>(row, "avatar"));
			BattleSceneBuilder.Set(row, "infoWidgets", Enumerable.Range(0, Team).Select(i => Game.CreateChild<CharacterInfoWidget>(row, "Hero" + i)).ToArray());
			return row;
		}

		private static Toggle Toggle(ToggleGroup group, string name, UnityAction<bool> onValueChanged)
		{
			var toggle = Game.CreateChild<Toggle>(group, name);
			toggle.group = group;
			toggle.onValueChanged.AddListener(onValueChanged);
			return toggle;
		}

		private static T Hidden<T>(T component) where T : Component
		{
			component.gameObject.SetActive(false);
			return component;
		}
	}
}

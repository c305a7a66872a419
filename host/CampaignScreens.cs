// The host's part: scene 1's campaign screens (map, chapter, team selection), as the scene file would hold them.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.UI;

namespace Host
{
	/// <summary>
	/// The campaign map's chapter and temple cards, the chapter's level map with its nodes, difficulty and go
	/// buttons, progress bars and enemy and reward slots, and team selection's grids, hero card, enemy cards and
	/// fight button. The team's slots come from the selection zone scene.
	/// </summary>
	public static class CampaignScreens
	{
		private const int ChapterCards = 3, TempleCards = 1, LevelNodes = 5, EnemyCards = 5;

		/// <summary>Fills the campaign menus that Screens made; runs before the scene filler.</summary>
		public static void Build()
		{
			Map(Game.Root<MapMenuUI>());
			Chapter(Game.Root<ChapterMenuUI>());
			Selection(Game.Root<BattleCharacterSelectionMenu>());
		}

		/// <summary>The cards: each is its own button, showing the chapter's or temple's name.</summary>
		private static void Map(MapMenuUI map)
		{
			var chapters = (List<CampaingCardWidget>)BattleSceneBuilder.Get(map, "campaingCards");
			for (int i = 1; i <= ChapterCards; i++)
			{
				CampaingCardWidget card = Game.CreateChild<CampaingCardWidget>(map, "ChapterCard" + i);
				BattleSceneBuilder.Set(card, "GoButton", BattleSceneBuilder.Button(card.gameObject, card.OnButtonClicked));
				chapters.Add(card);
			}
			var temples = (List<TempleCardWidget>)BattleSceneBuilder.Get(map, "templesCards");
			for (int i = 1; i <= TempleCards; i++)
			{
				TempleCardWidget card = Game.CreateChild<TempleCardWidget>(map, "TempleCard" + i);
				BattleSceneBuilder.Button(card.gameObject, card.OnButtonClicked);
				temples.Add(card);
			}
		}

		/// <summary>
		/// The chapter: the first level map in the scroll grid and the prefab of the next ones, the difficulty
		/// buttons, the go button, both progress bars and the prefabs of the enemy and reward slots.
		/// </summary>
		private static void Chapter(ChapterMenuUI chapter)
		{
			GameObject grid = Game.CreateChild<GridLayoutGroup>(chapter, "scrollGrid").gameObject;
			BattleSceneBuilder.Set(chapter, "scrollGrid", grid);
			chapter.levelMapList.Add(LevelMap(grid.transform, "LevelMap0"));
			BattleSceneBuilder.Set(chapter, "mapPrefab", LevelMap(SceneFiller.Prefabs(chapter), "mapPrefab").gameObject);
			Difficulty(chapter, "easyButton", RingsGameStaticModel.DIFFICULT_TYPE.EASY);
			Difficulty(chapter, "normalButton", RingsGameStaticModel.DIFFICULT_TYPE.MEDIUM);
			Difficulty(chapter, "hardButton", RingsGameStaticModel.DIFFICULT_TYPE.HARD);
			BattleSceneBuilder.Button(BattleSceneBuilder.Child(chapter.transform, "GoButton"), chapter.GoToBattle);
			foreach (string bar in new[] { "progressNormal", "progressUltraWide" })
			{
				GameObject progress = BattleSceneBuilder.Child(chapter.transform, bar);
				Game.CreateChild<TextMeshProUGUI>(Game.CreateChild<Image>(progress.transform, "CurrentProgressImage"), "CurrentProgressValueText");
				BattleSceneBuilder.Set(chapter, bar, progress);
			}
			Transform prefabs = SceneFiller.Prefabs(chapter);
			BattleSceneBuilder.Set(chapter, "enemySlotWidget", Slot(prefabs, "enemySlotWidget", "EnemyIconImage"));
			BattleSceneBuilder.Set(chapter, "characterRewardWidget", Slot(prefabs, "characterRewardWidget", "CharacterIconImage"));
			BattleSceneBuilder.Set(chapter, "itemRewardWidget", Slot(prefabs, "itemRewardWidget", "ItemIconImage", "ItemIconRarity", "Frame"));
		}

		/// <summary>A level map of four nodes after its first (the first map uses all five), alternating sides of the path.</summary>
		private static LevelMapWidget LevelMap(Transform parent, string name)
		{
			GameObject go = BattleSceneBuilder.Child(parent, name);
			LevelMapWidget map = go.AddComponent<LevelMapWidget>();
			for (int i = 0; i < LevelNodes; i++)
			{
				EnterLevelWidget node = Game.CreateChild<EnterLevelWidget>(map, "LevelNode" + i);
				BattleSceneBuilder.Set(node, "button", node.gameObject.AddComponent<Button>());
				BattleSceneBuilder.Set(node, "isLeft", i % 2 == 0);
				map.enterLevelWidgets.Add(node);
			}
			return map;
		}

		/// <summary>A difficulty button of the chapter, choosing its difficulty.</summary>
		private static void Difficulty(ChapterMenuUI chapter, string field, RingsGameStaticModel.DIFFICULT_TYPE difficulty)
		{
			DifficultyButtonWidget widget = Game.CreateChild<DifficultyButtonWidget>(chapter, field);
			BattleSceneBuilder.Set(widget, "button", BattleSceneBuilder.Button(widget.gameObject, () => chapter.SetDifficulty(difficulty)));
			BattleSceneBuilder.Set(chapter, field, widget);
		}

		/// <summary>A slot prefab holding the images its menu finds by name.</summary>
		private static GameObject Slot(Transform prefabs, string name, params string[] images)
		{
			GameObject slot = BattleSceneBuilder.Child(prefabs, name);
			foreach (string image in images)
				Game.CreateChild<Image>(slot.transform, image);
			return slot;
		}

		/// <summary>Team selection: the hero card prefab for its grids, the enemies' cards, whose portraits take no touch, and the fight button.</summary>
		private static void Selection(BattleCharacterSelectionMenu selection)
		{
			BattleSceneBuilder.Set(selection, "characterWidget", Game.CreateChild<CharacterInfoWidget>(SceneFiller.Prefabs(selection), "characterWidget").gameObject);
			var enemies = (List<CharacterInfoWidget>)BattleSceneBuilder.Get(selection, "enemyCharacters");
			for (int i = 0; i < EnemyCards; i++)
			{
				CharacterInfoWidget card = Game.CreateChild<CharacterInfoWidget>(selection, "EnemyCharacter" + i);
				Image portrait = Game.CreateChild<Image>(card, "portraitSprite");
				portrait.raycastTarget = false;
				BattleSceneBuilder.Set(card, "portraitSprite", portrait);
				enemies.Add(card);
			}
			BattleSceneBuilder.Set(selection, "fightButton", BattleSceneBuilder.Button(BattleSceneBuilder.Child(selection.transform, "fightButton"), selection.OnEnterButtonClick));
		}

	}
}

/*
 * Starts the game into the Game scene and reads the RingsGameStaticModel that the login filled
 * from the server. It checks zone keys in order, levels grouped by zone and difficulty, temples
 * found by id, and one level's cost and waves.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.corebase;
using Zaltanix.Rings.Base;
using Zenject;

public class ZoneLevelTests
{
	private static RingsGameStaticModel StaticModel()
	{
		Game.Start();
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 3f));
		return (RingsGameStaticModel)ProjectContext.Instance.Container.Resolve<IGameStaticModel>();
	}

	[Fact]
	public void TheLoginBringsTheZonesTheirLevelsByDifficultyAndTheTemples()
	{
		RingsGameStaticModel model = StaticModel();

		Assert.Equal(new List<string> { "CHAPTER1", "CHAPTER2", "TEMPLE_FIRE" }, model.GetZoneModelKeys());
		Assert.Equal(3, model.GetZoneModelCount());
		Assert.Equal(new List<string> { "CHAPTER1_EASY_1", "CHAPTER1_EASY_2" },
			model.GetZoneLevelModelKeysByZoneAndDifficult("CHAPTER1", RingsGameStaticModel.DIFFICULT_TYPE.EASY));
		Assert.Equal(new List<string> { "CHAPTER1_MEDIUM_1" },
			model.GetZoneLevelModelKeysByZoneAndDifficult("CHAPTER1", RingsGameStaticModel.DIFFICULT_TYPE.MEDIUM));
		// A difficulty without levels gives an empty list, not null.
		Assert.Empty(model.GetZoneLevelModelKeysByZoneAndDifficult("CHAPTER1", RingsGameStaticModel.DIFFICULT_TYPE.HARD));
		Assert.Equal("TEMPLE_FIRE", model.GetTempleById("TEMPLE_FIRE").id);
	}

	[Fact]
	public void AZoneLevelListsOnlyItsWavesThatHaveCharacters()
	{
		ZoneLevelModel level = StaticModel().GetZoneLevelModel("CHAPTER1_EASY_2");

		Assert.Equal(5, level.cost);
		// Waves without characters are left out, leaving 2. The level list runs alongside the
		// character list, one entry per character.
		var waves = level.GetWavesData();
		Assert.Equal(2, waves.Count);
		Assert.Equal(new[] { "SLIME_W", "SLIME_W" }, waves[0].waveCharacters);
		Assert.Equal(new[] { "1", "2" }, waves[0].waveLevels);
		Assert.Equal(new[] { "GOLEM_W" }, waves[1].waveCharacters);
	}
}

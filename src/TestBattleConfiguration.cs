/*
 * Data for a test battle, created as an asset from the editor's create menu. It holds the local
 * characters by id and level, plus a list of waves, each with a terrain section, enemy characters
 * and a boss index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ConfigTestBattle", menuName = "Zaltanix/CreateTestBattleConfiguration", order = 1)]
public class TestBattleConfiguration : ScriptableObject
{
    public List<TestCharacterConfiguration> localCharacters = new List<TestCharacterConfiguration>();
    public List<TestBattleWaveConfiguration> battleWaves = new List<TestBattleWaveConfiguration>();
}

[System.Serializable]
public class TestBattleWaveConfiguration
{
    public int battleTerrainSection;
    public List<TestCharacterConfiguration> enemyCharacters = new List<TestCharacterConfiguration>();
    /// <summary>
    /// Defaults to -1, which matches no position in enemyCharacters.
    /// </summary>
    public int bossIndex = -1;
}

[System.Serializable]
public class TestCharacterConfiguration
{
	public string id;
	public int level;
}

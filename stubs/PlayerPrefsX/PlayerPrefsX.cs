// Stand-in for the PlayerPrefsX script: arrays kept in PlayerPrefs, one string per array.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetStringArray(string key, string[] stringArray)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray));
		return true;
	}

	/// <summary>The array kept under the key, or an empty one.</summary>
	public static string[] GetStringArray(string key)
	{
		return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) : new string[0];
	}
}

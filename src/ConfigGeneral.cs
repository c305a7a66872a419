/*
 * Turns numeric server error codes into localization keys and holds app-wide values shared through
 * static fields rather than any instance.
 */
using Core.DomainObject;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// All configurations with general character values, as network, errors, or other general stuff
/// </summary>
public class ConfigGeneral : MonoBehaviour 
{
    public static float aspectRatio;
    public static bool IsSoundEnabled = true;

	static public string GetErrorKey(int _errorCode)
	{
		string key = string.Empty;

		// Each case compares against a PhotonLordsError member cast to int; codes not listed fall
		// through and leave the key empty, so an empty string is returned.
		switch (_errorCode)
		{
			case (int)PhotonLordsError.UPGRADE_CHARACTER_INVALIDINSTANCEID: key = "CharacterInvalidInstanceId"; break;
			case (int)PhotonLordsError.CHARACTER_MAX_RARITY_REACHED: key = "CharacterMaxRarityReached"; break;
			case (int)PhotonLordsError.CHARACTER_INVALID_DEFINITION: key = "CharacterInvalidDefinition"; break;
			case (int)PhotonLordsError.ITEM_USE_NO_QUANTITY: key = "ItemsNoQuantity"; break;
			case (int)PhotonLordsError.UPGRADE_CHARACTER_MAXLEVEL: key = "CharacterMaxLevelNeeded"; break;
			case (int)PhotonLordsError.UPGRADE_CHARACTER_RESOURCES: key = "CharacterNoResources"; break;
		}

		// Keys come back uppercased, so ITEM_USE_NO_QUANTITY yields ITEMSNOQUANTITY.
		return key.ToUpper ();
	}
}

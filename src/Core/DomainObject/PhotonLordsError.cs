using zaltanix;

namespace Core.DomainObject
{
    /// <summary>
    /// Error codes of character upgrades and item use, as the server and CharacterSystem report them.
    /// </summary>
    public enum PhotonLordsError
    {
        UPGRADE_CHARACTER_INVALIDINSTANCEID = ErrorCodes.CharacterInvalidInstanceId,
        CHARACTER_MAX_RARITY_REACHED = ErrorCodes.CharacterMaxRarityReached,
        CHARACTER_INVALID_DEFINITION = ErrorCodes.CharacterInvalidDefinition,
        ITEM_USE_NO_QUANTITY = ErrorCodes.ItemsNoQuantity,
        UPGRADE_CHARACTER_MAXLEVEL = ErrorCodes.CharacterMaxLevelNeeded,
        UPGRADE_CHARACTER_RESOURCES = ErrorCodes.CharacterNoResources
    }
}

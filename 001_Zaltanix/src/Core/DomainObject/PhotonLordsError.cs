using zaltanix;

namespace Core.DomainObject
{
    /// <summary>
    /// Error codes of character upgrades and item use, as the server and CharacterSystem report them.
    /// </summary>
    public enum PhotonLordsError
    {
        UPGRADE_CHARACTER_INVALIDINSTANCEID = ErrorCodes.CharacterInvalidInstanceId,
        CHARACTER_MAX_RARITY_REACHED,
        CHARACTER_INVALID_DEFINITION,
        ITEM_USE_NO_QUANTITY,
        UPGRADE_CHARACTER_MAXLEVEL,
        UPGRADE_CHARACTER_RESOURCES
    }
}

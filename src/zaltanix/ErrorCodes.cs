/*
 * Plain integer constants grouped by hundreds: 0 to 2 are general, then 100 items, 200 buildings,
 * 300 characters, 400 skills and 500 spins.
 */
namespace zaltanix
{
    /// <summary>
    /// The error codes that the server's replies and the game's systems share, by domain.
    /// </summary>
    public static class ErrorCodes
    {
        public const int None = 0;
        public const int ResultCallError = 1;
        public const int ClientVersionRequireUpdate = 2;

        public const int ItemsNoQuantity = 100;

        /// <summary>
        /// BuildingSystem reports success with BuildingsNone (200), not None, so its callers must
        /// compare against this constant.
        /// </summary>
        public const int BuildingsNone = 200;
        public const int BuildingsNotFound = 201;
        public const int BuildingsTemplateNotFound = 202;
        public const int BuildingsAlreadyExists = 203;
        public const int BuildingsInvalidLevel = 204;
        public const int BuildingsMaxLevel = 205;
        public const int BuildingsAlreadyBuilding = 206;
        public const int BuildingsNotBuilding = 207;
        /// <summary>
        /// FinishBuild returns this while the running build still has seconds left.
        /// </summary>
        public const int BuildingsBuildNotFinished = 208;
        public const int BuildingsNotEnoughResources = 209;
        /// <summary>
        /// Returned when the premium total, including a build cost paid in the premium resource
        /// itself, exceeds what the player holds.
        /// </summary>
        public const int BuildingsNotEnoughPremium = 210;
        public const int BuildingsNotProducing = 211;
        public const int BuildingsAlreadyBoosted = 212;

        public const int CharacterNone = 300;
        public const int CharacterInvalidInstanceId = 301;
        public const int CharacterMaxRarityReached = 302;
        public const int CharacterInvalidDefinition = 303;
        public const int CharacterMaxLevelNeeded = 304;
        public const int CharacterNoResources = 305;

        public const int SkillsNotUpgradable = 400;
        public const int SkillResourceNoQuantity = 401;
        public const int SkillsSourceItemNotFound = 402;

        public const int SpinNotFound = 500;
        public const int SpinNotActive = 501;
        public const int SpinInvalidDate = 502;
        public const int SpinNotEnoughResources = 503;
    }
}

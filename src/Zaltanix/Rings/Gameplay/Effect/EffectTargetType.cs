/*
 * Effect target choices: OWN, TEAM or ENEMY, with _ALL, _RND and CUSTOM variants.
 */
namespace Zaltanix.Rings.Gameplay.Effect
{
	public enum EffectTargetType
	{
		OWN,
		TEAM,
		TEAM_ALL,
		ENEMY,
		ENEMY_ALL,
		TEAM_RND,
		ENEMY_RND,
		CUSTOM
		
	}
}

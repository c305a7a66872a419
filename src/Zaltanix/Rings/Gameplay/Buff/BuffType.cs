/*
 * BuffType separates buffs from debuffs. EffectType lists effect kinds: mostly paired _BUFF and
 * _DEBUFF stat entries, plus DAMAGE, turn, revive, stun, cleanse and the PROVOKED/PROVOKER pair.
 */
namespace Zaltanix.Rings.Gameplay.Buff
{
	public enum BuffType
	{
		BUFF,
		DEBUFF
	}

	public enum EffectType
	{
		DAMAGE,
		DEFENSE_BUFF,
		DEFENSE_DEBUFF,
		MAGIC_DEFENSE_BUFF,
		MAGIC_DEFENSE_DEBUFF,
		ATTACK_BUFF,
		ATTACK_DEBUFF,
		AGILITY_BUFF,
		AGILITY_DEBUFF,
		BARRIER_BUFF,
		BARRIER_DEBUFF,
		INTELLIGENCE_BUFF,
		INTELLIGENCE_DEBUFF,
		SLEEP_BUFF,
		SLEEP_DEBUFF,
		INMUNITY_BUFF,
		INMUNITY_DEBUFF,
		CONFUSION_BUF,
		CONFUSION_DEBUFF,
		DEFERRED_DAMAGE_BUFF,
		DEFERRED_DAMAGE_DEBUFF,
		POISON_DEBUFF,
		HEALTH_BUFF,
		MISC,
		CLEAN_BUFF,
		CLEAN_DEBUFF,
		TURN_EXTRA,
		TURN_PROGRESS,
		REVIVE,
		DIRECT_STAT_CHANGE,
		STUN,

        //Provoke/Redirect
        PROVOKED,
        PROVOKER
	}
}

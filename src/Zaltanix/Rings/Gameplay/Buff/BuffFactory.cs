/*
 * Builds Buff objects from an effect type. CreateBuff picks a StatModifier from the given factory
 * through one switch over EffectType, while CreateBuffFromStatModifier takes a modifier the caller
 * has already built. Both then set the repeat-every-turn flag by the same rule and hand everything
 * to the Buff constructor, which classes the buff as buff or debuff from the enum name. Nothing is
 * applied to the character here; the modifier only takes effect once the Buff is initialized or
 * executed by the buff controller.
 */
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.RPG;
using Zaltanix.RPG.Stats;
using UnityEngine;

namespace Zaltanix.Rings.Gameplay.Buff
{
    /// <summary>
    /// Maps each EffectType to the StatModifier it carries, and marks only poison as repeating
    /// every turn.
    /// </summary>
    public static class BuffFactory
    {

        /// <summary>
        /// _amount is used only by the HP, stun and provoke effects, and _amountInPercentage only
        /// by HEALTH_BUFF. Stat buffs and debuffs always use ConfigGameplay.BASE_STAT_MODIFIER, and
        /// flag effects use 1.
        /// </summary>
        public static Buff CreateBuff(
            StatModifierFactory statFactory,
            RingsBattleCharacterController _characterController,
            EffectType _effectType,
            int _duration,
            int _initialDelay,
            int _cooldown,
            float _amount,
            bool _amountInPercentage)
        {
            // Every switch branch assigns this, including default, so it is always set by the time
            // the Buff is constructed at the end.
            StatModifier statModifier;

            // Stat effects follow one pattern: a buff uses CreateMultModifier and its debuff uses
            // CreateSubMultModifier, both with ConfigGameplay.BASE_STAT_MODIFIER. Flag-like
            // effects instead add or subtract a fixed 1. Only the HP effects pass true as the last
            // argument; every other branch passes false.
            switch (_effectType)
            {
                case EffectType.AGILITY_BUFF:
                    statModifier = statFactory.CreateMultModifier(RingsStatType.AGI, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.AGILITY_DEBUFF:
                    statModifier = statFactory.CreateSubMultModifier(RingsStatType.AGI, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.ATTACK_BUFF:
                    statModifier = statFactory.CreateMultModifier(RingsStatType.ATK, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.ATTACK_DEBUFF:
                    statModifier = statFactory.CreateSubMultModifier(RingsStatType.ATK, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.BARRIER_BUFF:
                    // BARRIER_BUFF adds 1 to BARRIER_HP and BARRIER_DEBUFF subtracts 1. They are a
                    // flag pair rather than a scaled stat change.
                    statModifier = statFactory.CreateAddModifier(RingsStatType.BARRIER_HP, string.Empty, 1f, false);
                    break;
                case EffectType.BARRIER_DEBUFF:
                    statModifier = statFactory.CreateSubModifier(RingsStatType.BARRIER_HP, string.Empty, 1f, false);
                    break;
                // This value's name has no "DEBUF" in it, so Buff.IsEffectADebuff classes it as
                // BUFF. CONFUSION_DEBUFF below contains "DEBUF" and is classed as DEBUFF.
                case EffectType.CONFUSION_BUF:
                    statModifier = statFactory.CreateAddModifier(RingsStatType.CONFUSSION, string.Empty, 1f, false);
                    break;
                case EffectType.CONFUSION_DEBUFF:
                    statModifier = statFactory.CreateSubModifier(RingsStatType.CONFUSSION, string.Empty, 1f, false);
                    break;                    
                case EffectType.DEFENSE_BUFF:
                    statModifier = statFactory.CreateMultModifier(RingsStatType.DEF, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.DEFENSE_DEBUFF:
                    statModifier = statFactory.CreateSubMultModifier(RingsStatType.DEF, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.MAGIC_DEFENSE_BUFF:
                    statModifier = statFactory.CreateMultModifier(RingsStatType.MAG_DEF, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.MAGIC_DEFENSE_DEBUFF:
                    statModifier = statFactory.CreateSubMultModifier(RingsStatType.MAG_DEF, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.DEFERRED_DAMAGE_BUFF:
                    // DEFERRED_DAMAGE_BUFF is one of the types the controller lets stack. Several
                    // of these multipliers can therefore be active at once, instead of merging
                    // into one longer buff.
                    statModifier = statFactory.CreateMultModifier(RingsStatType.DEFERRED_DAMAGE, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.DEFERRED_DAMAGE_DEBUFF:
                    statModifier = statFactory.CreateSubMultModifier(RingsStatType.DEFERRED_DAMAGE, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.INMUNITY_BUFF:
                    statModifier = statFactory.CreateAddModifier(RingsStatType.INVULNERABLE, string.Empty, 1f, false);
                    break;
                // Unlike the other flag debuffs, this uses a sub-mult modifier, not a sub
                // modifier.
                case EffectType.INMUNITY_DEBUFF:
                    statModifier = statFactory.CreateSubMultModifier(RingsStatType.INVULNERABLE, string.Empty, 1f, false);
                    break;
                case EffectType.INTELLIGENCE_BUFF:
                    statModifier = statFactory.CreateMultModifier(RingsStatType.INTE, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.INTELLIGENCE_DEBUFF:
                    statModifier = statFactory.CreateSubMultModifier(RingsStatType.INTE, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.POISON_DEBUFF:
                    // Poison takes _amount as a percentage of HP and is applied every turn by
                    // Buff.Execute, so its total loss grows with the duration.
                    statModifier = statFactory.CreateSubMultModifier(StatType.HP, string.Empty, _amount, true);
                    break;
                case EffectType.HEALTH_BUFF:
                    // Heal is either a percentage of HP or a flat amount, depending on the
                    // caller's flag.
                    if (_amountInPercentage)
                    {
                        // HEALTH_BUFF may also stack in the controller. Each instance is built
                        // from the same _amount, so two active heals apply their modifier twice.
                        statModifier = statFactory.CreateMultModifier(StatType.HP, string.Empty, _amount, true);
                    }
                    else
                    {
                        statModifier = statFactory.CreateAddModifier(StatType.HP, string.Empty, _amount, true);
                    }
                    break;
                // SLEEP works as a flag pair, adding or subtracting 1 on the SLEEP stat in the
                // same way as barrier and confusion.
                case EffectType.SLEEP_BUFF:
                    statModifier = statFactory.CreateAddModifier(RingsStatType.SLEEP, string.Empty, 1f, false);
                    break;
                case EffectType.SLEEP_DEBUFF:
                    statModifier = statFactory.CreateSubModifier(RingsStatType.SLEEP, string.Empty, 1f, false);
                    break;
                case EffectType.CLEAN_BUFF:
                    // CLEAN_BUFF targets StatType.NONE rather than a Rings stat. It still gets the
                    // standard BASE_STAT_MODIFIER multiplier, and it counts as a BUFF by name.
                    statModifier = statFactory.CreateMultModifier(StatType.NONE, string.Empty, ConfigGameplay.BASE_STAT_MODIFIER, false);
                    break;
                case EffectType.DAMAGE:
                    // DAMAGE and REVIVE use the same modifier shapes as poison and the percentage
                    // heal, with _amount and the true flag. They are not repeating, so each is
                    // applied once in Initialize and removed on expiry.
                    statModifier = statFactory.CreateSubMultModifier(StatType.HP, string.Empty, _amount, true);
                    break;
                case EffectType.REVIVE:
                    statModifier = statFactory.CreateMultModifier(StatType.HP, string.Empty, _amount, true);
                    break;
                case EffectType.STUN:
                    // STUN, PROVOKED and PROVOKER pass _amount directly as an added value on their
                    // flag stats, so the caller decides the size, unlike the fixed 1 used by the
                    // other flags.
                    statModifier = statFactory.CreateAddModifier(RingsStatType.STUNNED, string.Empty, _amount, false);
                    break;
                case EffectType.PROVOKED:
                    statModifier = statFactory.CreateAddModifier(RingsStatType.PROVOKED, string.Empty, _amount, false);
                    break;
                case EffectType.PROVOKER:
                    statModifier = statFactory.CreateAddModifier(RingsStatType.PROVOKER, string.Empty, _amount, false);
                    break;
                // Unknown effects still produce a working Buff with a zero HP add modifier, so
                // callers get a harmless object instead of null.
                default:
                    Debug.LogError("BUFF NOT DEFINED FOR THE EFFECT " + _effectType);
                    statModifier = statFactory.CreateAddModifier(StatType.HP, string.Empty, 0f, false);
                    break;
            }

            // Only poison repeats every turn. HEALTH_BUFF and DAMAGE are applied once when added
            // and removed when they expire.
            bool executeEveryTurn = true;
            // Worked example for poison with duration 3 and delay 0. Initialize skips it. Execute
            // then counts 3 to 2 and applies, 2 to 1 and applies, and 1 to 0, where
            // ExecuteLastTime applies once more. That gives exactly 3 HP losses.
            if (_effectType != EffectType.POISON_DEBUFF)
            {
                executeEveryTurn = false;
            }

            // _cooldown is stored on the Buff and exposed by its Cooldown property. The Buff code
            // itself does not read it when executing.
            return new Buff(_characterController, _effectType, statModifier, _duration, _initialDelay, _cooldown, executeEveryTurn);
        }


        /// <summary>
        /// The caller supplies the modifier itself. _amount and _amountInPercentage are accepted
        /// but not used here.
        /// </summary>
        public static Buff CreateBuffFromStatModifier(
            StatModifier _statModifier,
            RingsBattleCharacterController _characterController,
            EffectType _effectType,
            int _duration,
            int _initialDelay,
            int _cooldown,
            float _amount,
            bool _amountInPercentage)
        {
            // This repeats the rule in CreateBuff. If the set of repeating effects changes, both
            // places must change together, or buffs built from a ready modifier will repeat
            // differently.
            bool executeEveryTurn = true;
            if (_effectType != EffectType.POISON_DEBUFF)
            {
                executeEveryTurn = false;
            }

            // Whatever modifier the caller passes is stored as is. Its type and value are never
            // checked against _effectType, so the effect type only drives the buff/debuff class,
            // stacking and repetition.
            return new Buff(_characterController, _effectType, _statModifier, _duration, _initialDelay, _cooldown, executeEveryTurn);
        }
    }
}

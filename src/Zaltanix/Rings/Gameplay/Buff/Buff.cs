/*
 * Keeps timed stat effects on a battle character and ticks them once per turn. A Buff wraps one
 * StatModifier in one of two modes: applied once when added and removed on expiry, or reapplied on
 * every tick. BuffController holds a character's list. Callers check CanIAddThisBuff before
 * AddBuff, which runs Initialize. UpdateBuffs then ticks each entry, and the RemoveBuff region
 * clears entries early through the same final step used on expiry.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.Utils;
using Zaltanix.RPG.Stats;

namespace Zaltanix.Rings.Gameplay.Buff
{
    public class Buff
    {

        RingsBattleCharacterController character;
        /// <summary>
        /// Set once by the constructor; its name also decides buffType, because any name containing
        /// DEBUF, in any case, counts as a debuff.
        /// </summary>
        EffectType effectType;
        StatModifier statModifier;
        /// <summary>
        /// Reactive so that subscribers to Duration see every decrement, extension and forced
        /// zeroing.
        /// </summary>
        ReactiveProperty<int> duration = new ReactiveProperty<int>();
        /// <summary>
        /// Turns that Execute consumes before duration begins to count down.
        /// </summary>
        int initialDelay;
        BuffType buffType;
        /// <summary>
        /// Stored and exposed only; nothing in this class reads it.
        /// </summary>
        int cooldown;
        /// <summary>
        /// When true the modifier lands on each tick; when false it is applied once in Initialize
        /// and taken off in ExecuteLastTime.
        /// </summary>
        bool executeEveryTurn;

        public Buff(RingsBattleCharacterController _character, EffectType _effectType, StatModifier _statModifier, int _duration, int _initialDelay, int _cooldown, bool _executeEveryTurn)
        {
            character = _character;
            effectType = _effectType;
            statModifier = _statModifier;
            duration.Value = _duration;
            initialDelay = _initialDelay;
            cooldown = _cooldown;
            executeEveryTurn = _executeEveryTurn;
            if (IsEffectADebuff(effectType))
            {
                buffType = BuffType.DEBUFF;
            }
            else
            {
                buffType = BuffType.BUFF;
            }
        }

        public EffectType EffectType
        {
            get
            {
                return effectType;
            }
        }

        public StatModifier StatModifier
        {
            get
            {
                return statModifier;
            }
        }

        public int InitialDelay
        {
            get
            {
                return initialDelay;
            }
        }

        public int DurationValue
        {
            get
            {
                return duration.Value;
            }
        }

        public IObservable<int> Duration
        {
            get
            {
                return duration.AsObservable<int>();
            }
        }


        public BuffType BuffType
        {
            get
            {
                return buffType;
            }
        }

        /// <summary>
        /// Only ever raises duration, never lowers it, so an existing 2 merged with a new 4 becomes
        /// 4, while a new 1 changes nothing.
        /// </summary>
        public void GetHighestDuration(Buff newBuff)
        {
            if (newBuff.duration.Value > duration.Value)
            {
                duration.Value = newBuff.duration.Value;
            }
        }

        public int Cooldown
        {
            get
            {
                return cooldown;
            }
        }

        public bool ExecuteEveryTurn
        {
            get
            {
                return executeEveryTurn;
            }
        }

        /// <summary>
        /// Only one-shot buffs touch the character here; per-turn buffs first act on the first
        /// Execute after any delay.
        /// </summary>
        public void Initialize()
        {
            if (!executeEveryTurn)
            {
                Debug.Log("#Buff#  BUFF INITIALIZED APPLIED TO " + character.view.name + "  Type  " + effectType + "  STAT " + statModifier.type + "   VALUE " + statModifier.GetValue());
                character.ApplyStatModifier(statModifier);
            }
        }

        /// <summary>
        /// Returns true only on the tick that expires the buff, so the caller knows to drop it.
        /// </summary>
        public bool Execute()
        {
            // A delay tick returns early without touching duration, so an initial delay of 1 and a
            // duration of 2 need three calls to expire.
            if (initialDelay > 0)
            {
                initialDelay--;
                return false;
            }
            duration.Value--;
            // A starting duration of 0 or less expires on the first counted tick. With a duration
            // of 3 in per-turn mode, the ticks take it to 2 and 1 and apply the modifier each
            // time, then reach 0 and apply it a third time in ExecuteLastTime.
            if (duration.Value <= 0)
            {
                ExecuteLastTime();
                return true;
            }
            else
            {
                if (executeEveryTurn)
                {
                    float statValueBefore = character.GetStatValue(StatType.HP);
                    character.ApplyStatModifier(statModifier);
                    float statValueAfter = character.GetStatValue(StatType.HP);
                    // Logs HP before and after the modifier, whatever stat the modifier targets.
                    Debug.Log("#Buff#  BUFF TURN APPLIED TO " + character.ID + "  Type  " + effectType + "  STAT " + statModifier.type + "   VALUE " + statModifier.GetValue() + "    FROM " + statValueBefore + "   TO " + statValueAfter);
                }
            }
            return false;
        }

        void ExecuteLastTime()
        {
            if (executeEveryTurn)
            {
                character.ApplyStatModifier(statModifier);
            }
            else
            {
                character.RemoveStatModifier(statModifier);
            }
        }

        /// <summary>
        /// Forces duration to 0 so that observers see the end, then runs the same final step as
        /// natural expiry, without regard to any remaining delay.
        /// </summary>
        public void RemoveBuff()
        {
            duration.Value = 0;
            ExecuteLastTime();
        }


        public static bool IsEffectADebuff(EffectType effectType)
        {
            if (effectType.ToString().ToUpper().Contains("DEBUF"))
            {
                return true;
            }
            return false;
        }

    }

    public class BuffController
    {

        List<Buff> buffs;

        public BuffController()
        {
            buffs = new List<Buff>();
        }

        public List<Buff> GetBuffs()
        {
            return buffs;
        }

        /// <summary>
        /// Expired buffs are gathered first and removed after the loop, so the list is not changed
        /// while it is being indexed.
        /// </summary>
        public void UpdateBuffs()
        {
            List<Buff> buffsToRemove = new List<Buff>();
            for (int i = 0; i < buffs.Count; i++)
            {
                if (buffs[i].Execute())
                {
                    buffsToRemove.Add(buffs[i]);
                }
            }

            for (int i = 0; i < buffsToRemove.Count; i++)
            {
                DeleteBuff(buffsToRemove[i]);
            }
        }

        /// <summary>
        /// Does no duplicate check itself; stacking rules live in CanIAddThisBuff.
        /// </summary>
        public void AddBuff(Buff buff)
        {
            buff.Initialize();
            buffs.Add(buff);
        }

        public void DeleteBuff(Buff buff)
        {
            buffs.Remove(buff);
        }

        //Successful buff with no duration
        public void CreateApplyDirectBuff(RingsBattleCharacterController from, SkillResultTarget skillResultTarget)
        {
            from.ApplyStatModifier(skillResultTarget.statModifier);
        }

        /// <summary>
        /// Has a side effect. For a non-stackable type already present, the existing entry takes
        /// the longer duration and false is returned, so the new buff is merged rather than added.
        /// Only the first entry with a matching type is examined.
        /// </summary>
        public bool CanIAddThisBuff(Buff buff)
        {
            //If already has the buff we need to check if the duration should be increased

            foreach (Buff currentBuff in buffs)
            {

                if (currentBuff.EffectType == buff.EffectType)
                {
                    if (CanIHaveMoreThanOneBuff(buff.EffectType))
                    {
                        return true;
                    }
                    else
                    {
                        if (buff.DurationValue > currentBuff.DurationValue)
                        {
                            currentBuff.GetHighestDuration(buff);
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// These three effect types may exist as several independent entries at once.
        /// </summary>
        public bool CanIHaveMoreThanOneBuff(EffectType effectType)
        {
            if (effectType == EffectType.POISON_DEBUFF || effectType == EffectType.HEALTH_BUFF || effectType == EffectType.DEFERRED_DAMAGE_BUFF)
            {
                return true;
            }
            return false;
        }

        #region RemoveBuff

        /// <summary>
        /// The local variable is the same list as the field, so buffs[i] and this.buffs[i] name the
        /// same element. Because amount is decremented before it is checked, an amount of zero or
        /// less still removes one matching buff.
        /// </summary>
        public void RemoveRandomBuffs(int amount, BuffType buffType)
        {
            List<Buff> buffs = this.buffs;
            RingsUtils.ShuffleList<Buff>(buffs);
            List<Buff> buffsToRemove = new List<Buff>();
            for (int i = 0; i < buffs.Count; i++)
            {
                if (buffs[i].BuffType == buffType)
                {
                    buffsToRemove.Add(this.buffs[i]);
                    amount--;
                    if (amount <= 0)
                    {
                        break;
                    }
                }

            }
            // Each chosen buff runs its final step before leaving the list, so one-shot modifiers
            // are taken off the character.
            foreach (Buff buff in buffsToRemove)
            {
                buff.RemoveBuff();
                this.buffs.Remove(buff);
            }

        }

        /// <summary>
        /// Empties the list without calling each buff's RemoveBuff, unlike the two methods around
        /// it.
        /// </summary>
        public void RemoveAllBuffs()
        {
            this.buffs.Clear();
        }

        /// <summary>
        /// Works like RemoveRandomBuffs, but it matches on the exact effect type instead of the
        /// buff or debuff category.
        /// </summary>
        public void RemoveBuff(int amount, EffectType effectType)
        {
            List<Buff> buffs = this.buffs;
            RingsUtils.ShuffleList<Buff>(buffs);
            List<Buff> buffsToRemove = new List<Buff>();
            for (int i = 0; i < buffs.Count; i++)
            {
                if (buffs[i].EffectType == effectType)
                {
                    buffsToRemove.Add(this.buffs[i]);
                    amount--;
                    if (amount <= 0)
                    {
                        break;
                    }
                }

            }
            foreach (Buff buff in buffsToRemove)
            {
                buff.RemoveBuff();
                this.buffs.Remove(buff);
            }
        }

        #endregion


        #region Check things

        public bool HasBuff(EffectType _type)
        {
            foreach (Buff b in buffs)
            {
                if (b.EffectType == _type)
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasAnyDebuff()
        {
            foreach (Buff b in buffs)
            {
                if (Buff.IsEffectADebuff(b.EffectType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any entry's effect name lacks DEBUF, so it mirrors HasAnyDebuff rather than
        /// reading the stored BuffType.
        /// </summary>
        public bool HasAnyBuff()
        {
            foreach (Buff b in buffs)
            {
                if (!Buff.IsEffectADebuff(b.EffectType))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}

/*
 * Reads the skill level's parameter string once, in the constructor, into hit, which every Execute
 * reuses. Execute drops the dead from the targets, works out each hit's power and chance roll, and
 * counts the kills the landed hits would make. It returns one result per target, and queues the
 * on-death and finishing skills only after all targets are done.
 */
using Zaltanix.Lang;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.Gameplay.Effect
{
    /// <summary>
    /// One hit on each living target, its power taken from a stat of the owner. The parameter of
    /// the skill's level is written "STAT%multiplier%onDeathSkill", where STAT may be "BASE_STAT"
    /// to use the base value; the on-death skill is queued once for each target the hit kills.
    /// </summary>
    public class EffectControllerAttackAndDie : EffectController
    {
        public class AttackAndDieParams
        {
            /// <summary>
            /// Chance in percent, as GetRandomResultSuccess takes it: a Probability entry of 0.75
            /// is stored as 75.
            /// </summary>
            public float probability;
            public StatType stat;
            public float multiplier;
            public string onDeathSkill;
            /// <summary>
            /// BASE only when the stat name had the BASE_ prefix, CURRENT otherwise.
            /// </summary>
            public ConfigGameplay.STATVALUETYPE baseStatValue;

            public AttackAndDieParams(float _probability, StatType _stat, float _multiplier, string _onDeathSkill, ConfigGameplay.STATVALUETYPE _baseStatValue)
            {
                probability = _probability;
                stat = _stat;
                multiplier = _multiplier;
                onDeathSkill = _onDeathSkill;
                baseStatValue = _baseStatValue;
            }
        }

        AttackAndDieParams hit;

        public EffectControllerAttackAndDie(EffectModel _model, int _skillLevel, StatModifierFactory _statFactory) : base(_model, _skillLevel, _statFactory)
        {
            // The clamp makes a level beyond the array use the last entry; the text needs at least
            // one % so that split[1] exists.
            string[] split = model.Parameters[Mathf.Clamp(level, 0, model.Parameters.Length - 1)].Split('%');
            string statName = split[0].ToUpper();
            ConfigGameplay.STATVALUETYPE valueType = ConfigGameplay.STATVALUETYPE.CURRENT;
            // Example: "BASE_ATK%1.5" gives stat ATK read by its base value, multiplier 1.5 and no
            // on-death skill.
            if (statName.StartsWith("BASE_"))
            {
                valueType = ConfigGameplay.STATVALUETYPE.BASE;
                statName = statName.Substring("BASE_".Length);
            }
            float multiplier;
            // A multiplier that does not parse is left at 0, with no error.
            float.TryParse(split[1], out multiplier);
            hit = new AttackAndDieParams(model.Probability[Mathf.Clamp(level, 0, model.Probability.Length - 1)] * 100,
                EnumBaseType.Parse<StatType, Rings.RPG.RingsStatType>(statName), multiplier, split.Length > 2 ? split[2] : string.Empty, valueType);
        }

        public override List<SkillResultTarget> Execute(BattleManager battleManager, RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget)
        {
            Debug.Log("#Effect# <color=yellow>-------- " + effectOwner.ID + "  EXECUTES EFFECT ATTACK AND DIE</color>");
            this.battleManager = battleManager;

            List<RingsBattleCharacterController> targets = GetListOfTargets(skillEffectTarget, effectOwner.ID, battleManager, effectOwner.Owner.team.teamId);
            // The chosen-target case copies the characters as given, with no alive check, so the
            // dead are filtered here.
            CleanDeadCharacters(ref targets);

            List<SkillResultTarget> resultTargets = new List<SkillResultTarget>();
            int killCount = 0;
            foreach (RingsBattleCharacterController target in targets)
            {
                ConfigGameplay.HitPower power = ConfigGameplay.CalculateHitPower(effectOwner, target, hit.stat, hit.multiplier, hit.baseStatValue);
                // The roll is separate from the power: a failed target still gets a result with
                // the power and critical flag, marked FAILED.
                SkillResultSuccess success = GetRandomResultSuccess(hit.probability);
                // Kills are judged from the power before anything lands, since the results are
                // applied later; a failed roll never counts.
                if (success == SkillResultSuccess.SUCCESS && ConfigGameplay.AttackKillsEnemy(power.power, 0, effectOwner.GetElementType(), target))
                {
                    killCount++;
                }
                SkillResultIsCritical critical = power.critical ? SkillResultIsCritical.CRITICAL : SkillResultIsCritical.REGULAR;
                resultTargets.Add(new SkillResultTarget(model.EffectType, target, power.power, false, SkillResultPermanent.NOT_PERMANENT, model.Duration[Mathf.Clamp(level, 0, model.Duration.Length - 1)], 0, 0, 0, success, critical, SkillResultApplyMode.ONCE));
            }

            // Each kill queues the on-death skill once, aimed at the owner alone, so two kills
            // queue it twice.
            for (int i = 0; i < killCount; i++)
            {
                EnqueueOnFinishSkillIfExists(effectOwner, hit.onDeathSkill, new EffectTarget(effectOwner, new List<RingsBattleCharacterController>() { effectOwner }));
            }
            // Queued after the on-death skills, on the targets the effect was given.
            EnqueueOnFinishSkillIfExists(effectOwner, model.SkillWhenFinish, skillEffectTarget);

            return resultTargets;
        }

        /// <summary>
        /// The power of the hit on the target, without the chance roll.
        /// </summary>
        public float CalculateHitPowerToTarget(RingsBattleCharacterController attacker, RingsBattleCharacterController target)
        {
            // Same stat, multiplier and value type as Execute, for any attacker given; the
            // critical flag is dropped.
            return ConfigGameplay.CalculateHitPower(attacker, target, hit.stat, hit.multiplier, hit.baseStatValue).power;
        }
    }
}

/*
 * Runs a chain of attack hits read from one configuration string, where each hit has its own
 * percent chance. The constructor splits the string for the current level on '@' into segments of
 * the form "chance#params". Each chance goes into probabillityList and each parsed parameter set
 * goes into paramList at the same index. Execute walks the chain in order and stops at the first
 * hit whose chance roll fails; each hit that passes runs ExecuteEffect and adds its results.
 * ExecuteEffect doubles each target's power, rolls success, counts kills, and queues the on-death
 * skill on the owner once per kill.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Lang;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.Gameplay.Effect
{
    public class EffectControllerAttackAndDieMultiple : EffectController
    {
        /// <summary>
        /// Parsed parameters for each hit in the chain, in config order; an entry here and the
        /// chance at the same index in probabillityList describe the same hit.
        /// </summary>
        List<EffectControllerAttackAndDie.AttackAndDieParams> paramList = new List<EffectControllerAttackAndDie.AttackAndDieParams>();
        /// <summary>
        /// Percent chance for each hit, 0 to 100, at the same index as its entry in paramList.
        /// </summary>
        List<int> probabillityList = new List<int>();

        public EffectControllerAttackAndDieMultiple(EffectModel _model, int _skillLevel, StatModifierFactory _statFactory) : base(_model, _skillLevel, _statFactory)
        {
            // Picks the parameter string for the skill level; a level above the last entry reuses
            // the last one, e.g. level 5 with three entries reads index 2.
            int levelIndex = Mathf.Clamp(level, 0, model.Parameters.Length - 1);
            string rawParam = model.Parameters[levelIndex];
            //FORMAT for single hit:  2_POW_SCALE_STAT_0.7_BOOMKIN_NE%RECHARGERECHARGE_ENERGY_PER%
            // 20#2_POW_SCALE_STAT_0.7_BOOMKIN_NE%RECHARGERECHARGE_ENERGY_PER%@10#2_TP_SCALE_STAT_1_BOOMKIN_NE%

            string[] rawParamArray = rawParam.Split('@');
            // For "20#A@10#B" this loop adds chances 20 and 10, and paramList gets A then B
            // parsed. Each segment needs a '#', because the second part is indexed directly.
            for(int j = 0; j < rawParamArray.Length; j++)
            {

                string[] rawSubParams = rawParamArray[j].Split('#');
                int prob;
                // If the chance is not a valid integer, it becomes 0, and the hit never passes.
                int.TryParse(rawSubParams[0], out prob);
                probabillityList.Add(prob);

                paramList.Add(ParseParameters(rawSubParams[1]));
            }
            
        }

        /// <summary>
        /// Splits a hit's text on '%' into stat, multiplier and on-death skill name, in that order,
        /// and pairs them with the model's success probability for the level.
        /// </summary>
        protected EffectControllerAttackAndDie.AttackAndDieParams ParseParameters(string rawParam)
        {
            string[] split = rawParam.Split('%');
            int probabilityLevel = Mathf.Clamp(level, 0, model.Probability.Length - 1);
            // Configured probabilities are fractions, so 0.75 becomes 75 here to match the percent
            // scale GetRandomResultSuccess is given.
            float probability = model.Probability[probabilityLevel] * 100;
            StatType stat = StatType.NONE;
            float multiplier = 0;
            string onDeathSkill = "";
            ConfigGameplay.STATVALUETYPE baseStatValue = ConfigGameplay.STATVALUETYPE.CURRENT;
            try
            {
                string statParam = split[0];
                // A stat part containing BASE in any case switches to the stat's base value, and
                // the text after the first '_' becomes the stat name, e.g. "BASE_X" is read as
                // "X".
                if (statParam.ToUpper().Contains("BASE"))
                {
                    baseStatValue = ConfigGameplay.STATVALUETYPE.BASE;
                    statParam = statParam.Split('_')[1];
                }
                stat = EnumBaseType.Parse<StatType, Rings.RPG.RingsStatType>(statParam);
                // A multiplier that is not a number leaves 0, so that hit deals no scaled power.
                float.TryParse(split[1], out multiplier);
                onDeathSkill = split[2];
            }
            catch (Exception)
            {
                // If the text has too few '%' parts, the fields set before the failure keep their
                // values and the rest keep their defaults. The parameters are still returned, so
                // the hit stays in the chain.
                Debug.LogError("--ERROR PARSING PARAMETERS FOR EFFECT " + model.Id);
            }

            return new EffectControllerAttackAndDie.AttackAndDieParams(probability, stat, multiplier, onDeathSkill, baseStatValue);
        }

        /// <summary>
        /// Stores the battle manager on the instance first, because ExecuteEffect reads that field
        /// when it gathers targets.
        /// </summary>
        public override List<SkillResultTarget> Execute(BattleManager battleManager, RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget)
        {
            this.battleManager = battleManager;

            List<SkillResultTarget> resultTargets = new List<SkillResultTarget>();

            //Esto debería ser innecesario y estar dentro de ExecuteEffect. Sin embargo, el debug performance disparaba el consumo de CPU, así que se deja así.
            bool rollChance = true;
            // Once a roll fails, the loop breaks, so later hits never run even if their own chance
            // is 100. Every hit before the failed one has already added its results.
            for (int i = 0; i < paramList.Count; i++)
            {
                // In debug builds with BuffAlwaysSucceed set, rollChance is turned off. The
                // chance check is then skipped and every hit in the chain runs.
                if (Debug.isDebugBuild)
                {
                    RingsGameConfig gameConfig = ProjectContext.Instance.Container.Resolve<RingsGameConfig>();
                    if (gameConfig.BuffAlwaysSucceed)
                    {
                        rollChance = false;
                    }
                }

                // Random.Range(int, int) excludes its upper bound, so the roll is 0..99. With a
                // chance of 20, the chain continues when the roll is 0..19, which is 20 of 100
                // outcomes.
                if (rollChance && probabillityList[i] <= UnityEngine.Random.Range(0, 100))
                {
                    break;
                }

                // Results from each hit that passes are appended in chain order, so one target can
                // appear once per hit.
                resultTargets.AddRange(ExecuteEffect(effectOwner, skillEffectTarget, paramList[i]));
            }

            return resultTargets;
        }

        /// <summary>
        /// Resolves one hit against all living targets and returns one result per target, whether
        /// or not its roll succeeds.
        /// </summary>
        public List<SkillResultTarget> ExecuteEffect(RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget, EffectControllerAttackAndDie.AttackAndDieParams parameters)
        {
            List<SkillResultTarget> resultTargets = new List<SkillResultTarget>();

            Debug.Log("#Effect# <color=yellow>-------- " + effectOwner.view.name + "  EXECUTES EFFECT ATTACK AND DIE</color>");

            List<RingsBattleCharacterController> targets = GetListOfTargets(skillEffectTarget, effectOwner.ID, battleManager, effectOwner.Owner.team.teamId);

            // The list is passed by ref, so the cleanup can change it before the loop below.
            CleanDeadCharacters(ref targets);

            // A kill is counted only when the per-target success roll passes and the power kills.
            int killCount = 0;
            foreach (RingsBattleCharacterController target in targets)
            {
                ConfigGameplay.HitPower hitPower = ConfigGameplay.CalculateHitPower(effectOwner, target, parameters.stat, parameters.multiplier, parameters.baseStatValue);

                // A calculated power of 40 becomes 80, and that doubled value is used both for the
                // kill check and for the reported result.
                hitPower.power = hitPower.power + hitPower.power;// NO BORRAR - El game designer me ha confirmado que quieren este doble ataque polivalente y multiobjetivo. Por tanto el que atacate varios en area haría  X2

                StatModifier damageMod = statFactory.CreateSubModifier(StatType.HP, "hp", hitPower.power);

                // Success is rolled separately for each target against the hit's percent
                // probability.
                SkillResultSuccess success = GetRandomResultSuccess(parameters.probability);

                // A kill is counted only when both the roll succeeds and the doubled power is
                // enough to kill the target. Element is passed for the owner, and 0 is passed as
                // the second argument.
                if (success == SkillResultSuccess.SUCCESS && ConfigGameplay.AttackKillsEnemy(hitPower.power, 0, effectOwner.GetElementType(), target))
                {
                    killCount++;
                }

                SkillResultIsCritical critical = (hitPower.critical == true) ?
                                                                        SkillResultIsCritical.CRITICAL :
                                                                        SkillResultIsCritical.REGULAR;

                // The result keeps the doubled power and the rolled outcome even on failure.
                // Duration comes from the clamped level entry.
                SkillResultTarget resultTarget = new SkillResultTarget(model.EffectType, target, hitPower.power, false, SkillResultPermanent.NOT_PERMANENT, model.Duration[Mathf.Clamp(level, 0, model.Duration.Length - 1)], 0, 0, 0, success, critical, SkillResultApplyMode.ONCE);
                resultTargets.Add(resultTarget);
            }
            //ONDEATHSKILL


            if (parameters.onDeathSkill == string.Empty || parameters.onDeathSkill.ToUpper() == "NONE")
            {

                //check skillwhenfinish
                EnqueueOnFinishSkillIfExists(effectOwner, model.SkillWhenFinish, skillEffectTarget);


                // With no on-death skill, meaning an empty name or NONE in any case, only the
                // finish skill is queued and the kill count has no effect.
                return resultTargets;
            }

            // One queued skill per kill, so killing three targets queues the on-death skill three
            // times. Each one targets the owner alone.
            for (int j = 0; j < killCount; j++)
            {
                effectOwner.EnqueueSkill(effectOwner, parameters.onDeathSkill, new EffectTarget(effectOwner, new List<RingsBattleCharacterController>() { effectOwner }));
            }

            //check skillwhenfinish
            EnqueueOnFinishSkillIfExists(effectOwner, model.SkillWhenFinish, skillEffectTarget);


            return resultTargets;
        }

        /// <summary>
        /// Adds up the undoubled power of every hit in the chain against one target, with no chance
        /// rolls, e.g. hits worth 30 and 20 give 50.
        /// </summary>
        public float CalculateHitPowerToTarget(RingsBattleCharacterController attacker, RingsBattleCharacterController target)
        {
            float power=0;
            for (int j=0;j<paramList.Count;j++)
            {
                EffectControllerAttackAndDie.AttackAndDieParams jParams = paramList[j];
                ConfigGameplay.HitPower hitPower = ConfigGameplay.CalculateHitPower(attacker, target, jParams.stat, jParams.multiplier, jParams.baseStatValue);
                power += hitPower.power;
            }

            return power;
        }
    }
}

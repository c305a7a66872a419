/*
 * Creates a buff or debuff result for each living target, with a duration taken from the model for
 * the skill level and a per-target success roll. Only POISON_DEBUFF reads an amount; other types
 * carry 0. For PROVOKED, one extra PROVOKER result for the owner is added after the target
 * results, but only when at least one target's roll succeeded. The finish skill is queued last.
 */
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.Gameplay.Effect
{
    public class EffectControllerCreateBuff : EffectController
    {
        public EffectControllerCreateBuff(EffectModel _model, int _skillLevel, StatModifierFactory _statFactory) : base(_model, _skillLevel, _statFactory)
        {
        }

        public override List<SkillResultTarget> Execute(BattleManager battleManager, RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget)
        {
            Debug.Log("#Effect# <color=yellow>-------- " + effectOwner.ID + "  EXECUTES EFFECT CREATE BUFF  " + model.EffectType + "</color>");
            this.battleManager = battleManager;

            List<SkillResultTarget> resultTargets = new List<SkillResultTarget>();

            int probabilityLevel = Mathf.Clamp(level, 0, model.Probability.Length - 1);
            // Fractional probability becomes a percent, e.g. 0.8 gives 80.
            float probability = model.Probability[probabilityLevel] * 100;

            int durationLevel = Mathf.Clamp(level, 0, model.Duration.Length - 1);
            // Level is clamped into the Duration array, so a high level reuses the last entry.
            int numRounds = model.Duration[durationLevel];

            List<RingsBattleCharacterController> targets = new List<RingsBattleCharacterController>();
            targets = GetListOfTargets(skillEffectTarget, effectOwner.ID, battleManager, effectOwner.Owner.team.teamId);

            CleanDeadCharacters(ref targets);
            float amount = 0;

            // Amount is read from the first parameter entry only for poison; a value that is not a
            // number leaves 0.
            if (model.EffectType == EffectType.POISON_DEBUFF)
            {
                float.TryParse(model.Parameters[0], out amount);
            }
                

            // Becomes true if any single target's roll succeeds. It decides whether the owner also
            // receives the PROVOKER result.
            bool resultSuccess = false;

            foreach (RingsBattleCharacterController target in targets)
            {
                var success = GetRandomResultSuccess(probability);
                if (Debug.isDebugBuild)
                {
                    RingsGameConfig gameConfig = ProjectContext.Instance.Container.Resolve<RingsGameConfig>();
                    if (gameConfig.BuffAlwaysSucceed)
                    {
                        success = SkillResultSuccess.SUCCESS;
                    }
                }

                // Debug-forced successes count here too, so with BuffAlwaysSucceed the owner
                // always gets the PROVOKER result when any target exists.
                if (success == SkillResultSuccess.SUCCESS)
                {
                    resultSuccess = true;
                }             

                SkillResultTarget resultTarget = new SkillResultTarget(model.EffectType, target, amount, false, SkillResultPermanent.PERMANENT, numRounds, 0, 0, 0, success, SkillResultIsCritical.REGULAR, SkillResultApplyMode.ONCE);
                resultTargets.Add(resultTarget);
            }

            if(model.EffectType == EffectType.PROVOKED)
            {
                AddProvokerBuff(effectOwner, resultTargets, resultSuccess, numRounds);
            }

            //check skillwhenfinish
            EnqueueOnFinishSkillIfExists(effectOwner, model.SkillWhenFinish, skillEffectTarget);
            return resultTargets;
        }

        /// <summary>
        /// Appends a PROVOKER result on the owner with the same number of rounds, always marked
        /// successful. It does nothing if no roll succeeded or if there are no results.
        /// </summary>
        private void AddProvokerBuff(RingsBattleCharacterController effectOwner, List<SkillResultTarget> resultTargets, bool resultSuccess, int duration)
        {
            if (!resultSuccess) { return; }
            if (resultTargets.Count == 0) { return; }

            SkillResultTarget resultTarget = new SkillResultTarget(EffectType.PROVOKER, effectOwner, 0, false, SkillResultPermanent.PERMANENT, duration, 0, 0, 0, SkillResultSuccess.SUCCESS, SkillResultIsCritical.REGULAR, SkillResultApplyMode.ONCE);            
            resultTargets.Add(resultTarget);
        }
    }
}

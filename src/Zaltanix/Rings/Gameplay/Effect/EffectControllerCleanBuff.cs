/*
 * Builds one permanent, once-applied result for each living target, carrying an amount read from
 * the first parameter string and a rolled success. The shown code changes no buff itself; it only
 * returns the results and queues the finish skill. In debug builds, the BuffAlwaysSucceed setting
 * forces every roll to succeed.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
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
    public class EffectControllerCleanBuff : EffectController
    {
        public EffectControllerCleanBuff(EffectModel _model, int _skillLevel, StatModifierFactory _statFactory) : base(_model, _skillLevel, _statFactory)
        {
        }

        public override List<SkillResultTarget> Execute(BattleManager battleManager, RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget)
        {
            Debug.Log("#Effect# <color=yellow>-------- " + effectOwner.ID + "  EXECUTES EFFECT CLEAN BUFFS</color>");

            this.battleManager = battleManager;

            int probabilityLevel = Mathf.Clamp(level, 0, model.Probability.Length - 1);
            // Scales the fractional probability for the level to a percent, e.g. 0.6 becomes 60.
            float probability = model.Probability[probabilityLevel] * 100;

            float amount;
            // Always reads the first parameter entry, whatever the level. Text that is not a
            // number leaves amount at 0.
            float.TryParse(model.Parameters[0], out amount);

            List<RingsBattleCharacterController> targets = new List<RingsBattleCharacterController>();
            // The empty list made above is replaced by the gathered targets.
            targets = GetListOfTargets(skillEffectTarget, effectOwner.ID, battleManager, effectOwner.Owner.team.teamId);

            CleanDeadCharacters(ref targets);


            List<SkillResultTarget> resultTargets = new List<SkillResultTarget>();


            foreach (RingsBattleCharacterController target in targets)
            {
                SkillResultSuccess success = GetRandomResultSuccess(probability);
                // The debug override runs after the roll, so the random value is still drawn but
                // then discarded.
                if (Debug.isDebugBuild)
                {
                    RingsGameConfig gameConfig = ProjectContext.Instance.Container.Resolve<RingsGameConfig>();
                    if (gameConfig.BuffAlwaysSucceed)
                    {
                        success = SkillResultSuccess.SUCCESS;
                    }
                }

                // Duration 0 is passed together with the permanent flag.
                SkillResultTarget resultTarget = new SkillResultTarget(model.EffectType, target, amount, false, SkillResultPermanent.PERMANENT, 0, 0, 0, 0, success, SkillResultIsCritical.REGULAR, SkillResultApplyMode.ONCE);
                resultTargets.Add(resultTarget);
            }

            //check skillwhenfinish
            EnqueueOnFinishSkillIfExists(effectOwner, model.SkillWhenFinish, skillEffectTarget);

            return resultTargets;
        }
    }
}

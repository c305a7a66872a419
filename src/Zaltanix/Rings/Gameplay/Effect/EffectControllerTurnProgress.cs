/*
 * Gives each living target a non-permanent result whose value is read from the first parameter
 * string, with a rolled success. The finish skill is queued afterwards. It has the same structure
 * as the turn-extra controller, except that the value comes from config instead of being fixed at
 * 1. The message bus is stored at construction but not read in Execute.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Messaging;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.Gameplay.Effect
{
    public class EffectControllerTurnProgress : EffectController
    {
        IMessageBus messageBus;
        public EffectControllerTurnProgress(EffectModel _model, int _skillLevel, StatModifierFactory _statFactory, IMessageBus _messageBus) : base(_model, _skillLevel, _statFactory)
        {
            this.messageBus = _messageBus;
        }

        public override List<SkillResultTarget> Execute(BattleManager battleManager, RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget)
        {
            Debug.Log("#Effect# <color=yellow>-------- " + effectOwner.ID + "  EXECUTES EFFECT TURN PROGRESS</color>");
            this.battleManager = battleManager;

            List<SkillResultTarget> resultTargets = new List<SkillResultTarget>();

            int probabilityLevel = Mathf.Clamp(level, 0, model.Probability.Length - 1);
            // Scales the fractional probability for the level to a percent, e.g. 0.25 gives 25.
            float probability = model.Probability[probabilityLevel] * 100;
            float amount;
            // Uses the first parameter entry at every level; a value that is not a number leaves
            // 0.
            float.TryParse(model.Parameters[0], out amount);

            List<RingsBattleCharacterController> targets = new List<RingsBattleCharacterController>();
            // The empty list made above is replaced by the gathered targets.
            targets = GetListOfTargets(skillEffectTarget, effectOwner.ID, battleManager, effectOwner.Owner.team.teamId);

            CleanDeadCharacters(ref targets);

            foreach (RingsBattleCharacterController target in targets)
            {
                SkillResultSuccess success = GetRandomResultSuccess(probability);

                // No duration is passed, and the result is marked not permanent.
                SkillResultTarget resultTarget = new SkillResultTarget(model.EffectType, target, amount, false, SkillResultPermanent.NOT_PERMANENT, 0, 0, 0, 0, success, SkillResultIsCritical.REGULAR, SkillResultApplyMode.ONCE);
                resultTargets.Add(resultTarget);
            }

            //check skillwhenfinish
            EnqueueOnFinishSkillIfExists(effectOwner, model.SkillWhenFinish, skillEffectTarget);


            return resultTargets;
        }
    }
}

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
    /// <summary>
    /// Gives each living target a non-permanent result with value 1 and a rolled success, then
    /// queues the finish skill. It takes no parameters from the model. The message bus is stored at
    /// construction but not read in Execute.
    /// </summary>
    public class EffectControllerTurnExtra : EffectController
    {
        IMessageBus messageBus;
        public EffectControllerTurnExtra(EffectModel _model, int _skillLevel, StatModifierFactory _statFactory, IMessageBus _messageBus) : base(_model, _skillLevel, _statFactory)
        {
            this.messageBus = _messageBus;
        }

        public override List<SkillResultTarget> Execute(BattleManager battleManager, RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget)
        {
            Debug.Log("#Effect# <color=yellow>-------- " + effectOwner.ID + "  EXECUTES EFFECT TURN EXTRA</color>");

            this.battleManager = battleManager;

            List<SkillResultTarget> resultTargets = new List<SkillResultTarget>();

            int probabilityLevel = Mathf.Clamp(level, 0, model.Probability.Length - 1);
            // Turns the level's fractional chance into a percent, e.g. 0.5 gives 50.
            float probability = model.Probability[probabilityLevel] * 100;

            List<RingsBattleCharacterController> targets = new List<RingsBattleCharacterController>();
            // The empty list made above is replaced by the gathered targets.
            targets = GetListOfTargets(skillEffectTarget, effectOwner.ID, battleManager, effectOwner.Owner.team.teamId);

            // The list is passed by ref, so the cleanup can change it before the loop runs.
            CleanDeadCharacters(ref targets);

            foreach (RingsBattleCharacterController target in targets)
            {
                SkillResultSuccess success = GetRandomResultSuccess(probability);

                // The value is always 1, with no duration, and the roll decides success for each
                // target separately.
                SkillResultTarget resultTarget = new SkillResultTarget(model.EffectType, target, 1, false, SkillResultPermanent.NOT_PERMANENT, 0, 0, 0, 0, success, SkillResultIsCritical.REGULAR, SkillResultApplyMode.ONCE);
                resultTargets.Add(resultTarget);
            }


            //check skillwhenfinish
            EnqueueOnFinishSkillIfExists(effectOwner, model.SkillWhenFinish, skillEffectTarget);


            return resultTargets;
        }
    }
}

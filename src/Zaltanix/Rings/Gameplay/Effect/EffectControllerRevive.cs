/*
 * Produces revive results either for dead teammates of the owner or for the characters given in
 * the skill target. For team targeting, it takes at most Target_count entries from the team's dead
 * list and keeps only those still dead. Otherwise it uses the given characters as they are,
 * without filtering out dead ones. Each target gets a permanent result with the amount from the
 * first parameter and a rolled success.
 */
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
    public class EffectControllerRevive : EffectController
    {
        public EffectControllerRevive(EffectModel _model, int _skillLevel, StatModifierFactory _statFactory) : base(_model, _skillLevel, _statFactory)
        {
        }

        public override List<SkillResultTarget> Execute(BattleManager battleManager, RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget)
        {
            Debug.Log("#Effect# <color=yellow>-------- " + effectOwner.ID + "  EXECUTES EFFECTHEAL PERCENTAGE</color>");

            this.battleManager = battleManager;

            List<SkillResultTarget> resultTargets = new List<SkillResultTarget>();

            int probabilityLevel = Mathf.Clamp(level, 0, model.Probability.Length - 1);
            // Converts the level's fractional probability to a percent, e.g. 1.0 gives 100.
            float probability = model.Probability[probabilityLevel] * 100;

            float amount;
            // Always reads the first parameter entry; text that is not a number leaves 0.
            float.TryParse(model.Parameters[0], out amount);

            List<RingsBattleCharacterController> targets = new List<RingsBattleCharacterController>();

            if (model.EffectTargetType == EffectTargetType.TEAM)
            {
                List<RingsBattleCharacterController> deadCharacters = battleManager.GetDeadCharactersForTeam(effectOwner.Owner.team.teamId, true);

                // With five dead teammates and Target_count 2, only the first two entries are
                // checked. If one of them is no longer dead, fewer than two are revived.
                int limit = Mathf.Min(deadCharacters.Count, model.Target_count);
                for (int i = 0; i < limit; i++)
                {
                    if (deadCharacters[i].IsDead())
                    {
                        targets.Add(deadCharacters[i]);
                    }
                }
            }
            else
            {
                // Dead-character cleanup is not applied on this path, since the targets may be
                // dead.
                targets = skillEffectTarget.GetCharacters();
            }

            foreach (RingsBattleCharacterController target in targets)
            {
                SkillResultSuccess success = GetRandomResultSuccess(probability);

                SkillResultTarget resultTarget = new SkillResultTarget(model.EffectType, target, amount, true, SkillResultPermanent.PERMANENT, model.Duration[Mathf.Clamp(level, 0, model.Duration.Length - 1)], 0, 0, 0, success, SkillResultIsCritical.REGULAR, SkillResultApplyMode.ONCE);
                resultTargets.Add(resultTarget);
            }

            //check skillwhenfinish
            EnqueueOnFinishSkillIfExists(effectOwner, model.SkillWhenFinish, skillEffectTarget);

            return resultTargets;
        }
    }
}

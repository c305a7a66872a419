using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.Gameplay.Effect
{
    /// <summary>
    /// One effect of a skill, built for the skill's level. Execute works out the results of the
    /// effect on its targets; the skill manager hands them to the visuals, which apply them.
    /// </summary>
    public abstract class EffectController
    {
        protected EffectModel model;
        protected int level;
        protected StatModifierFactory statFactory;
        protected BattleManager battleManager;

        protected EffectController(EffectModel _model, int _skillLevel, StatModifierFactory _statFactory)
        {
            model = _model;
            level = _skillLevel;
            statFactory = _statFactory;
        }

        public abstract List<SkillResultTarget> Execute(BattleManager battleManager, RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget);

        public EffectModel GetModel()
        {
            return model;
        }

        /// <summary>
        /// The characters the effect reaches by its target type: the owner for OWN, the whole team
        /// or the whole enemy side for the _ALL types, Target_count of them at random for the _RND
        /// types, and the chosen targets for the rest.
        /// </summary>
        protected List<RingsBattleCharacterController> GetListOfTargets(EffectTarget effectTarget, string ownerId, BattleManager battleManager, string teamId)
        {
            List<RingsBattleCharacterController> targets;
            switch (model.EffectTargetType)
            {
                case EffectTargetType.OWN:
                    return battleManager.GetAliveCharactersForTeam(teamId, true).FindAll(character => character.ID == ownerId);
                case EffectTargetType.TEAM_ALL:
                    return battleManager.GetAliveCharactersForTeam(teamId, true);
                case EffectTargetType.ENEMY_ALL:
                    return battleManager.GetAliveCharactersForTeam(teamId, false);
                case EffectTargetType.TEAM_RND:
                case EffectTargetType.ENEMY_RND:
                    targets = battleManager.GetAliveCharactersForTeam(teamId, model.EffectTargetType == EffectTargetType.TEAM_RND);
                    RingsUtils.ShuffleList(targets);
                    return targets.GetRange(0, Mathf.Min(model.Target_count, targets.Count));
                default:
                    return new List<RingsBattleCharacterController>(effectTarget.GetCharacters());
            }
        }

        protected void CleanDeadCharacters(ref List<RingsBattleCharacterController> targets)
        {
            targets = targets.FindAll(character => !character.IsDead());
        }

        /// <summary>
        /// Rolls against a chance given in percent: 100 always succeeds, 0 never does.
        /// </summary>
        protected SkillResultSuccess GetRandomResultSuccess(float percent)
        {
            return Random.Range(0f, 100f) < percent ? SkillResultSuccess.SUCCESS : SkillResultSuccess.FAILED;
        }

        /// <summary>
        /// Queues the skill the effect chains into when it ends, for the owner on the same targets;
        /// an empty id or "NONE" chains into nothing.
        /// </summary>
        protected void EnqueueOnFinishSkillIfExists(RingsBattleCharacterController effectOwner, string skillId, EffectTarget skillEffectTarget)
        {
            if (string.IsNullOrEmpty(skillId) || skillId.ToUpper() == "NONE")
            {
                return;
            }
            effectOwner.EnqueueSkill(effectOwner, skillId, skillEffectTarget);
        }
    }
}

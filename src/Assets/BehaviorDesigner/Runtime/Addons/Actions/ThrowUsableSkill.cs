using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Rings.Config.ConfigGame;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;

namespace Assets.BehaviorDesigner.Runtime.Addons.Actions
{
    /// <summary>
    /// A fighter's turn as its tree plays it, through the tree's "Owner" AI controller: the first
    /// listed skill that can be thrown now goes at the provoker, or the player's focus, when one
    /// is set, else at the target SelectTarget picks for its first effect's target type; with no
    /// such skill the turn is passed.
    /// </summary>
    public class ThrowUsableSkill : Task
    {
        public List<string> skills = new List<string>();
        public ConfigGameplay.ELEMENT_COMPARISION[] comparisions;
        public List<StatOperator> stats;

        public override TaskStatus OnUpdate()
        {
            RingsBattleAIController ai = ((SharedRingsBattleAIController)Owner.GetVariable("Owner")).Value;
            for (int i = 0; i < skills.Count; i++)
            {
                RingsSkillModel skill = ai.GetSkillById(skills[i]);
                if (skill == null || skill.IsPassiveSkill || skill.Cooldown > 0 || skill.IsBlocked() || skill.EffectControllers.Count == 0)
                {
                    continue;
                }
                EffectTargetType targetType = skill.EffectControllers[0].GetModel().EffectTargetType;
                RingsBattleCharacterController target = ChosenEnemy(ai, targetType) ?? ai.SelectTarget(targetType, ELEMENT_TYPE.NONE, comparisions, stats, null);
                if (target != null)
                {
                    ai.ThrowSkill(skill, new List<RingsBattleCharacterController> { target });
                    return TaskStatus.Success;
                }
            }
            ai.PassTurn();
            return TaskStatus.Failure;
        }

        /// <summary>
        /// For a skill aimed at one enemy: the provoker, else the focus the player set for the own team.
        /// </summary>
        private static RingsBattleCharacterController ChosenEnemy(RingsBattleAIController ai, EffectTargetType targetType)
        {
            if (targetType != EffectTargetType.ENEMY)
            {
                return null;
            }
            if (ai.HaveProvocation())
            {
                return ai.GetProvokerTarget();
            }
            return ai.ImLocal() && ai.HaveFocus() ? ai.GetFocus() : null;
        }
    }
}

/*
 * Behavior Designer shared-variable wrapper that carries a RingsSkillModel between behavior tree
 * tasks.
 */
using Zaltanix.Rings.Gameplay.Skill;

namespace BehaviorDesigner.Runtime {
    public class SharedRingsSkillModel : SharedVariable<RingsSkillModel> {
        public static implicit operator SharedRingsSkillModel(RingsSkillModel value) { return new SharedRingsSkillModel { Value = value }; }
    }
}

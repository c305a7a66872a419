/*
 * Behavior Designer shared-variable wrapper that lets tree tasks store and exchange a
 * RingsBattleCharacterController reference.
 */
using Zaltanix.Rings.RingsCharacter;

namespace BehaviorDesigner.Runtime {
    public class SharedRingsBattleCharacterController : SharedVariable<RingsBattleCharacterController> {
        public static implicit operator SharedRingsBattleCharacterController(RingsBattleCharacterController value) { return new SharedRingsBattleCharacterController { Value = value }; }
    }
}

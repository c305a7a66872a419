/*
 * Behavior Designer shared-variable wrapper, so behavior trees can hold and pass a
 * RingsBattleAIController.
 */
using Zaltanix.Rings.RingsCharacter;

namespace BehaviorDesigner.Runtime {
    public class SharedRingsBattleAIController : SharedVariable<RingsBattleAIController> {
        /// <summary>
        /// Lets a plain controller be assigned where the shared variable is expected; each
        /// conversion creates a new wrapper.
        /// </summary>
        public static implicit operator SharedRingsBattleAIController(RingsBattleAIController value) { return new SharedRingsBattleAIController { Value = value }; }
    }
}

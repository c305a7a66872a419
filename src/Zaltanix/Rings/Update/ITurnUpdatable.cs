/*
 * Contract for objects that run their logic for a turn through ExecuteTurn.
 */
namespace Zaltanix.Rings.Update
{
    public interface ITurnUpdatable
    {
        void ExecuteTurn();
    }
}

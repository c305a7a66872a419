/*
 * A saved level reached for a progress track, by id.
 */
namespace Zaltanix.Core.Game.Base.Model.Progress
{
    public class ProgressDynamicModel
    {
        public string id;
        public int currentLevel;
    }
}

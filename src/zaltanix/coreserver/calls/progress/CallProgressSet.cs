using zaltanix.corebase;
using Zenject;

namespace zaltanix.coreserver.calls.progress
{
    /// <summary>
    /// Stores how far the player got in a chapter.
    /// </summary>
    public class CallProgressSet : CallSessionBase
    {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string chapter { set { AddParameter("chapter", value); } }
        public int currentLevel { set { AddParameter("currentLevel", value.ToString()); } }

        public CallProgressSet()
        {
            command = "Progress/Set";
        }
    }
}

using zaltanix.corebase;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    /// <summary>
    /// A call of the building service for the logged-in user, on the building given by its id. The
    /// reply brings the player's resources and the building as the server left it.
    /// </summary>
    public abstract class CallBuildingsBase : CallSessionBase
    {
        [Inject(Id = "localplayer")]
        public UserModel player;
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string BuildingId { set { AddParameter("id", value); } }
    }
}

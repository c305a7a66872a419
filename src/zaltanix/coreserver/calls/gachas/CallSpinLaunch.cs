/*
 * Defines the spin launch request and the event it raises. Zenject runs the constructor, which
 * sets the command and adds the session parameter; the caller then sets spin. On success, the
 * prizes array is published on the global message bus inside an EventGachaCallSuccessful before
 * the base completion runs.
 */
namespace zaltanix.coreserver.calls.gachas
{
    using Zaltanix.Messaging;
    using zaltanix.corebase;
    using zaltanix.corebase.user;
    using Zenject;

    public class CallSpinLaunch : CallBase
    {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [Inject]
        public IGameStaticModel gameData;

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject] private Zaltanix.Kernel.IMessageBusGlobalSubscriber _messageBus;

        public string spin
        {
            set => AddParameter("spin", value);
        }

        public GachaPrizesModel[] prizes;
        
        /// <summary>
        /// Constructor injection happens before field injection, so the session value is captured
        /// here, before the bus and models are assigned.
        /// </summary>
        [Inject]
        public CallSpinLaunch(CoreServerSettings settings)
        {
            command = "Spin/Launch";

            AddParameter("session", settings.session);
        }

        protected override void OnTerminatedOk()
        {
            // The event receives the same array reference as prizes, so subscribers and this call
            // share one array.
            _messageBus.Notify(new EventGachaCallSuccessful(prizes));
            base.OnTerminatedOk();
        }

        public class Factory : CallCreator<CallSpinLaunch>
        {
        }
    }
    
    /// <summary>
    /// A message bus event that carries the prizes of a successful spin to any subscriber.
    /// </summary>
    public class EventGachaCallSuccessful : IMessageBusEvent
    {
        public GachaPrizesModel[] prizes;

        public EventGachaCallSuccessful(GachaPrizesModel[] newPrizes)
        {
            prizes = newPrizes;
        }
    }
}

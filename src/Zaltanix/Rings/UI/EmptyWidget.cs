/*
 * A widget with no content of its own. Initialize stores the data through the base class and calls
 * Refresh, while Refresh, blocking and unblocking all do nothing, so it only takes part in the
 * common widget lifecycle.
 */
namespace Zaltanix.Rings.UI
{
	public class EmptyWidget : BaseWidget
	{
        private EmptyWidgetData data
        {
            get => (EmptyWidgetData)baseData;
            set => baseData = value;
        }

        public override void FreeResources()
        {
            base.FreeResources();
        }

        public override void Initialize(BaseWidgetData _data)
        {
            base.Initialize(_data);
            Refresh();
        }


        public override void Refresh()
        {
        }

        #region Block/Unblock
        protected override void BlockingWidget()
        {
        }

        protected override void UnBlockingWidget()
        {
        }
        #endregion Block/Unblock
    }
}

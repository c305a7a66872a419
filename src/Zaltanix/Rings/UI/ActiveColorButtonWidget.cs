namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Button whose icon takes the active or the inactive colour of its data's state.
	/// </summary>
	public class ActiveColorButtonWidget : BaseButtonWidget
	{
		private ActiveColorButtonWidgetData data {
			get { return (ActiveColorButtonWidgetData)baseData; }
		}

		public void UpdateData(bool _isActive)
		{
			data.isActive = _isActive;
			Refresh();
		}

		public override void Refresh()
		{
			base.Refresh();
			if (icon != null)
			{
				icon.color = data.isActive ? data.activeColor : data.desactiveColor;
			}
		}

		protected override void BlockingWidget()
		{
		}

		protected override void UnBlockingWidget()
		{
		}
	}
}

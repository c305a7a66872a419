using System.Collections.Generic;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// A bar of buttons: one button per data, the spare ones hidden.
	/// </summary>
	public class AllButtonsWidget : BaseWidget
	{
		private AllButtonsWidgetData data { get { return (AllButtonsWidgetData)baseData; } }

		public List<ButtonWidget> buttons;

		/// <summary>
		/// Which set of buttons the bar holds, so the same set is not loaded twice.
		/// </summary>
		public string loadedId { get; set; }

		public override void Refresh()
		{
			for (int i = 0; i < buttons.Count; i++)
			{
				if (i < data.buttonsData.Count)
				{
					buttons[i].Initialize(data.buttonsData[i]);
					buttons[i].Enable();
				}
				else
				{
					buttons[i].Disable();
				}
			}
		}

		protected override void BlockingWidget()
		{
			foreach (ButtonWidget button in buttons)
			{
				button.BlockWidget();
			}
		}

		protected override void UnBlockingWidget()
		{
			foreach (ButtonWidget button in buttons)
			{
				button.UnBlockWidget();
			}
		}
	}
}

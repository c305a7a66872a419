/*
 * Data type with no fields, cast to by EmptyWidget.
 */
namespace Zaltanix.Rings.UI
{
	public class EmptyWidgetData : BaseWidgetData
	{
	}
}

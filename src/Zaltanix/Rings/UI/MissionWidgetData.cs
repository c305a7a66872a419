/*
 * Data type with no fields of its own beyond BaseWidgetData.
 */
namespace Zaltanix.Rings.UI
{
    public class MissionWidgetData : BaseWidgetData
    {
    }
}

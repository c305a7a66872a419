/*
 * Lets any value be tested for null as an extension call.
 */
namespace Zaltanix.ExtensionMethods
{
	public static class ObjectExtensions
	{
		public static bool IsNull(this object value)
		{
			return value == null;
		}
	}
}

using System;
using System.ComponentModel;
using System.Reflection;

namespace Zaltanix.Rings.Config
{
	/// <summary>
	/// Reads what attributes say of a value, such as the resource name a RESOURCE_TYPE stands for.
	/// </summary>
	public static class ReflectionHelpers
	{
		/// <summary>
		/// The text of the value's [Description], or its name if it has none.
		/// </summary>
		public static string Description(this Enum value)
		{
			FieldInfo field = value.GetType().GetField(value.ToString());
			DescriptionAttribute attribute = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>();
			return attribute == null ? value.ToString() : attribute.Description;
		}
	}
}

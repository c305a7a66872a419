using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum value of that name, ignoring case, or the default when there is none.
        /// </summary>
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            return Enum.TryParse(value, true, out result) ? result : defaultValue;
        }
    }
}

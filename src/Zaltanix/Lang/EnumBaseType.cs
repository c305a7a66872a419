using System;
using System.Reflection;

namespace Zaltanix.Lang
{
    /// <summary>
    /// An enumeration that can be extended: each value is a public static field of its class or of
    /// a derived class, and is found by the field's name.
    /// </summary>
    public abstract class EnumBaseType
    {
        public string Name { get; private set; }

        protected EnumBaseType(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }

        public static T Parse<T>(string name) where T : EnumBaseType
        {
            return Parse<T, T>(name);
        }

        /// <summary>
        /// The value of that name declared on TDerived or its bases, or null when there is none.
        /// </summary>
        public static TBase Parse<TBase, TDerived>(string name) where TBase : EnumBaseType where TDerived : TBase
        {
            if (string.IsNullOrEmpty(name))
                return null;
            FieldInfo field = typeof(TDerived).GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return field != null ? field.GetValue(null) as TBase : null;
        }

        public static TBase[] Parse<TBase, TDerived>(string[] names) where TBase : EnumBaseType where TDerived : TBase
        {
            if (names == null)
                return new TBase[0];
            return Array.ConvertAll(names, name => Parse<TBase, TDerived>(name));
        }
    }
}

// Stand-in for Zenject's [Inject] attribute and its exception.
using System;

namespace Zenject
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Parameter)]
	public class InjectAttribute : Attribute
	{
		public object Id { get; set; }

		public bool Optional { get; set; }
	}

	public class InjectOptionalAttribute : InjectAttribute
	{
		public InjectOptionalAttribute() { Optional = true; }
	}

	public class ZenjectException : Exception
	{
		public ZenjectException(string message) : base(message) { }
	}
}

namespace Zenject
{
	/// <summary>An argument given by type, as sub-container creators take them.</summary>
	public class TypeValuePair
	{
		public System.Type Type;
		public object Value;

		public TypeValuePair(System.Type type, object value)
		{
			Type = type;
			Value = value;
		}
	}
}

// Stand-in for Behavior Designer's shared variables: named values a tree and its tasks share.
namespace BehaviorDesigner.Runtime
{
	public abstract class SharedVariable
	{
		public string Name { get; set; }

		/// <summary>The tree this variable belongs to; a clone of a tree first copies its prefab's variables.</summary>
		internal BehaviorTree Tree { get; set; }

		public abstract object GetValue();

		public abstract void SetValue(object value);
	}

	public class SharedVariable<T> : SharedVariable
	{
		public T Value { get; set; }

		public override object GetValue() { return Value; }

		public override void SetValue(object value) { Value = (T)value; }
	}
}

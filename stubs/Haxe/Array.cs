// Stand-in for the Haxe runtime's dynamic array, which the game's own haxe interfaces name.
using System.Collections.Generic;

namespace haxe.root
{
	public class Array
	{
		public readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public int push(object value)
		{
			items.Add(value);
			return items.Count;
		}
	}
}

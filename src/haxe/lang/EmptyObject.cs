/*
 * Serializable enum with a single member, EMPTY.
 */
using System;

namespace haxe.lang
{
	[Serializable]
	public enum EmptyObject
	{
		EMPTY
	}
}

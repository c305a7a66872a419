// Stand-in for UnityEngine's asset bundles and their cache: no bundle format is read, so a bundle is empty.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public string[] GetAllAssetNames() { return new string[0]; }

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	public struct Hash128
	{
		private readonly string _value;

		private Hash128(string value) { _value = value; }

		public static Hash128 Parse(string hashString) { return new Hash128(hashString ?? ""); }

		public override string ToString() { return _value ?? ""; }
	}
}

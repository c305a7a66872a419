using UnityEngine;

namespace zaltanix.corebase
{
    /// <summary>
    /// An asset bundle to download: where from, in which order, and the hash and CRC that the cache
    /// checks.
    /// </summary>
    public class BundleModel
    {
        public string name;
        public string URL;
        public int priority;
        public string hash;
        public uint crc;

        public Hash128 HASH { get { return Hash128.Parse(hash); } }
        public uint CRC { get { return crc; } }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace zaltanix.security
{
    /// <summary>
    /// Signs what is sent to the server with an HMAC-SHA256 keyed by the secret that the server
    /// shares.
    /// </summary>
    public class SecuritySigner : ISecuritySigner
    {
        private readonly byte[] _key;

        public SecuritySigner(string key)
        {
            _key = Encoding.UTF8.GetBytes(key);
        }

        public string Sign(string sourceString)
        {
            using (var hmac = new HMACSHA256(_key))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(sourceString)));
        }

        public bool Check(string sourceString, string sign)
        {
            return Sign(sourceString) == sign;
        }
    }
}

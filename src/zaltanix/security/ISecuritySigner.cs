/*
 * Signing contract: Sign produces a signature string, and Check tests a signature against its
 * source.
 */
namespace zaltanix.security
{
	public interface ISecuritySigner
	{
		string Sign(string sourceString);
		bool Check(string sourceString, string sign);
	}
}

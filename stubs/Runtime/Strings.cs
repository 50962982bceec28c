// Stand-in for the runtime that the original build carried: its hidden string store, the cipher
// factory and the two digest helpers. No string is revealed: every id gives the placeholder "s" + id.
using System.Security.Cryptography;

namespace Resources2
{
	internal static class Strings
	{
		internal static string Get(int id)
		{
			return "s" + id;
		}

		internal static string GetString(int id)
		{
			return Get(id);
		}

		internal static SymmetricAlgorithm CreateCipher()
		{
			return Rijndael.Create();
		}

		internal static byte[] ComputeMd5(byte[] data)
		{
			return MD5.Create().ComputeHash(data);
		}

		internal static byte[] ComputeSha1(byte[] data)
		{
			return SHA1.Create().ComputeHash(data);
		}
	}
}

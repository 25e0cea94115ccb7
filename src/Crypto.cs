using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Hashes used to sign stored values.
/// </summary>
public static class Crypto
{
	/// <summary>
	/// 64-bit hash of the text's UTF-8 bytes: the first 8 bytes of its SHA-256, as 16 lower-case hex digits.
	/// </summary>
	public static string hash64(string text)
	{
		byte[] digest = SHA256.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
		var sb = new StringBuilder(16);
		for (int i = 0; i < 8; i++)
			sb.Append(digest[i].ToString("x2"));
		return sb.ToString();
	}
}

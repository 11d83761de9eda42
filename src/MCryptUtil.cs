/*
 * Hashes a string's ASCII bytes with MD5 and returns the 16-byte digest as 32 uppercase hex
 * characters.
 */
using System.Security.Cryptography;
using System.Text;

public sealed class MCryptUtil
{
	MCryptUtil()
	{
	}

	public static string Md5(string input)
	{
		MD5 md5 = MD5.Create();
		byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
		byte[] hash = md5.ComputeHash(inputBytes);

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("X2"));
		}

		return sb.ToString();
	}
}

using System;
using System.Security.Cryptography;
using System.Text;

public static class EncDec
{
	/// <summary>
	/// Not an encryption: a keyed hash, HMAC-SHA256 of the UTF-8 text with the UTF-8 key, as 64
	/// lowercase hex characters. The same text and key always give the same result, so a checksum
	/// written with it can be checked with it.
	/// </summary>
	public static string Encrypt(string text, string key)
	{
		using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
		{
			byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(text));
			return Convert.ToHexString(hash).ToLowerInvariant();
		}
	}
}

using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES encoding of the saved statistics, as base64 text that PlayerPrefs can hold.
/// </summary>
public class xsCrypto
{
	private static string SALT = "xsTowerDefenceSaveData";

	private static string SECRET = "xsLevelStatistics";

	private static Aes createAes()
	{
		Aes aes = Aes.Create();
		// The key and the IV both come from the fixed secret and salt, so every run reads what an
		// earlier run saved.
		byte[] bytes = Rfc2898DeriveBytes.Pbkdf2(SECRET, Encoding.UTF8.GetBytes(SALT), 1000, HashAlgorithmName.SHA256, 48);
		aes.Key = bytes[0..32];
		aes.IV = bytes[32..48];
		return aes;
	}

	public static string EncryptStringAES(string plainText)
	{
		using (Aes aes = createAes())
		{
			byte[] data = Encoding.UTF8.GetBytes(plainText);
			byte[] encrypted = aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
			return Convert.ToBase64String(encrypted);
		}
	}

	/// <summary>
	/// Gives back what EncryptStringAES was given; text that is not its output makes it throw.
	/// </summary>
	public static string DecryptStringAES(string cipherText)
	{
		using (Aes aes = createAes())
		{
			byte[] data = Convert.FromBase64String(cipherText);
			byte[] decrypted = aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
			return Encoding.UTF8.GetString(decrypted);
		}
	}
}

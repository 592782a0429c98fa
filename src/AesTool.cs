using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 金流/平台協定用的 AES 加密 (ECB, PKCS7), 結果以 Base64 傳回
/// </summary>
public static class AesTool
{
	/// <summary>
	/// Key 以 UTF8 取位元組, 不足 16/24/32 位元組時補 0 到最接近的長度
	/// </summary>
	public static string Encrypt(string PlainText, string Key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = GetKeyBytes(Key);
			aes.Mode = CipherMode.ECB;
			aes.Padding = PaddingMode.PKCS7;
			byte[] Data = Encoding.UTF8.GetBytes(PlainText);
			using (ICryptoTransform Encryptor = aes.CreateEncryptor())
			{
				return Convert.ToBase64String(Encryptor.TransformFinalBlock(Data, 0, Data.Length));
			}
		}
	}

	static byte[] GetKeyBytes(string Key)
	{
		byte[] Raw = Encoding.UTF8.GetBytes(Key);
		int Size = Raw.Length <= 16 ? 16 : (Raw.Length <= 24 ? 24 : 32);
		byte[] KeyBytes = new byte[Size];
		Array.Copy(Raw, KeyBytes, Math.Min(Raw.Length, Size));
		return KeyBytes;
	}
}

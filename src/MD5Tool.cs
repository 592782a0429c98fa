using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 金流/平台協定用的 MD5 檢查碼
/// </summary>
public static class MD5Tool
{
	/// <summary>
	/// 字串(UTF8)的 MD5, 以小寫16進位字串傳回
	/// </summary>
	public static string Md5Sum(string Text)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] Hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Text));
			StringBuilder sb = new StringBuilder(Hash.Length * 2);
			foreach (byte b in Hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}

using UnityEngine;
using System.Text;

/// <summary>
/// 2D 計算與字串的小工具
/// </summary>
public static class Mit2DUtility
{
	const string RANDOM_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
	static System.Random m_Random = new System.Random();

	/// <summary>
	/// 在水平面(XZ)上由 From 指向 To 的角度(度): 以 +x 為 0 度, 往 +z 為正
	/// </summary>
	public static float GetAngleBetweenPoints(Vector3 From, Vector3 To)
	{
		return Mathf.Atan2(To.z - From.z, To.x - From.x) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// 長度 Length 的隨機英數字串
	/// </summary>
	public static string GetRandomString(int Length)
	{
		StringBuilder sb = new StringBuilder(Length);
		for (int i = 0; i < Length; ++i)
		{
			sb.Append(RANDOM_CHARS[m_Random.Next(RANDOM_CHARS.Length)]);
		}
		return sb.ToString();
	}
}

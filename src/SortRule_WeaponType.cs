/*
 * Holds a weapon-type value as a sort rule and offers a static helper that reads that value back
 * out of any I_GameDataSortRule.
 */
using UnityEngine;

/// <summary>
/// 排序方式是「武器類型」的規則
/// </summary>
public class SortRule_WeaponType : I_GameDataSortRule
{
	/// <summary>
	/// 排序方式
	/// </summary>
	private ENUM_WeaponType m_emWeaponType;

	public SortRule_WeaponType(ENUM_WeaponType SortType)
	{
		this.m_emWeaponType = SortType;
	}

	public ENUM_WeaponType GetSortType()
	{
		return this.m_emWeaponType;
	}

	/// <summary>
	/// 取得指定規則集中的武器種類
	/// </summary>
	/// <param name="SortRule">規則集</param>
	/// <returns>武器種類</returns>
	public static ENUM_WeaponType GetSortTypeBySortRule(I_GameDataSortRule SortRule)
	{
		if (SortRule == null)
		{
			Debug.LogWarning("GetSortType_InSortRule:傳入的資料是空的");
			// LightBow is also the fallback when the rule is null or is not a SortRule_WeaponType,
			// so callers cannot tell the fallback from a real LightBow rule.
			return ENUM_WeaponType.LightBow;
		}

		SortRule_WeaponType pSortWeaponType = (SortRule != null) ? SortRule as SortRule_WeaponType : null;
		if (pSortWeaponType == null)
		{
			Debug.LogWarning("GetSortType_InSortRule:無法轉換為SortRule_WeaponType");
			return ENUM_WeaponType.LightBow;
		}

		return pSortWeaponType.m_emWeaponType;
	}
}

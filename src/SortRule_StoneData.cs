/*
 * Sorts lists of I_GameData holding stone card data by one criterion fixed at construction: level,
 * name, card attribute or quality. DoSort picks a comparison method from the stored enum and hands
 * it to List.Sort. Each comparison calls a getter that casts the item to S_CardData and, for name
 * and attribute, also looks up the weapon card template. A failed cast or a missing template logs
 * a warning and yields a fallback (-1 or an empty string) instead of throwing, so such items still
 * get a place in the order. IsTheSame lets callers tell whether two rule objects would sort the
 * same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 排序方式是「符石資料」的規則
/// </summary>
public class SortRule_StoneData : I_GameDataSortRule
{
	/// <summary>
	/// 排序方式
	/// </summary>
	private ENUM_StoneSort m_emStoneSort;

	public SortRule_StoneData(ENUM_StoneSort SortType)
	{
		this.m_emStoneSort = SortType;
	}

	public ENUM_StoneSort GetSortType()
	{
		return this.m_emStoneSort;
	}

	/// <summary>
	/// 檢查傳入的規則集是否是相同的
	/// </summary>
	/// <param name="pSortRule">規則集</param>
	/// <returns>若與自己相同，傳回true，若不相同傳回false</returns>
	public override bool IsTheSame(I_GameDataSortRule pSortRule)
	{
		if (pSortRule == null)
		{
			return false;
		}

		SortRule_StoneData pStoneDataSortRule = pSortRule as SortRule_StoneData;
		if (pStoneDataSortRule == null)
		{
			return false;
		}

		// Two rules are equal only when both are SortRule_StoneData with the same enum value; any
		// other rule subtype counts as different, whatever value it holds.
		return this.m_emStoneSort == pStoneDataSortRule.m_emStoneSort;
	}

	/// <summary>
	/// 進行排序
	/// </summary>
	/// <param name="pGameDatas">要排序的資料集</param>
	/// <param name="UserData">使用者資訊</param>
	public override void DoSort(List<I_GameData> pGameDatas, object UserData)
	{
		// List.Sort reorders the caller's list in place and is not stable, so items that compare
		// equal may swap relative order between sorts. An unsupported enum value leaves the list
		// untouched and only logs a warning.
		switch (this.m_emStoneSort)
		{
		case ENUM_StoneSort.Lv:
			pGameDatas.Sort(this.Compar_ByLv);
			break;
		case ENUM_StoneSort.Name:
			pGameDatas.Sort(this.Compar_ByName);
			break;
		case ENUM_StoneSort.CardAttr:
			pGameDatas.Sort(this.Compar_StoneAttr);
			break;
		case ENUM_StoneSort.Qaulity:
			pGameDatas.Sort(this.Compar_ByQuality);
			break;
		default:
		{
			Debug.LogWarning("SortRule_StoneData:不支援此項排序方式[" + this.m_emStoneSort + "]");
			break;
		}
		}
	}

	/// <summary>
	/// 依等級來排序
	/// </summary>
	/// <param name="pGameDataX">X</param>
	/// <param name="pGameDataY">Y</param>
	/// <returns>比較結果</returns>
	private int Compar_ByLv(I_GameData pGameDataX, I_GameData pGameDataY)
	{
		int iLvX = this.GetStone_Lv(pGameDataX);
		int iLvY = this.GetStone_Lv(pGameDataY);

		// Items that are not S_CardData get -1 from GetStone_Lv, so they are placed as if their
		// level were -1.
		return I_GameDataSortRule.CompareValue_DESC(iLvX, iLvY);
	}

	/// <summary>
	/// 取得卡片的等級
	/// </summary>
	/// <param name="pGameData">符石卡片</param>
	/// <returns>等級</returns>
	private int GetStone_Lv(I_GameData pGameData)
	{
		S_CardData pCardData = pGameData as S_CardData;
		if (pCardData == null)
		{
			Debug.LogWarning("GetStone_Lv:無法將I_GameData轉換為S_CardData");
			return -1;
		}

		return pCardData.iLv;
	}

	/// <summary>
	/// 依名稱來排序
	/// </summary>
	/// <param name="pGameDataX">X</param>
	/// <param name="pGameDataY">Y</param>
	/// <returns>比較結果</returns>
	private int Compar_ByName(I_GameData pGameDataX, I_GameData pGameDataY)
	{
		string strNameX = this.GetStone_Name(pGameDataX);
		string strNameY = this.GetStone_Name(pGameDataY);

		// A null name sorts before any non-null name, and two nulls compare equal.
		if (strNameX == null)
		{
			return strNameY == null ? 0 : -1;
		}

		if (strNameY == null)
		{
			return 1;
		}

		// 先比較長度
		if (strNameX.Length > strNameY.Length)
		{
			// Shorter names always come first, whatever their content. With "AB" and "ABC", 2 < 3,
			// so "AB" sorts first; string.Compare only decides between names of equal length.
			return 1;
		}
		else if(strNameX.Length < strNameY.Length)
		{
			return -1;
		}

		// 長度相同時，才進行字串比較
		return string.Compare(strNameX, strNameY);
	}

	/// <summary>
	/// 取得卡片的名稱
	/// </summary>
	/// <param name="pGameData">符石卡片</param>
	/// <returns>名稱</returns>
	private string GetStone_Name(I_GameData pGameData)
	{
		S_CardData pCardData = pGameData as S_CardData;
		if (pCardData == null)
		{
			Debug.LogWarning("GetStone_Name:無法將I_GameData轉換為S_CardData");
			// An empty name has length 0, so items that cannot be cast sort ahead of every
			// non-empty name in Compar_ByName.
			return string.Empty;
		}

		S_WeaponCard_Tmp pWeaponCardTmp = pCardData.GetWeaponCardTmp();
		if (pWeaponCardTmp == null)
		{
			Debug.LogWarning("GetStone_Name:無法取得CardDBFID[" + pCardData.iCardDBFID + "]的樣版");
			return string.Empty;
		}

		// A non-empty result from UITools.GetNameFromColorWord replaces the template name
		// outright; otherwise the raw name is cut down below.
		if (pWeaponCardTmp.Name.Length > 0)
		{
			// 攜帶的顏色與文字
			string pColorWord = UITools.GetNameFromColorWord(pWeaponCardTmp.Name);
			if (pColorWord != string.Empty)
			{
				return pColorWord;
			}
		}

		// A name shorter than two characters, including an empty name, is returned whole.
		return pWeaponCardTmp.Name.Substring(0, Math.Min(2, pWeaponCardTmp.Name.Length));
	}

	/// <summary>
	/// 依符石屬性來排序
	/// </summary>
	/// <param name="pGameDataX">X</param>
	/// <param name="pGameDataY">Y</param>
	/// <returns>比較結果</returns>
	private int Compar_StoneAttr(I_GameData pGameDataX, I_GameData pGameDataY)
	{
		int iAttrX = this.GetStone_Attr(pGameDataX);
		int iAttrY = this.GetStone_Attr(pGameDataY);

		// The attribute enum is compared by its integer value, with -1 for items that lack card
		// data or a template.
		return I_GameDataSortRule.CompareValue_ASC(iAttrX, iAttrY);
	}

	/// <summary>
	/// 取得卡片的屬性
	/// </summary>
	/// <param name="pGameData">符石卡片</param>
	/// <returns>卡片屬性</returns>
	private int GetStone_Attr(I_GameData pGameData)
	{
		S_CardData pCardData = pGameData as S_CardData;
		if (pCardData == null)
		{
			Debug.LogWarning("GetStone_Quality:無法將I_GameData轉換為S_CardData");
			return -1;
		}

		S_WeaponCard_Tmp pWeaponCardTmp = pCardData.GetWeaponCardTmp();
		if (pWeaponCardTmp == null)
		{
			Debug.LogWarning("GetStone_Quality:無法取得CardDBFID[" + pCardData.iCardDBFID + "]的樣版");
			return -1;
		}

		return (int)pWeaponCardTmp.emCardAttr;
	}

	/// <summary>
	/// 依符石品質來排序
	/// </summary>
	/// <param name="pGameDataX">X</param>
	/// <param name="pGameDataY">Y</param>
	/// <returns>比較結果</returns>
	private int Compar_ByQuality(I_GameData pGameDataX, I_GameData pGameDataY)
	{
		int iQualityX = this.GetStone_Quality(pGameDataX);
		int iQualityY = this.GetStone_Quality(pGameDataY);

		return I_GameDataSortRule.CompareValue_DESC(iQualityX, iQualityY);
	}

	/// <summary>
	/// 取得卡片的品質
	/// </summary>
	/// <param name="pGameData">符石卡片</param>
	/// <returns>卡片品質</returns>
	private int GetStone_Quality(I_GameData pGameData)
	{
		S_CardData pCardData = pGameData as S_CardData;
		if (pCardData == null)
		{
			Debug.LogWarning("GetStone_Quality:無法將I_GameData轉換為S_CardData");
			return -1;
		}

		// The enum result of GetQuality is cast to int for CompareValue_DESC, and uncastable items
		// use -1.
		return (int)pCardData.GetQuality();
	}
}

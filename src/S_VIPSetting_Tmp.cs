/*
 * Holds one VIP setting row with a value per VIP level 0 to 15. ParseJson fills VIPInfo and
 * records the highest level with a positive value. GetVIPDest looks up a row by the VIP type's
 * numeric value and builds display text for one level.
 */
using System;

/// <summary>
/// VIP參數
/// </summary>
public class S_VIPSetting_Tmp : I_BaseDBF
{
	public int GUID;
	public string Name;
	public string Desc;
	public string Desc_EN;
	// VIP0 ~ VIP15
	public int[] VIPInfo = null;
	public int VIPCostCountMaxIndex;

	public S_VIPSetting_Tmp()
	{ }

	#region I_BaseDBF
	public int GetGUID()
	{
		return this.GUID;
	}

	/// <summary>
	/// 解析Json資料
	/// </summary>
	/// <param name="JsonString"></param>
	/// <param name="Record"></param>
	public void ParseJson(string JsonString, I_BaseDBF Record)
	{
		if (!(Record is S_VIPSetting_Tmp))
		{
			return;
		}

		this.Desc = GameDataDB.TransStringByLanguageType(Desc, this.Desc_EN);

		this.VIPInfo = new int[16];
		JsonData2 pJson = new JsonData2(JsonString);

		this.VIPCostCountMaxIndex = 0;
		// VIPCostCountMaxIndex ends at the last index with a positive value. With VIP3=5, VIP7=10
		// and the rest 0, it becomes 7; with all values 0, it stays 0.
		for (int i = 0; i <= 15; ++i)
		{
			int value = ParseTools.ParseInt(pJson, string.Format("VIP{0}", i));
			if (value > 0)
			{
				this.VIPCostCountMaxIndex = i;
			}

			this.VIPInfo[i] = value;
		}
	}
	#endregion

	#region 常用函式
	/// <summary>
	/// 取得VIP效果顯示字串
	/// </summary>
	/// <param name="pVIPData"></param>
	/// <returns></returns>
	public static string GetVIPDest(S_VIPInfoData pVIPData)
	{
		return GetVIPDest(pVIPData.emType, pVIPData.VIPLevel);
	}

	/// <summary>
	/// Problems come back as message strings rather than null. A level whose value is 0 or below
	/// gives an empty string.
	/// </summary>
	public static string GetVIPDest(ENUM_VIPType emType, int VIPLevel)
	{
		S_VIPSetting_Tmp pTmp = GameDataDB.VIPSettingDB.GetData((int)emType);
		if (pTmp == null)
		{
			return string.Format("無法取得VIP[{0}]的樣版", emType);
		}

		if (VIPLevel < 0 || VIPLevel >= pTmp.VIPInfo.Length)
		{
			return string.Format("GetVIPInfo_MaxCount:VIP樣版[{0}]中,沒有針對VIPLv[{1}]設定數值", emType, VIPLevel);
		}

		if (pTmp.Desc == null || pTmp.Desc.Length == 0)
		{
			return string.Format("{0}沒有設定說明字串", emType);
		}

		if (pTmp.VIPInfo[VIPLevel] <= 0)
		{
			return string.Empty;
		}

		if (emType == ENUM_VIPType.ItemMallMoneyEnchange)
		{
			return pTmp.Desc;
		}

		// For example, Desc "Gain [ShowValue] more" with value 5 gives "Gain 5 more".
		// ItemMallMoneyEnchange returns Desc unchanged, above.
		return pTmp.Desc.Replace("[ShowValue]", pTmp.VIPInfo[VIPLevel].ToString());
	}
	#endregion
}

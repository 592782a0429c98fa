/*
 * Holds one pet template. ParseJson localizes Name and DescStr, turns "[L]" markers into newlines,
 * and appends the GUID to the static GUIDs list; GetRandPet draws from that list. The instance
 * helpers derive display text and limits from emQuality and emPetType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

// 寵物
public class S_Pet_Tmp : I_BaseDBF
{
	public int GUID;
	public string Name;
	public string Name_EN;
	public int UseMobAvatar; // 是否採用怪物
	public string AvatarID;
	public float UIScale;
	public float UIPosY;
	public string Icon;
	public string DescStr;
	public string DescStr_EN;
	public ENUM_PetType emPetType;
	public ENUM_Quality emQuality;
	public float MoveSpeed;
	public float PickRange;// 撿取範圍 微調整單位公尺(或世界座標)
	public int iSkillID_0;
	public int iSkillID_1;
	public int iSkillID_2;
	public int iSkillID_3;
	public int iPetLvID;
	public int iPetStoneLvID;
	public int Store_Probability;
	public int Friend_Probability;

	public S_Pet_Tmp()
	{}

	#region 重新計算寵物數量
	/// <summary>
	/// 記錄所有寵物編號的List
	/// </summary>
	public static List<int> GUIDs = new List<int>();
	#endregion

	#region I_BaseDBF
	public int GetGUID()
	{
		return GUID;
	}

	/// <summary>
	/// 解析Json資料
	/// </summary>
	/// <param name="JsonString"></param>
	/// <param name="Record"></param>
	public void ParseJson(string JsonString, I_BaseDBF Record)
	{
		this.Name = GameDataDB.TransStringByLanguageType(this.Name, this.Name_EN);
		this.DescStr = GameDataDB.TransStringByLanguageType(this.DescStr, this.DescStr_EN);
		if (this.DescStr != null)
		{
			this.DescStr = this.DescStr.Replace("[L]", "\n");
		}
		
		// ParseJson does no type check, and each call appends, so GUIDs holds one entry per parse
		// call. It feeds GetRandPet.
		GUIDs.Add(GUID);
	}
	#endregion

	#region 常用函式
	/// <summary>
	/// 取得包含顏色的名稱
	/// </summary>
	/// <returns></returns>
	public string GetName_WithColor()
	{
		if (Name == null || Name == string.Empty)
		{
			UnityEngine.Debug.LogWarning("GetName_WithColor:無法取得樣版的名稱");
			return "樣版的名稱不存在";
		}

		// White is the fallback for a quality not listed below, and that case also logs a warning.
		string Color = "[ffffff]";
		switch (emQuality)
		{
			case ENUM_Quality.Orange:
				Color = "[FFE26C]";
				break;
			case ENUM_Quality.Purple:
				Color = "[CF8DE8]";
				break;
			case ENUM_Quality.Blue:
				Color = "[2FBAF3]";
				break;
			case ENUM_Quality.Green:
				Color = "[A7E229]";
				break;
			case ENUM_Quality.Normal:
				Color = "[E5D8D5]";
				break;
			case ENUM_Quality.Soul_1:
				Color = "[E5D8D5]";
				break;
			case ENUM_Quality.Soul_2:
				Color = "[E5D8D5]";
				break;
			case ENUM_Quality.Soul_3:
				Color = "[E5D8D5]";
				break;
			default:
				UnityEngine.Debug.LogWarning("沒有針對品質[" + emQuality + "]設定色碼");
				break;
		}

		// The colour tag wraps the name and closes with [-]. A Blue pet named "Foo" gives
		// "[2FBAF3]Foo[-]".
		return string.Format("{0}{1}[-]", Color, Name);
	}

	/// <summary>
	/// 取得一個隨機寵物
	/// </summary>
	/// <returns></returns>
	public static int GetRandPet()
	{
		int Count = GUIDs.Count;
		if (Count <= 0)
		{
			return -1;
		}

		// The int Range excludes its upper bound, so the index runs from 0 to Count - 1.
		int RandIndex = UnityEngine.Random.Range(0, Count);
		return GUIDs[RandIndex];
	}

	/// <summary>
	/// 取得技能等級上限
	/// </summary>
	/// <returns></returns>
	public int GetSkillMaxLv()
	{
		switch (emPetType)
		{
			case ENUM_PetType.Egg:
				return 100;// 魔石蛋等級上限
			case ENUM_PetType.ElementCub:
			case ENUM_PetType.MagicCub:
				return 100;// 幼獸等級上限
			case ENUM_PetType.Beast:
				return 100;// 魔石獸等級上限
			default:
				// Every listed type caps at 100. Any other type gets 0.
				return 0;
		}
	}

	/// <summary>
	/// 取得進化資料,如果返回-1表示無法進化
	/// </summary>
	/// <returns></returns>
	public int GetEvolutionCost()
	{
		switch (emPetType)
		{
			case ENUM_PetType.Egg:
				return 10000;// 魔石蛋進化花費
			case ENUM_PetType.ElementCub:
			case ENUM_PetType.MagicCub:
				return 100000;// 幼獸進化花費
			default:
				// Only eggs and the two cub types can evolve. Beast and any other type return -1.
				return -1;
		}
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder("GUID:" + this.GUID);
		sb.Append("\n Name:" + this.Name);
		sb.Append("\n AvatarID:" + this.AvatarID);
		sb.Append("\n Icon:" + this.Icon);
		sb.Append("\n MoveSpeed:" + this.MoveSpeed);
		sb.Append("\n PickRange:" + this.PickRange);
		return sb.ToString();
	}
	#endregion
}

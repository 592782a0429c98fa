/*
 * Plain data classes for quest, achievement, book, card-reward, daily-target and rating packets.
 * Each class sets its PKID field to a fixed number that marks the packet kind. The CtoS classes
 * are filled by static senders such as those in JsonSlot_Quest. The StoC classes are the types
 * JsonSlot_Quest registers for incoming data.
 */
using UnityEngine;
using GameFramework;

public class JSONPG_StoC_QuestPackUpdate
{
	public int QuestID;
	public int QuestPos;
	public int Count;
	public int Finish;
	/// <summary>
	/// PKID numbers across these classes run from 1200 upward but are not declared in numeric
	/// order; 1210, 1213 and 1216 appear near the end.
	/// </summary>
	public int PKID = 1200;
}
public class JSONPG_CtoS_GetQuestReward
{
	public int QuestID;
	public int PKID = 1201;
}

public class JSONPG_CtoS_CastWeaponStoneSkill
{
	public int SkillID;
	public int PKID = 1202;
}

public class JSONPG_CtoS_GetDailyQuestReward
{
	public int QuestCount;
	public int PKID = 1204;
}

/// <summary>
/// The Quest handler treats only a QuestID of exactly -1 specially, showing a notice instead of a
/// reward.
/// </summary>
public class JSONPG_StoC_GetDailyQuestRewardFinish
{
	public int QuestID; // QuestID<0代表是提交全部
	public int PKID = 1205;
}

public class JSONPG_StoC_GetQuestRewardFinish
{
	public int QuestID;
	public int GiftCount;
	public int PKID = 1203;
}
public class JSONPG_CtoS_GetAchievementReward
{
	public int QuestPos;
	public int PKID = 1206;
}
public class JSONPG_StoC_GetAchievementRewardFinish
{
	public int QuestID;
	public int PKID = 1207;
}
public class JSONPG_CtoS_GetStoneBookReward
{
	public int GroupID;
	public int PKID = 1208;
}
public class JSONPG_StoC_GetStoneBookRewardResult
{
	public int GroupID;
	public int GiftboxID;
	public int PKID = 1209;
}
public class JSONPG_CtoS_GetPetBookReward
{
	public int GroupID;
	public int PKID = 1211;
}
public class JSONPG_StoC_GetPetBookRewardResult
{
	public int GroupID;
	public int GiftboxID;
	public int PKID = 1212;
}
public class JSONPG_StoC_GetItemMallCardRewardResult
{
	/// <summary>
	/// emType travels as an int. The handler casts it to ENUM_GameRefreshEvent, and a GetIncome of
	/// zero or less produces a notice instead of a reward.
	/// </summary>
	public int emType;
	public int GetIncome;
	public int PKID = 1214;
}
public class JSONPG_StoC_GiveExtensionQuestFaile
{
	public int reason;
	public int PKID = 1215;
}
public class JSONPG_StoC_GetDailyTargetTreasureFinish
{
	public int index;
	public int PKID = 1217;
}
public class JSONPG_CtoS_GetItemMallCardReward
{
	public int emType;
	public int PKID = 1213;
}
public class JSONPG_CtoS_GameRatingFinish
{
	public int iType;
	public int PKID = 1210;
}
public class JSONPG_CtoS_GetDailyTargetTreasure
{
	public int iIndex;
	public int PKID = 1216;
}

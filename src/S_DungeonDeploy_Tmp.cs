/*
 * Holds one deployment record for a dungeon block. The record carries trigger conditions, a
 * road-sign angle range and fixed-size slot lists of mob, regular-mob, object, box, boss and
 * second-phase boss IDs. ParseJson fills only the slot lists, reading numbered JSON keys of the
 * form Prefix_index through the two GetDataByType overloads. Each call appends one entry per slot,
 * whatever ParseTools.ParseInt returns for it. GetRegular_MobDBFIndex then searches the
 * regular-mob slots for an unused position holding a given mob, and S_Dungeon_Tmp walks these
 * lists to collect the IDs a dungeon needs.
 */
using UnityEngine;
using System.Collections.Generic;
//データ表
public class S_DungeonDeploy_Tmp : I_BaseDBF
{
    /// <summary>
    /// Slot limits per category. ParseJson reads exactly this many numbered keys for each one, so
    /// the mob keys are Mob_0 through Mob_4.
    /// </summary>
    private const int DEPLOY_MOB_MAX = 5;
    public const int DEPLOY_REGULAR_MOB_MAX = 5;
    private const int DEPLOY_OBJECT_MAX = 3;
    private const int DEPLOY_BOX_MAX = 1;
    private const int DEPLOY_BOSS_MAX = 1;
    private const int DEPLOY_BOSS2ND_MAX = 1;
    public int GUID;//編號

    public string Name;//備註

    public int MapPoint;//地圖上的位置(層級編號)

    public int BlockPoint;//層級的位置(層級區塊編號)

    public int PosGroupID;//位置集中區

    public int TriggerByKill;//發動條件 必須殺死多少怪物才發動 不可小於0

    public int TriggerToGear;//目地檔位 必須到指定檔位才發動 不可小於0

    public int TriggerFromGear;//出發檔位 必須來自指定檔位才發動 不可小於0

    public int RoadSignDegreesBegin;//路標角度起

    public int RoadSignDegreesEnd;//路標角度終

    public int ObjectCount;//設置物件數量 至少0且不可大於三

    public int BoxCount;//設置箱子數量 至少0 且不可大於1

    public int BossWarning;//是否為BOSS出現動畫前置站 可為0 否 (1)-1

    public List<int> MobDBFID = new List<int>();//設置怪物

    /// <summary>
    /// The key is the slot index, from 0 to DEPLOY_REGULAR_MOB_MAX - 1, and the value is the mob ID
    /// in that slot. GetRegular_MobDBFIndex returns these keys as positions.
    /// </summary>
    public Dictionary<int, int> Regular_MobDBFID = new Dictionary<int, int>();//設置特殊角色小怪
    public List<int> ObjDBFID = new List<int>();//設置物品

    public List<int> BoxDBFID = new List<int>();//設置箱子

    public List<int> BossDBFID = new List<int>();//設置BOSS

    public List<int> Boss2ndDBFID = new List<int>();//設置BOSS半血時替換者


    public S_DungeonDeploy_Tmp()
    {
    }
    public int GetGUID()
    {
        return GUID;
    }
    /// <summary>
    /// Does nothing unless Record is an S_DungeonDeploy_Tmp. It appends to the existing collections
    /// instead of replacing them. The scalar fields such as TriggerByKill are not assigned here.
    /// </summary>
    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
        if (!(Record is S_DungeonDeploy_Tmp))
        {
            return;
        }

        JsonData2 Values = new JsonData2(JsonString);
        GetDataByType(Values, "Mob", DEPLOY_MOB_MAX, MobDBFID);
        GetDataByType(Values, "RegularMob", DEPLOY_REGULAR_MOB_MAX, Regular_MobDBFID);
        GetDataByType(Values, "Object", DEPLOY_OBJECT_MAX, ObjDBFID);
        GetDataByType(Values, "Box", DEPLOY_BOX_MAX, BoxDBFID);
        GetDataByType(Values, "Boss", DEPLOY_BOSS_MAX, BossDBFID);
        GetDataByType(Values, "Boss2nd", DEPLOY_BOSS2ND_MAX, Boss2ndDBFID);
    }

    /// <summary>
    /// Builds keys like "Box_0" for Prefix "Box" and Count 1. Every parsed value is appended,
    /// including zero or negative ones, so a list position always equals its slot number.
    /// </summary>
    private void GetDataByType(JsonData2 values, string Prefix, int Count, List<int> IDs)
    {
        for (int i = 0; i < Count; i++)
        {
            int Data = ParseTools.ParseInt(values, string.Format("{0}_{1}", Prefix, i));
            IDs.Add(Data);
        }
    }
    /// <summary>
    /// Uses the same key scheme but stores each value under its slot index. Dictionary.Add throws
    /// on an existing key, so this can fill a given dictionary only once.
    /// </summary>
    private void GetDataByType(JsonData2 values, string Prefix, int Count, Dictionary<int, int> IDs)
    {
        for (int i = 0; i < Count; i++)
        {
            int Data = ParseTools.ParseInt(values, string.Format("{0}_{1}", Prefix, i));
            IDs.Add(i, Data);
        }
    }

    /// <summary>
    /// 取得Position Index
    /// Position是從0開始算
    /// </summary>
    public int GetRegular_MobDBFIndex(List<int> UsedIndex, int MobDBFID)
    {
        // Returns a slot index whose mob equals MobDBFID and is not in UsedIndex, or -1 if there
        // is none. Empty (non-positive) slots never match. Example: slots {0:12, 1:0, 2:12},
        // MobDBFID 12 and UsedIndex {0} give 2.
        foreach (KeyValuePair<int, int> TempMob in Regular_MobDBFID)
        {
            if (TempMob.Value <= 0)
            {
                continue;
            }

            if (!TempMob.Value.Equals(MobDBFID))
            {
                continue;
            }

            //該Index有被使用過了
            int MobIndex = UsedIndex.FindIndex(r => r.Equals(TempMob.Key));
            if (MobIndex != -1)
            {
                continue;
            }

            return TempMob.Key;
        }

        return -1;
    }

    public override string ToString()
    {
        // Reports only the GUID and collection sizes, which is enough to see whether ParseJson
        // filled every slot category.
        System.Text.StringBuilder Builder = new System.Text.StringBuilder("GUID:" + this.GUID);
        Builder.Append("\n MobDBFID size:" + this.MobDBFID.Count);
        Builder.Append("\n Regular_MobDBFID size:" + this.Regular_MobDBFID.Count);
        Builder.Append("\n ObjDBFID size:" + this.ObjDBFID.Count);
        Builder.Append("\n BoxDBFID size:" + this.BoxDBFID.Count);
        Builder.Append("\n BossDBFID size:" + this.BossDBFID.Count);
        Builder.Append("\n Boss2ndDBFID size:" + this.Boss2ndDBFID.Count);

        return Builder.ToString();
    }
}

/*
 * Holds one weapon skill record loaded from JSON, and builds per-character copies of it by level
 * mapping and summing. ParseJson or ParseJson_Normal fill the four cast-link lists and the
 * SkillValues table from numbered JSON keys, keeping only nonzero values whose IDs fall inside the
 * type bands. GetDataWithLvMapping clones a WeaponSkillDB record, swaps values below -100000 for
 * entries of WeaponSkillMappingDB at the given level, and expands placeholder tokens in the
 * description. GetWeaponSkillTmp_ByItemData gathers the weapon's own skill, its stones and
 * optionally its cards. GetWeaponSkillTmp_BySkillIDs clones the first of these and folds the rest
 * in through AddWeaponSkillValue, which works only on a copy whose GUID is -1. Static key-name
 * caches and band tables are built on first use and shared by every instance.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

//=======================================================
//武器法術技能的個別樣版
//======================================================
public class S_WeaponSkill_Tmp : I_BaseDBF
{
    //法術編號
    public int GUID;

    //法術說明
    public string Name;
    //法術說明(英文)
    public string Name_EN;

    //法術說明
    public string DescStr;
    //法術說明(英文)
    public string DescStr_EN;

    //法術Icon
    public string Icon;

    //法術類型
    public ENUM_SkillType emSkillType;

    //傷害類型
    public ENUM_DmgType emDmgType;

    //特效編號[吟唱特效]
    public string EffectID;

    //以下是在MagicSkillEffect上設定

    //施放法術時,歸零角色1般攻的百分比
    public int ReturnNAttack;


    //修正釋放方向的夾角
    public int EulerAngle;

    //攻擊距離
    public float AttackRange;

    //消耗
    public int Cost;

    //法術放出時,是否一併歸零角色的攻擊頻率 0:歸零 1:不歸零
    public int NotRefRoleAtk;

    //延遲多久才出現(毫秒)
    public int DelayTime;

    //從左方技能串連上下一個技能時,串連的技能論發動的目標是左方[自己位置] 右方[作用目標位置]
    public ENUM_TargetType LinkCastPos;

    //串接的法術技能,是否忽略對牆壁的傷害判定(true:忽略不判斷牆壁 false:必須要心頭視線才發動技能)
    public int IgnoreTarget;

    //從左方技能串連上下一個射線類型技能時的角度
    public float BullLinkCastAngle;

    //觸發結束串接條件(0:未擊中才觸發 1:一率觸發)
    public int FinishCastState;

    //執行時對映角色等級
    public int MappingLv;

    //技能中沒有數值的數值
    public float AttkFreq;  //每秒可施放次數 1000/攻擊間隔
    /// <summary>
    /// Neither this nor AttkFreq is read from the JSON; CalForShowInfo fills both, so they stay 0
    /// until it has run on the instance.
    /// </summary>
    public float DmgPerSec; //每秒傷害值

    //法術技能連鎖,Buff發動時串連的其他法術技能(POST_USE_SKILL)
    //法術施放時,串連的技能(POST_CAST_SKILL_ID)
    public List<S_CastLink> ShutCast = new List<S_CastLink>();

    //法術技能連鎖,打到目標時串連的其他法術技能(POST_HIT_TARGET_SKILL_ID)
    //法術施放命中時,串連的技能(POST_CAST_SKILL_ID)
    public List<S_CastLink> HitCast = new List<S_CastLink>();

    //法術技能連鎖,殺死目標時串連的其他法術技能(POST_HIT_KILL_SKILL_ID)
    //法術施放命中出現致死時,串連的技能(POST_CAST_SKILL_ID)
    public List<S_CastLink> KillCast = new List<S_CastLink>();

    //法術技能結束,串連的其他法術技能 觸發結束串接條件(0:未擊中才觸發 1:一率觸發)
    public List<S_CastLink> FinishCast = new List<S_CastLink>();

    //特定法術編號的數值資訊{法術技能編號,技能數值}
    public Dictionary<ENUM_WeaponSkillID, float> SkillValues = new Dictionary<ENUM_WeaponSkillID, float>();

    /// <summary>
    /// Starts as an empty record. GUID -1 marks an instance that is not a loaded database row,
    /// which AddWeaponSkillValue and MinusWeaponSkillValue require, and SkillCoolDown -1 means the
    /// cooldown is not yet computed. The list capacities only preallocate and put no limit on how
    /// many links can be added.
    /// </summary>
    public S_WeaponSkill_Tmp()
    {
        GUID = -1;
        EffectID = String.Empty;
        emSkillType = ENUM_SkillType.Null;
        ShutCast.Capacity = 10;
        HitCast.Capacity = 3;
        KillCast.Capacity = 3;
        FinishCast.Capacity = 3;
        SkillCoolDown = -1.0f;
    }

    // 取得 GUID
    public int GetGUID()
    {
        return GUID;
    }

    /// <summary>
    /// Returns the listed fields to the constructor state so the instance can be reused as the
    /// target of GetWeaponSkillTmp_BySkillIDs. Reset leaves SkillValues, Name, DescStr and the
    /// range and angle fields alone; in GetWeaponSkillTmp_BySkillIDs the following Clone replaces
    /// them.
    /// </summary>
    public void Reset()
    {
        GUID = -1;
        EffectID = String.Empty;
        Cost = 0;
        emSkillType = ENUM_SkillType.Null;

        ShutCast.Clear();
        HitCast.Clear();
        KillCast.Clear();
        FinishCast.Clear();
        // Clearing the cached cooldown forces GetSkillCoolDown to recompute it from the new type
        // and frequency values.
        SkillCoolDown = -1.0f;
    }

    // 解開 Json 得到每一欄位
    public void ParseJson(String JsonString, I_BaseDBF Record)
    {
        // Fills the cast-link lists and SkillValues from the raw JSON text, and reads the name and
        // description fields with whatever values they already hold when this runs. Record is only
        // type-checked, never read. Every call scans IDs 0 to 906 and formats a key for each one
        // in range; ParseJson_Normal does the same work from cached key strings.
        if (!(Record is S_WeaponSkill_Tmp)) return;

        // Only Name and DescStr receive the result of TransStringByLanguageType; the _EN fields
        // stay as loaded.
        Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
        if (DescStr != null)
        {
            // The [L] marker in the data stands for a line break. It is replaced in both languages
            // before the choice, so either result already has real newlines.
            DescStr = DescStr.Replace("[L]", "\n");
        }
        if (DescStr_EN != null)
        {
            DescStr_EN = DescStr_EN.Replace("[L]", "\n");
        }
        DescStr = GameDataDB.TransStringByLanguageType(DescStr, DescStr_EN);

        JsonData2 values = new JsonData2(JsonString);

        // An empty JSON object is only logged; parsing goes on with it.
        if(values.Count == 0)
            Debug.LogWarning(" GUID[" + GUID + "] values.Count==0");

        // 法術相連載入資料 
        // 發動連結	<Shut&Hit&Kill&Finish> _1 ~Rate 機率/0完全不發動_連結技能ID/0完全不發動
        if (ShutCastRateStr == null)
            CreateLinkCastLoadStr();

        // The key arrays are static and built together, so testing ShutCastRateStr alone tells
        // whether all eight exist. Each call appends to the lists, so they are expected to be
        // empty first, as after construction or Reset.
        ParseCastLink2(values, ShutCastRateStr, ShutCastStr, ShutCast);
        
        ParseCastLink2(values, HitCastRateStr, HitCastStr, HitCast);

        ParseCastLink2(values, KillCastRateStr, KillCastStr, KillCast);

        ParseCastLink2(values, FinishCastRateStr, FinishCastStr, FinishCast);

        // 技能數值
        for (int i = 0, size = 907; i < size; ++i)
        {
            // CheckInRange keeps only IDs strictly inside one of the bands, e.g. 101 to 118 for
            // the band 100/119. On its first call it also builds SkillMinValues and
            // SkillMaxValues, which the type check below depends on.
            if (!CheckInRange(i))   //不是這個法術類型的索引值,跳過
                continue;

            //是法術技能特化數值時,發動法術類型不對跳過
            if (i >= 101 && emSkillType != ENUM_SkillType.Null)
            {
                int SkillType = (int)emSkillType;
                // Type-specific IDs (101 and up) are kept only when strictly inside the band whose
                // index equals the skill type's numeric value. Worked example: a type whose value
                // is 2 uses band 200/211, so ID 205 is read and ID 101 is skipped. IDs below 101,
                // and every ID when the type is Null, skip this check.
                if (i <= SkillMinValues[SkillType] || i >= SkillMaxValues[SkillType])
                    continue;
            }


            float iValue = ParseTools.ParseFloat(values, String.Format("{0}", i));
            // Zero is never stored, so a missing key and a zero value look the same through
            // GetSkillValue_Int and GetSkillValue_Float, which both return 0 for absent IDs. Each
            // ID is visited once per call, so Add meets no repeated key within one call.
            if (iValue != 0.0f)
            {
                SkillValues.Add((ENUM_WeaponSkillID)i, iValue);
            }
        }

        if (GUID == 108920)
        {
            Debug.Log("S_WeaponSkill_Tmp:GUID 101 SkillValue112[" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullte_Shape_Size) + "]");
        }
    }

    // 解開 Json 得到每一欄位
    public void ParseJson_Normal(String JsonString, I_BaseDBF Record)
    {
        // Does the same parsing as ParseJson but without the name and description handling. It
        // walks a cached list of in-range IDs and their key strings instead of formatting each
        // key.
        if (!(Record is S_WeaponSkill_Tmp)) return;

        JsonData2 values = new JsonData2(JsonString);

        // 法術相連載入資料 
        // 發動連結	<Shut&Hit&Kill&Finish> _1 ~Rate 機率/0完全不發動_連結技能ID/0完全不發動
        if (ShutCastRateStr == null)
            CreateLinkCastLoadStr();

        ParseCastLink2(values, ShutCastRateStr, ShutCastStr, ShutCast);

        ParseCastLink2(values, HitCastRateStr, HitCastStr, HitCast);

        ParseCastLink2(values, KillCastRateStr, KillCastStr, KillCast);

        ParseCastLink2(values, FinishCastRateStr, FinishCastStr, FinishCast);

        // 技能數值
        if (SkillIDs == null)
            CreateSkillIDs();

        // SkillIDs and strSkillIDs are filled in step by CreateSkillIDs, so index i gives an ID
        // and its matching JSON key, e.g. 101 and "101".
        for (int i = 0, iMax = SkillIDs.Count; i < iMax; i++)
        {
            String key = strSkillIDs[i];
            int id = SkillIDs[i];

            //是法術技能特化數值時,發動法術類型不對跳過
            if (id >= 101 && emSkillType != ENUM_SkillType.Null)
            {
                int SkillType = (int)emSkillType;
                // Same type-band filter as in ParseJson. SkillMinValues is already built here
                // because CreateSkillIDs went through CheckInRange.
                if (id <= SkillMinValues[SkillType] || id >= SkillMaxValues[SkillType])
                    continue;
            }

            float iValue = ParseTools.ParseFloat(values, key);
            if (iValue != 0.0f)
            {
                SkillValues.Add((ENUM_WeaponSkillID)id, iValue);
            }
        }
    }

    /// <summary>
    /// Band table shared by all instances: entry i spans the IDs strictly between SkillMinValues[i]
    /// and SkillMaxValues[i]. Index 0 covers common values 1 to 3, and the parsers also use the
    /// other indexes as numeric skill types. Both arrays stay null until CheckInRange first runs.
    /// </summary>
    private static int[] SkillMinValues = null;
    private static int[] SkillMaxValues = null;
    /// <summary>
    /// 檢查SkillID是否有在各技能類型的位置上
    /// </summary>
    private bool CheckInRange(int SkillID)
    {
        // Builds both arrays on the first call; the length check guards the index-by-index pairing
        // that the loop below relies on.
        if (SkillMinValues == null)
        {
            SkillMinValues = new int[] { 0, 100, 200, 300, 400, 500, 600, 700, 800, 900 };
            SkillMaxValues = new int[] { 4, 119, 211, 304, 409, 508, 602, 704, 803, 906 };

            if (SkillMinValues.Length != SkillMaxValues.Length)
            {
                Debug.LogError("SkillMinValues跟SkillMaxValues的長度不一致");
                return false;
            }
        }

        int iMax = SkillMinValues.Length;
        for (int i = 0; i < iMax; i++)
        {
            // Both ends are exclusive: with band 0/4, IDs 1, 2 and 3 pass while 0 and 4 fail; with
            // band 900/906, IDs 901 to 905 pass.
            if (SkillID > SkillMinValues[i] && SkillID < SkillMaxValues[i])
            {
                return true;
            }
        }

        // IDs in no band, such as 50 or 150, return false and are never read from the JSON.
        return false;
    }

    /// <summary>
    /// Built once by CreateSkillIDs and shared by every instance. The two lists are parallel,
    /// holding each in-range ID and its decimal string, so ParseJson_Normal needs no formatting per
    /// call.
    /// </summary>
    private static List<int> SkillIDs;
    private static List<String> strSkillIDs;
    private void CreateSkillIDs()
    {
        SkillIDs = new List<int>();
        strSkillIDs = new List<String>();

        // Covers the same 0 to 906 range as ParseJson, so both parsers read the same set of keys
        // before the type filter.
        for (int i = 0, size = 907; i < size; ++i)
        {
            if (!CheckInRange(i))   //不是這個法術類型的索引值,跳過
                continue;

            SkillIDs.Add(i);
            strSkillIDs.Add(i.ToString());
        }
    }

    // 法術相連載入資料 
    // 發動連結	<Shut&Hit&Kill&Finish> _1 ~Rate 機率/0完全不發動_連結技能ID/0完全不發動
    private void ParseCastLink(JsonData values, String PreString, List<S_CastLink> CastLinks, int size)
    {
        // Older form of ParseCastLink2 that formats its keys on each call: for PreString "HitCast"
        // and i 2 it reads "HitCastRate_2" and "HitCast_2". Slots run from 1 to size inclusive.
        for (int i = 1; i <= size; i++)
        {
            S_CastLink CastLink = new S_CastLink();
            CastLink.CastRate = ParseTools.ParseInt(values, String.Format("{0}Rate_{1}", PreString, i));
            CastLink.CastSkillID = ParseTools.ParseInt(values, String.Format("{0}_{1}", PreString, i));

            // A slot whose skill ID is 0 means no link and is dropped whatever its rate, while a
            // nonzero ID with rate 0 is still kept.
            if (CastLink.CastSkillID == 0)
                continue;

            CastLinks.Add(CastLink);
        }
    }

    /// <summary>
    /// Key names for the four link kinds, shared by all instances and built once by
    /// CreateLinkCastLoadStr. Each Rate array lines up index by index with its ID array.
    /// </summary>
    private static String[] ShutCastRateStr;
    private static String[] ShutCastStr;
    private static String[] HitCastRateStr;
    private static String[] HitCastStr;
    private static String[] KillCastRateStr;
    private static String[] KillCastStr;
    private static String[] FinishCastRateStr;
    private static String[] FinishCastStr;
    private void CreateLinkCastLoadStr()
    {
        // Three slots per kind, so ParseCastLink2 reads at most three links of each kind from a
        // record.
        DoCreateLinkCastLoadStr("ShutCast", ref ShutCastRateStr, ref ShutCastStr, 3);
        DoCreateLinkCastLoadStr("HitCast", ref HitCastRateStr, ref HitCastStr, 3);
        DoCreateLinkCastLoadStr("KillCast", ref KillCastRateStr, ref KillCastStr, 3);
        DoCreateLinkCastLoadStr("FinishCast", ref FinishCastRateStr, ref FinishCastStr, 3);
    }
    /// <summary>
    /// Index i holds the key for slot i + 1, so with PreString "KillCast" the arrays become
    /// KillCastRate_1..3 and KillCast_1..3. The ref parameters let one helper fill any of the
    /// static pairs.
    /// </summary>
    private void DoCreateLinkCastLoadStr(String PreString, ref String[] RateStr, ref String[] IDStr, int size)
    {
        RateStr = new String[size];
        IDStr = new String[size];

        for (int i = 0; i < size; i++)
        {
            RateStr[i] = String.Format("{0}Rate_{1}", PreString, i + 1);
            IDStr[i] = String.Format("{0}_{1}", PreString, i + 1);
        }
    }

    /// <summary>
    /// Reads slot i from the keys at index i of the two arrays, which must have the same length.
    /// Links with ID 0 are skipped as in ParseCastLink, and the rest are appended in slot order.
    /// </summary>
    private void ParseCastLink2(JsonData2 values, String[] ParseRateStr, String[] ParseStr, List<S_CastLink> CastLinks)
    {
        int iMax = ParseRateStr.Length;
        for (int i = 0; i < iMax; i++)
        {
            S_CastLink CastLink = new S_CastLink();
            CastLink.CastRate = ParseTools.ParseInt(values, ParseRateStr[i]);
            CastLink.CastSkillID = ParseTools.ParseInt(values, ParseStr[i]);

            if (CastLink.CastSkillID == 0)
                continue;

            CastLinks.Add(CastLink);
        }
    }

    //取得技能數值
    public int GetSkillValue_Int(ENUM_WeaponSkillID SkillID)
    {
        // The cast truncates toward zero, so a stored 2.7 reads as 2 and -2.7 as -2; absent IDs
        // give 0.
        if (SkillValues.ContainsKey(SkillID))
            return (int)SkillValues[SkillID];

        return 0;
    }
    /// <summary>
    /// Absent IDs give 0, which matches the parsers, since they never store zeros.
    /// </summary>
    public float GetSkillValue_Float(ENUM_WeaponSkillID SkillID)
    {
        if (SkillValues.ContainsKey(SkillID))
            return SkillValues[SkillID];

        return 0.0f;
    }

    //法術的冷卻時間為全域時間冷卻,也包含法術對應前後法術串接時造成的冷卻
    public float SkillCoolDown = -1.0f;
    /// <summary>
    /// Computed once and cached in SkillCoolDown, where -1 means not yet computed; Reset and the
    /// constructor set that sentinel again. Bullet and Laser convert their frequency value from
    /// milliseconds to seconds, e.g. Bullet_Freq 250 gives 0.25. Every other type, including Null,
    /// gets 0.5 seconds.
    /// </summary>
    public float GetSkillCoolDown()
    {
        if (SkillCoolDown != -1.0f)
        {
            return SkillCoolDown;
        }

        switch(emSkillType)
        {
            case ENUM_SkillType.Bullet:
                SkillCoolDown = GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Freq) / 1000.0f;
                break;
            case ENUM_SkillType.Laser:
                SkillCoolDown = GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Freq) / 1000.0f;
                break;
            default:
                SkillCoolDown = 0.5f;
                break;
        }

        return SkillCoolDown;
    }

    //取得武器實際可取得的傷害數值
    public int GetWeaponSkillDmg()
    {
        // Picks the damage value ID that matches the skill type, and GetSkillValue_Int truncates
        // it to int. Buff, Summon, Restore, Null and any other type not listed log a warning and
        // return 0.
        switch (emSkillType)
        {
            case ENUM_SkillType.Bullet:
                return GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_Dmg);
            case ENUM_SkillType.Laser:
                return GetSkillValue_Int(ENUM_WeaponSkillID.Laser_Dmg);
            case ENUM_SkillType.Explode:
                return GetSkillValue_Int(ENUM_WeaponSkillID.Explode_Dmg);
            case ENUM_SkillType.Ground:
                return GetSkillValue_Int(ENUM_WeaponSkillID.Ground_Dmg);
            case ENUM_SkillType.Particle:
                return GetSkillValue_Int(ENUM_WeaponSkillID.Particle_Dmg);
            default:
                Debug.LogWarning("GetWeaponSkillDmg:目前的法術類型[" + emSkillType + "]沒有傷害值可以取得");
                return 0;
        }      
    }

    public ENUM_DmgType GetDmgType()
    {
        return emDmgType;
    }

    //取得武器實際可取得的MP消耗數值
    public int GetWeaponSkillCost()
    {
        return Cost;
    }

    /// <summary>
    /// Fills AttkFreq and DmgPerSec for display. Worked example: Bullet_Freq 250 and Bullet_Dmg 30
    /// with AddDmg 10 give AttkFreq 1000 / 250 = 4 and DmgPerSec (10 + 30) * 4 = 160. Only Bullet
    /// and Laser supply a frequency and damage here. Other types, or either value being 0, leave
    /// both fields untouched, which also avoids dividing by zero.
    /// </summary>
    public static void CalForShowInfo(S_WeaponSkill_Tmp pSkillTmp, float AddDmg)
    {
        if (pSkillTmp == null)
            return;

        float Skill_Freq = 0.0f;
        float OrgSkillDmg = 0.0f;
        switch (pSkillTmp.emSkillType)
        {
            case ENUM_SkillType.Bullet:
                Skill_Freq = pSkillTmp.GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Freq);
                OrgSkillDmg = pSkillTmp.GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Dmg);
                break;
            case ENUM_SkillType.Laser:
                Skill_Freq = pSkillTmp.GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Freq);
                OrgSkillDmg = pSkillTmp.GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Dmg);
                break;
        }

        if (Skill_Freq == 0.0f || OrgSkillDmg == 0.0f)
            return;
        pSkillTmp.AttkFreq = 1000.0f / Skill_Freq;
        pSkillTmp.DmgPerSec = ((AddDmg + OrgSkillDmg) * pSkillTmp.AttkFreq);
    }

    /// <summary>
    /// Copies the definition fields from pTarget and gives this instance GUID -1. That marks it as
    /// a copy, which AddWeaponSkillValue and MinusWeaponSkillValue accept. GetDataWithLvMapping
    /// puts the source GUID back afterwards when it needs it.
    /// </summary>
    public void Clone(S_WeaponSkill_Tmp pTarget)
    {
        if (pTarget == null)
            return;

        GUID = -1;
        Name = pTarget.Name;
        DescStr = pTarget.DescStr;
        emSkillType = pTarget.emSkillType;
        emDmgType = pTarget.emDmgType;
        EffectID = pTarget.EffectID;
        ReturnNAttack = pTarget.ReturnNAttack;
        DelayTime = pTarget.DelayTime;
        AttackRange = pTarget.AttackRange;
        Cost = pTarget.Cost;
        NotRefRoleAtk = pTarget.NotRefRoleAtk;
        LinkCastPos = pTarget.LinkCastPos;
        IgnoreTarget = pTarget.IgnoreTarget;
        BullLinkCastAngle = pTarget.BullLinkCastAngle;
        EulerAngle = pTarget.EulerAngle;
        Icon = pTarget.Icon;

        // New lists are created, and S_CastLink must be a reference type, because UpdateCastLinkLv
        // assigns a member through the foreach variable. Each link is therefore copied into a new
        // object, so the copied lists do not share link objects with the source.
        ShutCast = CopyCastLinks(pTarget.ShutCast);
        HitCast = CopyCastLinks(pTarget.HitCast);
        KillCast = CopyCastLinks(pTarget.KillCast);
        FinishCastState = pTarget.FinishCastState;
        FinishCast = CopyCastLinks(pTarget.FinishCast);
        // The dictionary is copied, so sums and mapped values never write back into the source
        // template. MappingLv, Name_EN, DescStr_EN and SkillCoolDown are not copied.
        SkillValues = new Dictionary<ENUM_WeaponSkillID, float>(pTarget.SkillValues);
    }

    /// <summary>
    /// Source must not be null, since its Count is read first.
    /// </summary>
    private static List<S_CastLink> CopyCastLinks(List<S_CastLink> Source)
    {
        List<S_CastLink> Result = new List<S_CastLink>(Source.Count);
        foreach (S_CastLink iCastLink in Source)
        {
            S_CastLink NewCastLink = new S_CastLink();
            NewCastLink.CastSkillID = iCastLink.CastSkillID;
            NewCastLink.CastRate = iCastLink.CastRate;
            NewCastLink.CastLv = iCastLink.CastLv;
            Result.Add(NewCastLink);
        }
        return Result;
    }

    /// <summary>
    /// Folds one extra skill into this copy. A skill of a different non-Null type is not merged; it
    /// becomes a ShutCast link with rate 100 at LinkCastLv, so it fires alongside this one. A skill
    /// of the same type, or of type Null, has its range, cost, links and values added.
    /// </summary>
    private void AddWeaponSkillValue(S_WeaponSkill_Tmp pTarget, int LinkCastLv)
    {
        if (pTarget == null)
            return;

        // Only a copy marked by GUID -1 from Clone may be changed; any instance whose GUID is set
        // is refused with a warning.
        if (GUID != -1)
        {
            Debug.LogWarning("S_WeaponSkill_Tmp.AddWeaponSkillValue:本體的樣版不是複製出來的無法進行加總的動作");
            return;
        }

        //法術串聯格式
        if (pTarget.emSkillType != ENUM_SkillType.Null && emSkillType != pTarget.emSkillType)
        {
            S_CastLink NewCastLink = new S_CastLink();
            NewCastLink.CastSkillID = pTarget.GUID;
            NewCastLink.CastRate = 100;
            NewCastLink.CastLv = LinkCastLv;    //串連法術的Lv.一模一樣
            ShutCast.Add(NewCastLink);
            return;
        }

        //法術特定參數格式

        //只能有一種特效,如果有了就不能再加特效的ID上去
        if (pTarget.EffectID != null && pTarget.EffectID.Length > 0)
            EffectID = pTarget.EffectID;

        // Range and cost add up. Under the EffectID rule just above, each added skill with a
        // non-empty EffectID replaces the current one, so the last such skill in the list wins.
        AttackRange += pTarget.AttackRange;                                 //攻擊距離
        Cost += pTarget.Cost;                                               //消耗
        CloneCastLink(ShutCast, pTarget.ShutCast, LinkCastLv);              //法術連鎖,Buff發動時串連的其他法術技能
        CloneCastLink(HitCast, pTarget.HitCast, LinkCastLv);                //法術技能連鎖,打到目標時串連的其他法術技能
        CloneCastLink(KillCast, pTarget.KillCast, LinkCastLv);              //法術技能連鎖,殺死目標時串連的其他法術技能
        CloneCastLink(FinishCast, pTarget.FinishCast, LinkCastLv);          //法術技能結束,串連的其他法術技能
        //特定法術編號的數值資訊{法術技能編號,技能數值}
        //複製的樣版的多個數值累積到本體上,如果本體沒有就新建一個該編號的資料上去
        foreach (ENUM_WeaponSkillID iKey in pTarget.SkillValues.Keys)
        {
            // Values add per ID, and IDs that only the added skill has are inserted as they are.
            // Worked example: Bullet_Count 1 plus an added 2 gives 3.
            if (SkillValues.ContainsKey(iKey))
            {
                if (iKey == ENUM_WeaponSkillID.Bullet_Shape)
                {
                    Debug.Log("Here");
                }

                SkillValues[iKey] += pTarget.SkillValues[iKey];
            }
            else
                SkillValues.Add(iKey, pTarget.SkillValues[iKey]);
        }
    }

    /// <summary>
    /// Each link added to Dest first has its CastLv set to CastLinkLv, so merged links run at the
    /// level of the skill they came from.
    /// </summary>
    private void CloneCastLink(List<S_CastLink> Dest, List<S_CastLink> Source, int CastLinkLv)
    {
        foreach (S_CastLink iCastLink in Source)
        {
            S_CastLink NewCastLink = iCastLink;
            NewCastLink.CastLv = CastLinkLv; //串連法術的Lv.一模一樣
            Dest.Add(NewCastLink);
        }
    }

    /// <summary>
    /// 更新技能的CastLink對映Lv.
    /// </summary>
    public void UpdateCastLinkLv(int CastLinkLv)
    {
        // Sets the level of every link in all four lists, so linked skills run at the same level
        // as this skill; GetDataWithLvMapping calls it with the mapping level.
        UpdateCastLinkLv(ShutCast, CastLinkLv);
        UpdateCastLinkLv(HitCast, CastLinkLv);
        UpdateCastLinkLv(KillCast, CastLinkLv);
        UpdateCastLinkLv(FinishCast, CastLinkLv);
    }
    private void UpdateCastLinkLv(List<S_CastLink> Target, int CastLinkLv)
    {
        foreach (S_CastLink iCastLink in Target)
        {
            iCastLink.CastLv = CastLinkLv; //串連法術的Lv.一模一樣
        }
    }

    /// <summary>
    /// 取得技能串連的法術ID
    /// </summary>
    public void GetAllCastLinkSkillID(List<int> SkillIDs)
    {
        // Appends to SkillIDs without clearing it, so callers get duplicates if a skill ID appears
        // in more than one list or the call is repeated.
        GetLinkSkillID(ShutCast, SkillIDs);
        GetLinkSkillID(HitCast, SkillIDs);
        GetLinkSkillID(KillCast, SkillIDs);
        GetLinkSkillID(FinishCast, SkillIDs);
    }

    private void GetLinkSkillID(List<S_CastLink> LinkCast, List<int> SkillIDs)
    {
        if (LinkCast == null || SkillIDs == null)
            return;

        foreach (S_CastLink iCastLink in LinkCast)
        {
            // IDs of 0 or below are left out.
            if (iCastLink.CastSkillID > 0)
                SkillIDs.Add(iCastLink.CastSkillID);
        }
    }


    /// <summary>
    /// 減去法術上資訊(須保留LinkCast上的資料)
    /// </summary>
    public void MinusWeaponSkillValue(S_WeaponSkill_Tmp pTarget)
    {
        // Reverses AddWeaponSkillValue for the numeric parts only: range, cost and per-ID values
        // are subtracted, and the four link lists are kept. It applies only to a copy with GUID -1
        // and only when both skills have the same type. A type mismatch, including Null against a
        // real type, logs a warning and changes nothing.
        if (pTarget == null)
            return;

        if (GUID != -1)
        {
            Debug.LogWarning("S_WeaponSkill_Tmp.MinusWeaponSkillValue:本體的樣版不是複製出來的無法進行減去的動作");
            return;
        }

        if (emSkillType != pTarget.emSkillType)
        {
            Debug.LogWarning("目前的法術類型為[" + emSkillType + "],無法減去SkillID[" + pTarget.GUID + "]上的法術類型[" + pTarget.emSkillType + "]");
            return;
        }

        AttackRange -= pTarget.AttackRange;                                 //攻擊距離
        Cost -= pTarget.Cost;                                               //消耗
        AttkFreq -= pTarget.AttkFreq;
        DmgPerSec -= pTarget.DmgPerSec;
        //特定法術編號的數值資訊{法術技能編號,技能數值}
        //複製的樣版的多個數值從本體上減去,如果本體沒有就新建一個該編號的負值資料上去
        foreach (ENUM_WeaponSkillID iKey in pTarget.SkillValues.Keys)
        {
            // IDs the copy lacks are added as negatives, e.g. subtracting 5 from an absent ID
            // stores -5, so a later add of the same value brings the entry back to 0.
            if (SkillValues.ContainsKey(iKey))
                SkillValues[iKey] -= pTarget.SkillValues[iKey];
            else
                SkillValues.Add(iKey, -pTarget.SkillValues[iKey]);
        }
    }

    //計算武器可以取得的樣版,含有卡片的效果
    //會將武器的能力都加到WeaponSkillTmp上,並依角色等級進行對映能力修正
    public static void GetWeaponSkillTmp_ByItemData(int HeroLv, S_ItemData WeaponItemData, bool bWithCardEffect, ref S_WeaponSkill_Tmp WeaponSkillTmp)
    {
        // Builds the combined skill for one weapon item at HeroLv. Every failed check returns
        // before WeaponSkillTmp is touched.
        if (WeaponItemData == null)
        {
            Debug.LogWarning("GetWeaponSkillTmp_ByItemData:傳入的WeaponItemData是空的");
            return;
        }

        S_Item_Tmp pItemTmp = WeaponItemData.GetItemTmp();
        if (pItemTmp == null)
        {
            Debug.LogWarning("GetWeaponSkillTmp_ByItemData:無法取得武器[" + WeaponItemData.iItemDBFID + "]的樣版");
            return;
        }

        if (pItemTmp.ItemType != ENUM_ItemType.Weapon)
        {
            Debug.LogWarning("GetWeaponSkillTmp_ByItemData:WeaponItemData[" + WeaponItemData.iItemDBFID + "]不是武器");
            return;
        }

        // Order matters: GetWeaponSkillTmp_BySkillIDs clones index 0 as the main skill and adds
        // the rest. The weapon's own skill therefore goes first, then the stones, then the cards.
        List<S_SkillIDAndLv> LinkSkillIDs = new List<S_SkillIDAndLv>();

        //裝備本身上的技能
        S_SkillIDAndLv pSkillIDAndLv;
        pSkillIDAndLv = new S_SkillIDAndLv();
        pSkillIDAndLv.SkillID = pItemTmp.WeaponTmp.WeaponSkillID;
        pSkillIDAndLv.Level = HeroLv; //等級
        LinkSkillIDs.Add(pSkillIDAndLv);

        //裝備上鑲嵌的效果石
        for (int iStone = 0; iStone <= 3; iStone++)
        {
            // Stone slots 0 to 3 are read, and an ID of 0 or below is an empty slot. Stones use
            // HeroLv, like the weapon's own skill.
            if (WeaponItemData.iStone[iStone] <= 0)
                continue;

            pSkillIDAndLv = new S_SkillIDAndLv();
            pSkillIDAndLv.SkillID = WeaponItemData.iStone[iStone];
            pSkillIDAndLv.Level = HeroLv; //等級
            LinkSkillIDs.Add(pSkillIDAndLv);
        }

        //卡片效果
        if (bWithCardEffect)
        {
            // Card skills take the ID and level returned by GetSkillIDOnWeaponCard_ForWeaponItem
            // rather than HeroLv; empty cards are skipped.
            for (int i = 0, iMax = WeaponItemData.sCardData.Count; i < iMax; i++)
            {
                S_CardData pCardData = WeaponItemData.sCardData[i];
                if (pCardData.IsEmpty())
                    continue;

                int CardSkillID = 0;
                int CardSkillLv = 0;
                S_WeaponCard_Tmp.GetSkillIDOnWeaponCard_ForWeaponItem(WeaponItemData.iItemDBFID, pCardData, ref CardSkillID, ref CardSkillLv);

                pSkillIDAndLv = new S_SkillIDAndLv();
                pSkillIDAndLv.SkillID = CardSkillID;
                pSkillIDAndLv.Level = CardSkillLv; //等級由卡片所有者的等級來決定
                LinkSkillIDs.Add(pSkillIDAndLv);
            }
        }

        GetWeaponSkillTmp_BySkillIDs(LinkSkillIDs, ref WeaponSkillTmp);
    }

    /// <summary>
    /// Resets pWeaponSkillTmp, clones the first entry's level-mapped skill into it and adds each
    /// further entry through AddWeaponSkillValue. When the list is null or empty, the reference is
    /// instead replaced by the WeaponSkillDB record with ID 1. If the main skill cannot be found,
    /// the target is left in its reset state. Later entries that cannot be found are only logged
    /// and skipped.
    /// </summary>
    public static void GetWeaponSkillTmp_BySkillIDs(List<S_SkillIDAndLv> WeaponSkillIDs, ref S_WeaponSkill_Tmp pWeaponSkillTmp)
    {
        if (WeaponSkillIDs == null || WeaponSkillIDs.Count == 0)
        {
            Debug.LogWarning("RoleDataEx.GetWeaponSkillTmp:傳送的技能編號有錯,等於null或是為沒有任有技能ID");
            pWeaponSkillTmp = GameDataDB.WeaponSkillDB.GetData(1);
            return;
        }
        pWeaponSkillTmp.Reset();

        //主要法術
        S_WeaponSkill_Tmp CloneWeaponSkillTmp;
        CloneWeaponSkillTmp = GetDataWithLvMapping(WeaponSkillIDs[0].SkillID, WeaponSkillIDs[0].Level);
        if (CloneWeaponSkillTmp == null)
        {
            Debug.LogWarning("RoleDataEx.GetWeaponSkillTmp:無法取得主要法術[" + WeaponSkillIDs[0] + "]的樣版");
            return;
        }
        // Clone sets GUID -1, which AddWeaponSkillValue requires for the sums below.
        pWeaponSkillTmp.Clone(CloneWeaponSkillTmp);

        int iMax = WeaponSkillIDs.Count;
        for (int i = 1; i < iMax; i++)
        {
            CloneWeaponSkillTmp = GetDataWithLvMapping(WeaponSkillIDs[i].SkillID, WeaponSkillIDs[i].Level);
            if (CloneWeaponSkillTmp == null)
            {
                Debug.LogWarning("RoleDataEx.GetWeaponSkillTmp:無法取得附加法術[" + WeaponSkillIDs[i] + "]的樣版");
                continue;
            }
            // The entry's level is used both for its level mapping above and as the level of any
            // links it contributes.
            pWeaponSkillTmp.AddWeaponSkillValue(CloneWeaponSkillTmp, WeaponSkillIDs[i].Level);
        }
    }

    /// <summary>
    /// 回傳副本拷貝的S_WeaponSkill_Tmp
    /// </summary>
    public static S_WeaponSkill_Tmp GetDataWithLvMapping(int SkillDBFID, int Lv, bool bDescReplace = true)
    {
        //武器技能依等級進行類型為Mapping的修正
        S_WeaponSkill_Tmp pOrgSkillTmp = GameDataDB.WeaponSkillDB.GetData(SkillDBFID);
        // Works on a new copy of the database record. Values below -100000 are level-mapping
        // references and are replaced by the value stored for Lv, and Cost follows the same rule.
        // An unknown SkillDBFID returns null.
        if (pOrgSkillTmp == null)
        {
            Debug.LogWarning("S_WeaponSkill_Tmp.GetDataWithLvMapping: 無法取得[" + SkillDBFID + "]的法術樣版");
            return null;
        }

        S_WeaponSkill_Tmp pReturnSkillTmp = new S_WeaponSkill_Tmp();
        pReturnSkillTmp.Clone(pOrgSkillTmp);
        // Clone left GUID at -1; the real ID is put back so the copy reports its source, which
        // also means AddWeaponSkillValue refuses this copy as a target.
        pReturnSkillTmp.GUID = pOrgSkillTmp.GUID;
        pReturnSkillTmp.MappingLv = Lv;
        pReturnSkillTmp.UpdateCastLinkLv(Lv);

        // Replacements are collected here and written after the loop, because assigning into
        // SkillValues while enumerating its Keys would invalidate the enumerator and throw.
        Dictionary<ENUM_WeaponSkillID, float> nSkillValue = new Dictionary<ENUM_WeaponSkillID, float>();

        //在武器技能上設定有主角等級對映的造型內
        // 武器造型是少於 -100000 差的太遠就是差不多
        foreach (ENUM_WeaponSkillID iWeaponSkillID in pReturnSkillTmp.SkillValues.Keys) 
        { 
            int MappingWeaponSkill = (int)pReturnSkillTmp.SkillValues[iWeaponSkillID];
            // Only values strictly below -100000 are mapping references; -100000 itself and
            // anything above are ordinary values. Worked example: a stored -100005 becomes mapping
            // ID 100005, and the value that record lists for Lv replaces it.
            if (MappingWeaponSkill >= -100000)
                continue;

            //武器技能是小於0的話主角角色等級對映表
            MappingWeaponSkill = Mathf.Abs(MappingWeaponSkill);
            S_WeaponSkillMapping_Tmp pWeaponSkillMapping_Tmp = GameDataDB.WeaponSkillMappingDB.GetData(MappingWeaponSkill);
            // A missing mapping record or level keeps the negative reference value in the copy and
            // only logs a warning.
            if (pWeaponSkillMapping_Tmp == null)
            {
                Debug.LogWarning("法術技能[" + SkillDBFID + "]中,第[" + (int)iWeaponSkillID + "]技能值有依角色等級指定對映到[" + MappingWeaponSkill + "],但WeaponSkillMapping武器能力對應表上沒有這筆資料");
                continue;
            }

            if(!pWeaponSkillMapping_Tmp.LvValue.ContainsKey(Lv))
            {
                Debug.LogWarning("法術技能[" + SkillDBFID + "]中,第[" + (int)iWeaponSkillID + "]技能值有依角色等級指定對映到[" + MappingWeaponSkill + "],但WeaponSkillMapping武器能力對應表上的記錄沒有設定等級[" + Lv + "]所要對映的值");
                continue;
            }
            float iValue = pWeaponSkillMapping_Tmp.LvValue[Lv];
            nSkillValue[iWeaponSkillID] = iValue;
        }
        if (nSkillValue.Count > 0)
        {
            foreach (ENUM_WeaponSkillID iWeaponSkillID in nSkillValue.Keys)
            {
                pReturnSkillTmp.SkillValues[iWeaponSkillID] = nSkillValue[iWeaponSkillID];
            }
        }

        //在武器技能上設定有主角等級對映的消耗MP,如果是Lv都是1時就代表fix 0已經是最低了, 如果等於-100000就是沒有設定
        //真正的Lv不可能設定1,但又要查表得,這時答案就是0
        if (pReturnSkillTmp.Cost < -100000)
        {
            // Cost uses the same reference rule. A level that the mapping record lacks sets Cost
            // to 0, and the warning is logged only for Lv above 1, so level 1 without an entry is
            // a silent 0. A missing mapping record keeps the negative Cost.
            int MappingWeaponSkill = Mathf.Abs(pReturnSkillTmp.Cost);
            S_WeaponSkillMapping_Tmp pWeaponSkillMapping_Tmp = GameDataDB.WeaponSkillMappingDB.GetData(MappingWeaponSkill);
            if (pWeaponSkillMapping_Tmp == null)
            {
                Debug.LogWarning("法術技能[" + SkillDBFID + "]中,法術的消枆有依角色等級指定對映到[" + MappingWeaponSkill + "],但WeaponSkillMapping武器能力對應表上沒有這筆資料");
            }
            else
            {
                if (!pWeaponSkillMapping_Tmp.LvValue.ContainsKey(Lv))
                {
                    pReturnSkillTmp.Cost = 0;
                    if (Lv > 1)
                    {
                        Debug.LogWarning("法術技能[" + SkillDBFID + "]中,法術的消枆有依角色等級指定對映到[" + MappingWeaponSkill + "],但WeaponSkillMapping武器能力對應表上的記錄沒有設定等級[" + Lv + "]所要對映的值");
                    }
                }
                else
                    pReturnSkillTmp.Cost = (int)pWeaponSkillMapping_Tmp.LvValue[Lv];
            }
        }


        //置換掉原始的DescStr,改為取得法術樣版當下的值
        if (bDescReplace == true)
        {
            // The description is taken again from the source record, then its placeholders are
            // expanded for this level. Passing bDescReplace false, as FixDescStr_ShowValue does,
            // skips this, so descriptions of referenced skills are not expanded.
            pReturnSkillTmp.DescStr = pOrgSkillTmp.DescStr;
            pReturnSkillTmp.DescStr = FixDescStr(pReturnSkillTmp, Lv);
        }

        return pReturnSkillTmp;
    }

    /// <summary>
    /// 修正DescStr上的置換碼,如果有置換碼時,必須再產生一次
    /// 第二次執行時把要替換的字串當成OrgSkillID傳遞
    /// ShowValue
    /// [ShowValue:111:112]
    /// 發動法術為111使用ID112的數值進行替換(112可以加上:Multi10,來指定做倍率計算
    /// (112Value舊版[ShowValue:SourceSkillID])
    /// 
    /// ShowBuff
    /// [ShowBuff:BuffID:valueStr] 從buff BuffID中到valueStr的能力數值
    /// (舊版[ShowValue:BuffEffectID:valueStr])
    ///    [ShowRoleAttrPlus:4121:Attack] 從RoleAttrPlus 4121中到Attack的能力數值
    /// 表格 被動技能主角加成表,舊格式[Attack:Mul/减伤]
    /// 
    /// </summary>
    public static String FixDescStr(S_WeaponSkill_Tmp pSkillTmp, int Lv)
    {
        // Expands the placeholder tokens in the skill's description for Lv. Each pass expands the
        // first token of each kind, and up to five passes run, stopping early once no token is
        // left. A token that cannot be resolved stays in the text, and in that case the five-pass
        // limit ends the loop.
        String DescStr = pSkillTmp.DescStr;
        if (DescStr == null || DescStr.Length == 0)
            return DescStr;

        int OrgSkillID = pSkillTmp.GetGUID();

        //單一個法術中會有多個替換碼
        for (int i = 0; i < 5; i++)
        {
            Boolean bHaveCmd = false;
            if (DescStr.IndexOf("[ShowValue:") >= 0)
            {
                bHaveCmd = true;
                DescStr = FixDescStr_ShowValue(OrgSkillID, DescStr, Lv);
            }

            if (DescStr.IndexOf("[ShowBuff:") >= 0)
            {
                bHaveCmd = true;
                DescStr = FixDescStr_Buff(OrgSkillID, DescStr);
            }

            if (DescStr.IndexOf("[ShowRoleAttrPlus:") >= 0)
            {
                bHaveCmd = true;
                DescStr = FixDescStr_RoleAttrPlus(OrgSkillID, DescStr, Lv);
            }

            if (!bHaveCmd)
                break;
        }

        return DescStr;
    }

    /// <summary>
    /// Expands the first [ShowValue:skill:value] token. Worked example: "[ShowValue:111:112]" gives
    /// Param "ShowValue:111:112" and the parts ShowValue, 111 and 112, so the text shows value ID
    /// 112 of skill 111 mapped at Lv. A fourth part such as "Multi10" multiplies that by 10. Any
    /// parse or lookup failure returns the text unchanged.
    /// </summary>
    public static String FixDescStr_ShowValue(int OrgSkillID, String DescStr, int Lv)
    {
        if (DescStr == null || DescStr.Length == 0)
            return DescStr;

        //[ShowValue:111:112]
        int BeginCmdIndex = DescStr.IndexOf("[ShowValue:");
        if (BeginCmdIndex < 0)
            return DescStr;
        // EndCmdIndex is the first ] after the token start, so token parameters cannot contain ].
        int EndCmdIndex = DescStr.IndexOf("]", BeginCmdIndex);

        String Param = DescStr.Substring(BeginCmdIndex + 1, EndCmdIndex - (BeginCmdIndex + 1));
        String Seperator = ":";
        String[] ans = Param.Split(Seperator.ToCharArray());
        if (ans.Length < 3)
            return DescStr;

        //替換的來源來自指定的法術
        int SourceSkillID = 0;
        if (int.TryParse(ans[1], out SourceSkillID) == false)
        {
            Debug.LogWarning("法術樣版[" + OrgSkillID + "]中的字串說明[" + DescStr + "],無法解析出SkillID");
            return DescStr;
        }

        // The referenced skill is level mapped without description expansion, so expansion does
        // not recurse into that skill's own text.
        S_WeaponSkill_Tmp pSourceSkillTmp = GetDataWithLvMapping(SourceSkillID, Lv, false);
        if (pSourceSkillTmp == null)
        {
            Debug.LogWarning("置換法術說明字串[" + DescStr + "]時,無法取得S_WeaponSkill_Tmp樣版[" + SourceSkillID + "]");
            return DescStr;
        }

        //有可能是特定法術的數值
        int SourceSkillValueID = 0;
        if (int.TryParse(ans[2], out SourceSkillValueID) == false)
        {
            Debug.LogWarning("法術樣版[" + OrgSkillID + "]中的字串說明[" + DescStr + "],無法解析出SkillValueID");
            return DescStr;
        }

        if (!pSourceSkillTmp.SkillValues.ContainsKey((ENUM_WeaponSkillID)SourceSkillValueID))
        {
            Debug.LogWarning("置換法術說明字串時,原始的法術資訊中沒有設定SkillID[" + SourceSkillValueID + "]數值");
            return DescStr;
        }

        float Value = pSourceSkillTmp.SkillValues[(ENUM_WeaponSkillID)SourceSkillValueID];

        //數值是否要進行倍率的計算
        if (ans.Length >= 4)
        {
            Value = MulitValue(ans[3], Value);
        }

        String ReplaceStr = DescStr.Substring(BeginCmdIndex, (EndCmdIndex - BeginCmdIndex) + 1);

        // Replace swaps every copy of the exact token text, so repeated identical tokens are all
        // filled in one call. The number is written with default float formatting for the current
        // culture.
        return DescStr.Replace(ReplaceStr, Value.ToString());
    }

    /// <summary>
    /// Expands the first [ShowBuff:buff:field] token with the named field of a BuffDB record;
    /// "[ShowBuff:10010:hit]" reads field hit of buff 10010. An optional fourth part applies
    /// MulitValue. Unlike ShowValue, the buff value does not depend on level.
    /// </summary>
    public static String FixDescStr_Buff(int OrgSkillID, String DescStr)
    {
        if (DescStr == null || DescStr.Length == 0)
            return DescStr;

        //[ShowBuff:10010:hit]
        int BeginCmdIndex = DescStr.IndexOf("[ShowBuff:");
        if (BeginCmdIndex < 0)
            return DescStr;
        int EndCmdIndex = DescStr.IndexOf("]", BeginCmdIndex);

        String Param = DescStr.Substring(BeginCmdIndex + 1, EndCmdIndex - (BeginCmdIndex + 1));
        String Seperator = ":";
        String[] ans = Param.Split(Seperator.ToCharArray());
        if (ans.Length < 3)
            return DescStr;

        //替換的來源來自於指定的Buff
        int BuffDBF = 0;
        if (int.TryParse(ans[1], out BuffDBF) == false)
        {
            Debug.LogWarning("法術樣版[" + OrgSkillID + "]中的字串說明[" + DescStr + "],無法解析出BuffID");
            return DescStr;
        }

        S_Buff_Tmp pBuffTmp = GameDataDB.BuffDB.GetData(BuffDBF);
        if (pBuffTmp == null)
        {
            Debug.LogWarning("置換法術說明字串[" + DescStr + "]時,無法取得Buff樣版[" + BuffDBF + "]");
            return DescStr;
        }

        //取得顯示資訊
        float Value = pBuffTmp.GetValue_Float(ans[2]);

        //數值是否要進行倍率的計算
        if (ans.Length >= 4)
        {
            Value = MulitValue(ans[3], Value);
        }

        String ReplaceStr = DescStr.Substring(BeginCmdIndex, (EndCmdIndex - BeginCmdIndex) + 1);

        return DescStr.Replace(ReplaceStr, Value.ToString());
    }

    /// <summary>
    /// Expands the first [ShowRoleAttrPlus:id:field] token with a field of a RoleAttrPlusDB record.
    /// As with the other expanders, a malformed token or a missing record leaves the text as it is.
    /// </summary>
    public static String FixDescStr_RoleAttrPlus(int OrgSkillID, String DescStr, int Lv)
    {
        if (DescStr == null || DescStr.Length == 0)
            return DescStr;

        //[ShowRoleAttrPlus:4121:Attack]
        int BeginCmdIndex = DescStr.IndexOf("[ShowRoleAttrPlus:");
        if (BeginCmdIndex < 0)
            return DescStr;
        int EndCmdIndex = DescStr.IndexOf("]", BeginCmdIndex);

        String Param = DescStr.Substring(BeginCmdIndex + 1, EndCmdIndex - (BeginCmdIndex + 1));
        String Seperator = ":";
        String[] ans = Param.Split(Seperator.ToCharArray());
        if (ans.Length < 3)
            return DescStr;

        //替換的來源來自於指定的RoleAttrPlus
        int BRoleAttrPlusID = 0;
        if (int.TryParse(ans[1], out BRoleAttrPlusID) == false)
        {
            Debug.LogWarning("法術樣版[" + OrgSkillID + "]中的字串說明[" + DescStr + "],無法解析出BRoleAttrPlusID");
            return DescStr;
        }
        // Consecutive IDs are treated as consecutive levels, so the ID moves up by Lv - 1:
        // "[ShowRoleAttrPlus:4121:Attack]" at Lv 3 reads record 4123, while Lv 1 or lower reads
        // 4121 itself.
        if (Lv > 1)                                                       //如果等級>1,要注意ShowRoleAttrPlus的ROLL++
        {
            BRoleAttrPlusID += (Lv - 1);
        }
        S_RoleAttrPlus_Tmp pRoleAttrPlusTmp = GameDataDB.RoleAttrPlusDB.GetData(BRoleAttrPlusID);
        if (pRoleAttrPlusTmp == null)
        {
            Debug.LogWarning("置換法術說明字串[" + DescStr + "]時,無法取得RoleAttrPlus樣版[" + BRoleAttrPlusID + "]");
            return DescStr;
        }

        //取得顯示資訊
        float Value = pRoleAttrPlusTmp.GetValue_Float(ans[2]);

        //數值是否要進行倍率的計算
        if (ans.Length >= 4)
        {
            Value = MulitValue(ans[3], Value);
        }

        String ReplaceStr = DescStr.Substring(BeginCmdIndex, (EndCmdIndex - BeginCmdIndex) + 1);

        return DescStr.Replace(ReplaceStr, Value.ToString());
    }

    /// <summary>
    /// 數值進行倍率的計算
    /// Multi10,代表將字串上的數值用來乘上10
    /// </summary>
    private static float MulitValue(String MultiString, float fValue)
    {
        // Reads the number after the first "Multi" in MultiString: "Multi10" gives 10, so 2.5
        // becomes 25, and "Multi0.5" halves the value. Text without Multi, or a number that fails
        // to parse, returns fValue unchanged.
        if (MultiString.Length == 0)
            return fValue;

        int TagIndex = MultiString.IndexOf("Multi");
        if (TagIndex < 0)   //沒有指定為倍數模式,org return
            return fValue;

        // 5 is the length of "Multi", so the substring starts right after the tag.
        TagIndex = TagIndex + 5;
        String ValeuStr = MultiString.Substring(TagIndex, MultiString.Length - TagIndex);
        float Multi = 0.0f;
        if (float.TryParse(ValeuStr, out Multi) == false)
        {
            Debug.LogWarning("字串說明[" + MultiString + "],無法解析出MultiValue");
            return fValue;
        }

        return fValue * Multi;
    }

    /// <summary>
    /// 從法術上取得本次發動時應該放出的特效
    /// </summary>
    public static S_MagicSkillEffect_Tmp GetSkillEffectTmp(int SkillDBFID)
    {
        // Looks the skill up by ID and passes it to the overload below; an unknown ID logs a
        // warning and returns null.
        S_WeaponSkill_Tmp pSkillTmp = GameDataDB.WeaponSkillDB.GetData(SkillDBFID);
        if (pSkillTmp == null)
        {
            Debug.LogWarning("S_MagicSkillEffect_Tmp.GetSkillEffectTmp:技能[" + SkillDBFID + "]的樣版不存在");
            return null;
        }

        return GetSkillEffectTmp(pSkillTmp);
    }

    /// <summary>
    /// A Buff skill takes its effect from the BuffEffectID of the buff named by its Buff_BuffID
    /// value, and any other type parses its EffectID string as an integer. Returns null when there
    /// is no effect ID, when it is 0 or below, or when MagicSkillEffectDB has no such record.
    /// </summary>
    public static S_MagicSkillEffect_Tmp GetSkillEffectTmp(S_WeaponSkill_Tmp pSkillTmp)
    {
        if (pSkillTmp == null)
            return null;

        //Buff法術類型進行不同的處理
        if (pSkillTmp.emSkillType == ENUM_SkillType.Buff)
        {
            int BuffID = pSkillTmp.GetSkillValue_Int(ENUM_WeaponSkillID.Buff_BuffID);
            S_Buff_Tmp pBuff_Tmp = GameDataDB.BuffDB.GetData(BuffID);
            if (pBuff_Tmp != null && pBuff_Tmp.BuffEffectID != 0)
            {
                S_MagicSkillEffect_Tmp PointOut_Tmp = GameDataDB.MagicSkillEffectDB.GetData(pBuff_Tmp.BuffEffectID);
                if (PointOut_Tmp != null)
                {
                    return PointOut_Tmp;
                }

                Debug.LogWarning("無法取得特效[" + pBuff_Tmp.BuffEffectID + "]的S_MagicSkillEffect_Tmp樣版");
            }
        }
        else
        {
            int TmpEffectID = 0;
            if (pSkillTmp.EffectID != null && pSkillTmp.EffectID.Length > 0)
            {
                // A string that is not a number leaves TmpEffectID at 0 and is treated as no
                // effect.
                int.TryParse(pSkillTmp.EffectID, out TmpEffectID);
                if (TmpEffectID > 0)
                {

                    S_MagicSkillEffect_Tmp PointOut_Tmp = GameDataDB.MagicSkillEffectDB.GetData(TmpEffectID);
                    if (PointOut_Tmp != null)
                    {
                        return PointOut_Tmp;
                    }

                    Debug.LogWarning("無法取得特效[" + TmpEffectID + "]的S_MagicSkillEffect_Tmp樣版");
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike GetSkillEffectTmp, this returns only the parsed EffectID, without the Buff path or a
    /// MagicSkillEffectDB lookup. An unknown skill gives 0, and the warning is skipped for IDs of 0
    /// or below.
    /// </summary>
    public static int GetSkillEffectTmp_EffectID(int SkillDBFID)
    {
        S_WeaponSkill_Tmp pSkillTmp = GameDataDB.WeaponSkillDB.GetData(SkillDBFID);
        if (pSkillTmp == null)
        {
            //角色的Skill[0],正常情況是沒有的
            if (SkillDBFID > 0)
                Debug.LogWarning("S_MagicSkillEffect_Tmp.GetSkillEffectTmp:技能[" + SkillDBFID + "]的樣版不存在");
            return 0;
        }

        return pSkillTmp.GetSkillEffectTmp_EffectID();
    }

    /// <summary>
    /// Returns EffectID as a positive integer, or 0 when it is empty, not numeric or not positive.
    /// </summary>
    public int GetSkillEffectTmp_EffectID()
    {
        String TmpEffectID = String.Empty;
        int SkillEffectID = 0;
        if (EffectID != null && EffectID.Length > 0)
        {
            int.TryParse(EffectID, out SkillEffectID);
            if (SkillEffectID > 0)
            {
                return SkillEffectID;
            }
        }

        return 0;
    }

    /// <summary>
    /// 取得特效後,進行角色吟唱動畫的取得
    /// </summary>
    public static String GetSkillEffectTmp_CastAnim(int SkillDBFID)
    {
        // Returns an empty string rather than null when there is no effect or no cast animation,
        // so callers can use the result directly.
        S_MagicSkillEffect_Tmp pEffectTmp = GetSkillEffectTmp(SkillDBFID);
        if (pEffectTmp == null || pEffectTmp.CastAnim == null)
            return String.Empty;

        return pEffectTmp.CastAnim;
    }

    //此法術產生時,時滯時間長度
    public static int GetSkillEffectTmp_BulletTime(int SkillDBFID)
    {
        // 0 when the skill has no resolvable effect.
        S_MagicSkillEffect_Tmp pEffectTmp = GetSkillEffectTmp(SkillDBFID);
        if (pEffectTmp == null)
            return 0;
        return pEffectTmp.BulletTime;
    }

    //此法術施放吟唱時是否可以移動
    //吟唱時是否鎖定移動(0=不鎖定,1=鎖定)
    //方塊的功能會在設定為吟唱時鎖定移動
    public static Boolean GetSkillEffectTmp_LockMove(int SkillDBFID)
    {
        // A movement lock is reported only for effects that have a cast animation, and any nonzero
        // CastAnimNotMove counts as locked.
        S_MagicSkillEffect_Tmp pEffectTmp = GetSkillEffectTmp(SkillDBFID);
        if (pEffectTmp == null || pEffectTmp.CastAnim == null)
            return false;

        return pEffectTmp.CastAnimNotMove != 0;
    }

    /// <summary>
    /// Builds multi-line debug text: common fields first, then the values of the skill's type, then
    /// the four link lists. Values read through GetSkillValue show 0 when the ID is absent.
    /// </summary>
    public String ToString()
    {
        //回傳行動格內容的顯示資訊
        StringBuilder msg = new StringBuilder("\n技能說明");

        //共通投射物資訊
        msg.Append("\n GUID:" + GUID);
        msg.Append("\n 名稱:" + Name);
        msg.Append("\n 說明:" + DescStr);
        msg.Append("\n 特效編號:" + EffectID);
        msg.Append("\n 攻擊距離:" + AttackRange);
        msg.Append("\n 消耗:" + Cost);
        msg.Append("\n 擊退距離:" + GetSkillValue_Float(ENUM_WeaponSkillID.Common_HitBackDistance));
        msg.Append("\n 擊退機率:" + GetSkillValue_Float(ENUM_WeaponSkillID.Common_HitBackRate));

        switch (emSkillType)
        {
            case ENUM_SkillType.Bullet:
                {
                    msg.Append("\n 技能類型:子彈");
                    msg.Append("\n 基本傷害:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Dmg));
                    msg.Append("\n 攻擊頻率(ms):" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Freq));
                    msg.Append("\n 移動速度:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Speed));
                    msg.Append("\n 最遠距離:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Distance));
                    msg.Append("\n 是否為追蹤彈:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_TrackBullet));
                    msg.Append("\n 子彈數量:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Count));
                    msg.Append("\n 子彈之間的夾角(角度)起始:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Angle_Begin));
                    msg.Append("\n 子彈之間的夾角(角度)結束:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Angle_End));
                    msg.Append("\n 子彈之間的間隔(ms):" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_DelayTime));
                    msg.Append("\n 子彈型狀:" + (ENUM_MagicShape)GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_Shape));
                    msg.Append("\n 子彈大小:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullte_Shape_Size));
                    msg.Append("\n 子彈角度:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Shape_Angle));
                    msg.Append("\n 穿刺機率:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_PunctureRate));
                    msg.Append("\n 穿刺數量:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_PunctureCount));
                    msg.Append("\n 追蹤彈的角度:" + GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Track_Angle));
                }
                break;
            case ENUM_SkillType.Laser:
                {
                    msg.Append("\n 技能類型:雷射");
                    msg.Append("\n 每秒基本傷害:" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Dmg));
                    msg.Append("\n 攻擊頻率(ms):" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Freq));
                    msg.Append("\n 最遠距離:" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Distance));
                    msg.Append("\n 目標數量:" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_AttackCount));
                    msg.Append("\n 攻擊方式:" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Shape));
                    // A shape-specific line appears only for Fan, Line and Chain; other shapes
                    // show just the shape number printed above.
                    ENUM_LaserShape LaserShape = (ENUM_LaserShape)GetSkillValue_Int(ENUM_WeaponSkillID.Laser_Shape);
                    switch (LaserShape)
                    {
                        case ENUM_LaserShape.Fan:
                            msg.Append("\n 攻擊方式-扇-角度:" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Shape_Fan_Angle));
                            break;
                        case ENUM_LaserShape.Line:
                            msg.Append("\n 攻擊方式-直線-寬度:" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Shape_Line_Width));
                            break;
                        case ENUM_LaserShape.Chain:
                            msg.Append("\n 攻擊方式-連鎖-寬度:" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Shape_Chain_Width));
                            msg.Append("\n 攻擊方式-連鎖-次目標距離:" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Shape_Chain_NextTargetDistance));
                            break;
                    }
                    msg.Append("\n NPC執行時間:" + GetSkillValue_Float(ENUM_WeaponSkillID.Laser_NpcCastTime));
                }
                break;
            case ENUM_SkillType.Explode:
                {
                    msg.Append("\n 技能類型:爆炸");
                    msg.Append("\n 爆炸傷害力:" + GetSkillValue_Float(ENUM_WeaponSkillID.Explode_Dmg));
                    msg.Append("\n 爆炸範圍:" + GetSkillValue_Float(ENUM_WeaponSkillID.Explode_Distance));
                    msg.Append("\n 延後爆開時間 (ms):" + GetSkillValue_Float(ENUM_WeaponSkillID.Explode_DelayTime));
                }
                break;
            case ENUM_SkillType.Ground:
                {
                    msg.Append("\n 技能類型:地面");
                    msg.Append("\n 每次基本傷害:" + GetSkillValue_Float(ENUM_WeaponSkillID.Ground_Dmg));
                    msg.Append("\n 攻擊頻率(ms):" + GetSkillValue_Float(ENUM_WeaponSkillID.Ground_Freq));
                    msg.Append("\n 生存時間:" + GetSkillValue_Float(ENUM_WeaponSkillID.Ground_MaxTime));
                    msg.Append("\n 攻擊次數:" + GetSkillValue_Float(ENUM_WeaponSkillID.Ground_AttackCount));
                    msg.Append("\n 區域型狀:" + GetSkillValue_Float(ENUM_WeaponSkillID.Ground_Shape));
                    // Only Circle and Box add size lines.
                    ENUM_MagicShape MagicShape = (ENUM_MagicShape)GetSkillValue_Int(ENUM_WeaponSkillID.Ground_Shape);
                    switch (MagicShape)
                    {
                        case ENUM_MagicShape.Circle:
                            msg.Append("\n 區域型狀-圓-半徑:" + GetSkillValue_Float(ENUM_WeaponSkillID.Ground_Shape_Circle_Radius));
                            break;
                        case ENUM_MagicShape.Box:
                            msg.Append("\n 區域型狀-方塊-X長:" + GetSkillValue_Float(ENUM_WeaponSkillID.Ground_Shape_Box_LengithX));
                            msg.Append("\n 區域型狀-方塊-Z長:" + GetSkillValue_Float(ENUM_WeaponSkillID.Ground_Shape_Box_LengithZ));
                            break;
                    }
                }
                break;
            case ENUM_SkillType.Particle:
                {
                    msg.Append("\n 技能類型:粒子");
                    msg.Append("\n 每次基本傷害:" + GetSkillValue_Float(ENUM_WeaponSkillID.Particle_Dmg));
                    msg.Append("\n 擊殺的目標散落粒子數量:" + GetSkillValue_Float(ENUM_WeaponSkillID.Particle_Count));
                    msg.Append("\n 掉落最遠距離:" + GetSkillValue_Float(ENUM_WeaponSkillID.Particle_Distance));
                    msg.Append("\n 半徑:" + GetSkillValue_Float(ENUM_WeaponSkillID.Particle_Raduis));
                    msg.Append("\n 攻擊頻率(ms):" + GetSkillValue_Float(ENUM_WeaponSkillID.Particle_Freq));
                    msg.Append("\n 生存時間(ms):" + GetSkillValue_Float(ENUM_WeaponSkillID.Particle_MaxTime));
                    msg.Append("\n 攻擊次數:" + GetSkillValue_Float(ENUM_WeaponSkillID.Particle_AttackCount));
                }
                break;
            case ENUM_SkillType.Buff:
                {
                    msg.Append("\n 技能類型:Buff");
                    msg.Append("\n 施展BuffID:" + GetSkillValue_Float(ENUM_WeaponSkillID.Buff_BuffID));
                }
                break;
            case ENUM_SkillType.Summon:
                {
                    msg.Append("\n 技能類型:召喚");
                    msg.Append("\n 召喚物ID:" + GetSkillValue_Float(ENUM_WeaponSkillID.Summon_ID));
                    msg.Append("\n 每次召喚數量:" + GetSkillValue_Int(ENUM_WeaponSkillID.Summon_Count));
                    msg.Append("\n 最大數量:" + GetSkillValue_Int(ENUM_WeaponSkillID.Summon_MaxCount));
                }
                break;
            case ENUM_SkillType.Restore:
                {
                    msg.Append("\n 技能類型:恢復");
                    msg.Append("\n 恢復HP:" + GetSkillValue_Float(ENUM_WeaponSkillID.Restore_HP));
                    msg.Append("\n 恢復MP:" + GetSkillValue_Float(ENUM_WeaponSkillID.Restore_MP));
                }
                break;

        }

        //法術相連載入資料      
        GetLinkEffect("發動", ShutCast, ref msg);
        GetLinkEffect("擊中", HitCast, ref msg);
        GetLinkEffect("擊殺", KillCast, ref msg);
        GetLinkEffect("結束", FinishCast, ref msg);

        // The finish condition applies only when finish links exist, so it is printed only then.
        if (FinishCast.Count != 0)
        {
            msg.Append("\n 觸發結束串接條件(0:未擊中才觸發 1:一率觸發):" + FinishCastState);
        }
        return msg.ToString();
    }

    /// <summary>
    /// Appends a count line, then one line per link with its index, rate and target skill; an empty
    /// list adds nothing. msg is passed by ref but is only appended to.
    /// </summary>
    private void GetLinkEffect(String PreString, List<S_CastLink> CastLink, ref StringBuilder msg)
    {
        int iCount = CastLink.Count;
        if (iCount == 0)
            return;

        msg.Append("\n " + PreString + "串接法術:" + iCount);
        for (int i = 0; i < iCount; i++)
        {
            msg.Append("\n [" + i + "] 機率[" + CastLink[i].CastRate + "] 串接[" + CastLink[i].CastSkillID + "]");
        }
    }
}

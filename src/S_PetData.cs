/*
 * Holds one owned pet: template ID, lock flag, experience and enhancement levels, training
 * counters, battle skill state and UI display flags. Battle skills are built lazily:
 * GetWeaponSkill returns the cached skill matching the player's MP state, or rebuilds both the
 * normal and the no-MP skill from the pet template at iStoneLv, setting SkillCoolDown from the
 * chosen skill except on the iUTSkillID path. The attribute-refresh helpers combine
 * GetRefreshAttrLv, the level-up template and the static rate and cost tables indexed by
 * iAttrBaseValue to produce value ranges, display strings and costs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class S_PetData : I_GameData
{
    #region 角色資料
    /// <summary>
    /// -1 means no position; with iPetID also at -1, IsEmpty reports true.
    /// </summary>
    public int iPos = -1;
    public int iPetID = -1;
    /// <summary>
    /// Integer flag: any non-zero value counts as locked, see IsLocked.
    /// </summary>
    public int bLocked;
    public int iExp;
    public int iExpLv;

    public int iStoneExp;			//附魂所獲得的Exp
    public int iStoneLv;			//附魂等級
    public int iRefreshAttrCount;     //此寵物重置了幾次屬性

    public int iEvolutionCount;
    /// <summary>
    /// Index into UpdateAttrBaseVal and UpdateAttrBaseCost; the readers treat negative values as 0.
    /// </summary>
    public int iAttrBaseValue;	//用在運算屬性的增長用
    public ENUM_PetTrainingState emPetTrainingState;
    #endregion

    #region 寵物玩家目前操作屬性值

    public int iUsedHeroID = -1;

    public int iAttack_Sum; //攻擊總數
    public int iAttack_Last;//攻擊增進

    public int iFocus_Sum;  //專注總數
    public int iFocus_Last; //專注增進

    public int iExplosive_Sum;  //爆擊總數
    public int iExplosive_Last; //爆擊增進

    public int iMaxAP_Sum;          //體力進度

    public int iDefine_Sum;         //防禦總數

    public int iAgility_Sum;        //閃避總數

    public int iStamina_Sum;        //體力總數

    #endregion

    #region 寵物戰鬥用---------------------

    public int[] ElementValue;
    public float SkillUpdateTimer;
    public float SkillCoolDown;
    public int iPVPGameObjID = -1;
    /// <summary>
    /// Skill used while the player has MP; when it is null or of Null type, GetWeaponSkill rebuilds
    /// it.
    /// </summary>
    private S_WeaponSkill_Tmp pWeaponSkillTmp = new S_WeaponSkill_Tmp();//法術
    /// <summary>
    /// Skill used while the player has no MP; the iUTSkillID path can make it the same object as
    /// pWeaponSkillTmp.
    /// </summary>
    private S_WeaponSkill_Tmp pWeaponSkillTmp_PlayerNoMP = new S_WeaponSkill_Tmp();
    public bool bNewPet;
    #endregion

    #region UI顯示用------------------------
    // 此處之變數原則上都需要在ClearUIData中進行重置
    public string PackageSlotString;    //用於玩家頭像左上的提示文字
    public string FunBtnString;         //用於顯示可用性功能按鈕之用

    public bool bPVPTargetPetCreated;

    public bool bShowSkillInfo;         //使否要顯示技能說明
    public bool bShowPetTriningState;   //是否要顯示 [狀態]  [等級] 文字
    public bool bShowPetEXPState;       //是否要顯示 [狀態]  [等級] 文字
    public bool bShowPetTeamState;      //是否要顯示 顯示 [位置x]  文字
    public int iPickupTeamPos;          //通常都會從背包中送進來
    public ENUM_PetPVPTeamType emPickupTeamType;        //通常都會從背包中送進來
    public bool bOnPetTriningSlot;                      //是不是從培訓所或專長的Slot中載入的


    public bool bAttrMaxValue;       // 重置屬性時是否等於6.0
    #endregion

    public int iUTSkillID;

    /// <summary>
    /// A default pet is empty because iPetID is -1.
    /// </summary>
    public S_PetData()
    {
        iUTSkillID = 0;
        iPetID = -1;
    }

    /// <summary>
    /// Starts the pet unlocked, with no position, at experience level 1 and stone level 1.
    /// </summary>
    public S_PetData(int PetID)
    {
        iPetID = PetID;
        iPos = -1;
        bLocked = 0;
        iExp = 0;
        iExpLv = 1;

        iStoneExp = 0;
        iStoneLv = 1;
    }

    //-------------------------
    static float[] UpdateAttrBaseVal = { 0.3f, 0.4f, 0.5f, 0.6f, 0.75f, 1.0f };
    /// <summary>
    /// UpdateAttrBaseCost has five entries against six rates, so at index 5, the last rate of 1.0,
    /// GetUpdateAttrBaseCose returns -1.
    /// </summary>
    static int[] UpdateAttrBaseCost = { 2, 4, 6, 8, 10 };


    #region ClearUIData 清除當前物件內與UI相關的參數
    /// <summary>
    /// 清除當前物件內與UI相關的參數
    /// </summary>
    public override void ClearUIData()
    {
        // Resets the display flags, pickup team type and text fields listed here to their default
        // values.
        bShowSkillInfo = false;
        bShowPetTriningState = false;
        bShowPetTeamState = false;
        emPickupTeamType = ENUM_PetPVPTeamType.Null;
        bOnPetTriningSlot = false;

        PackageSlotString = string.Empty;
        FunBtnString = string.Empty;
    }
    #endregion

    #region CheckNewData

    /// <summary>
    /// 是否為新取得的寵物
    /// </summary>
    public override bool CheckNewData()
    {
        // Read-and-clear: true once after bNewPet is set, then false until it is set again.
        if (bNewPet == false)
            return false;

        bNewPet = false;
        return true;
    }

    #endregion

    #region ResetPetSkillData 重置寵物法術資料

    /// <summary>
    ///  重置寵物法術資料
    /// </summary>
    public void ResetPetSkillData()
    {
        // Both skill objects are reset in place rather than replaced.
        pWeaponSkillTmp.Reset();
        pWeaponSkillTmp_PlayerNoMP.Reset();
    }

    #endregion

    #region IsEmpty
    public override bool IsEmpty()
    {
        // A pet ID of zero or below marks the slot as empty.
        return (this.iPetID <= 0);
    }
    #endregion

    #region IsLocked 是否為鎖定狀態的寵物
    /// <summary>
    /// 是否為鎖定狀態的寵物
    /// </summary>
    /// <returns>true:是,false:否</returns>
    public bool IsLocked()
    {
        if (this.bLocked == 0)
            return false;

        return true;
    }
    #endregion

    #region 取出武器法術
    /// <summary>
    /// 取出武器法術
    /// </summary>
    /// <returns>法術內容</returns>
    public S_WeaponSkill_Tmp GetWeaponSkill(bool bPlayerMPReady)
    {
        // A cached MP-ready skill of non-Null type is returned directly and its cooldown copied
        // into SkillCoolDown.
        if (pWeaponSkillTmp != null && pWeaponSkillTmp.emSkillType != ENUM_SkillType.Null
            && bPlayerMPReady == true)
        {
            this.SkillCoolDown = pWeaponSkillTmp.GetSkillCoolDown();
            return pWeaponSkillTmp;
        }
        // Same shortcut for the no-MP skill when the player has no MP.
        if (pWeaponSkillTmp_PlayerNoMP != null && pWeaponSkillTmp_PlayerNoMP.emSkillType != ENUM_SkillType.Null
          && bPlayerMPReady == false)
        {
            this.SkillCoolDown = pWeaponSkillTmp_PlayerNoMP.GetSkillCoolDown();
            return pWeaponSkillTmp_PlayerNoMP;
        }

        //編輯器測試可以直接指定技能編號
        pWeaponSkillTmp = GameDataDB.WeaponSkillDB.GetData(this.iUTSkillID);
        // When the template for iUTSkillID resolves, both fields point to that one object and it
        // is returned for either MP state without updating SkillCoolDown.
        if (pWeaponSkillTmp != null)
        {
            pWeaponSkillTmp_PlayerNoMP = pWeaponSkillTmp;
            return pWeaponSkillTmp;
        }

        //沒有的時候需要重新配置，主要也是在此dll內進行，不進行於UIData中
        SetNormailWeaponSkill();
        // Together with SetNormailWeaponSkill just above, rebuilds both skills from the pet
        // template before one is chosen by MP state.
        SetNoMPWeapnoSkill();

        if (bPlayerMPReady == true && pWeaponSkillTmp != null)
        {
            this.SkillCoolDown = pWeaponSkillTmp.GetSkillCoolDown();
            return pWeaponSkillTmp;
        }
        else if (bPlayerMPReady == false && pWeaponSkillTmp_PlayerNoMP != null)
        {
            this.SkillCoolDown = pWeaponSkillTmp_PlayerNoMP.GetSkillCoolDown();
            return pWeaponSkillTmp_PlayerNoMP;
        }

        // Null when the rebuild could not produce the skill for the current MP state.
        return null;
    }

    /// <summary>
    /// 設定武器法術跟附魂有關
    /// </summary>
    private void SetNormailWeaponSkill()
    {
        // On a missing pet template this logs a warning and leaves the skill field as it was.
        S_Pet_Tmp PetTmp = GameDataDB.PetDB.GetData(iPetID);
        if (PetTmp == null)
        {
            Debug.LogWarning("SetNormailWeaponSkill:無法取得PetID[" + iPetID + "]的樣版");
            return;
        }

        List<S_SkillIDAndLv> SkillArray = new List<S_SkillIDAndLv>();

        // ======設定當前寵物使用的一般技能
        for (int i = 0; i < 3; ++i)
        {
            // Collects template skill slots 1 to 3, skipping zero IDs, each at level iStoneLv;
            // e.g. slots 101, 0 and 103 at stone level 4 give two entries.
            int SkillID = 0;
            switch (i)
            {
                case 0: SkillID = PetTmp.iSkillID_1; break;
                case 1: SkillID = PetTmp.iSkillID_2; break;
                case 2: SkillID = PetTmp.iSkillID_3; break;
            }

            if (SkillID == 0)
            {
                continue;
            }

            S_SkillIDAndLv NewData = new S_SkillIDAndLv();
            NewData.SkillID = SkillID;
            NewData.Level = this.iStoneLv;

            SkillArray.Add(NewData);
        }

        // ======依照傳入陣列來進行法術設定

        if (pWeaponSkillTmp == null)
        {
            pWeaponSkillTmp = new S_WeaponSkill_Tmp();
        }

        // Reset clears the object, which is created above when the GetWeaponSkill lookup left the
        // field null, before the ref call fills it from the collected list.
        pWeaponSkillTmp.Reset();
        S_WeaponSkill_Tmp.GetWeaponSkillTmp_BySkillIDs(SkillArray, ref pWeaponSkillTmp);

        if (pWeaponSkillTmp.emSkillType == ENUM_SkillType.Null)
        {
            Debug.LogWarning("S_PetData.SetNormailWeaponSkill:無法取得Pet使用的法術");
        }
    }

    /// <summary>
    /// 取得在沒有法力狀態下使用的武器法術
    /// </summary>
    void SetNoMPWeapnoSkill()
    {
        S_Pet_Tmp PetTmp = GameDataDB.PetDB.GetData(iPetID);
        if (PetTmp == null)
        {
            Debug.LogWarning("SetNormailWeaponSkill:無法取得PetID[" + iPetID + "]的樣版");
            return;
        }

        if (pWeaponSkillTmp_PlayerNoMP == null)
        {
            pWeaponSkillTmp_PlayerNoMP = new S_WeaponSkill_Tmp();
        }

        pWeaponSkillTmp_PlayerNoMP.Reset();

        // The no-MP skill comes from the template's slot 0 skill mapped to iStoneLv and replaces
        // the object reset above; a null result logs a warning and leaves the field null.
        pWeaponSkillTmp_PlayerNoMP = S_WeaponSkill_Tmp.GetDataWithLvMapping(PetTmp.iSkillID_0, this.iStoneLv, true);
        if (pWeaponSkillTmp_PlayerNoMP == null)
        {
            Debug.LogWarning("SetNormailWeaponSkill:S_Pet_Tmp[" + PetTmp.GUID
                + "]樣版中的SkillID_x[" + PetTmp.iSkillID_0 + "]沒有對應的法術樣版"
                );
            return;
        }

        if (pWeaponSkillTmp_PlayerNoMP.emSkillType == ENUM_SkillType.Null)
        {
            Debug.LogWarning("S_PetData.SetNoMPWeapnoSkill:無法取得Pet在玩家無MP狀態下使用的法術");
        }
    }


    public void SetUnitTestSkillID(int ID)
    {
        // Setting a test skill ID also drops the MP-ready skill, so the next GetWeaponSkill call
        // with MP ready reaches the iUTSkillID lookup.
        iUTSkillID = ID;
        pWeaponSkillTmp = null;
    }

    #endregion

    #region GetPetTmp 取得寵物樣板
    /// <summary>
    /// 取得寵物樣板
    /// </summary>
    /// <returns>寵物樣板結構,如果無當前編號就會回傳null</returns>
    public S_Pet_Tmp GetPetTmp()
    {
        // Empty pets return null without a database lookup.
        if (this.IsEmpty() == true)
        {
            return null;
        }

        return GameDataDB.PetDB.GetData(iPetID);
    }
    #endregion

    #region GetPetType

    /// <summary>
    /// 取得寵物類型
    /// </summary>
    public ENUM_PetType GetPetType()
    {
        if (this.IsEmpty() == true)
        {
            return ENUM_PetType.Null;
        }

        S_Pet_Tmp PetTmp = GetPetTmp();
        if (PetTmp == null)
        {
            return ENUM_PetType.Null;
        }

        return PetTmp.emPetType;
    }
    #endregion

    #region GetMergerCost_Master 取得寵物作主時,提供給對方的正屬性值
    /// <summary>
    /// 取得寵物作主時,提供給對方的正屬性值
    /// </summary>
    public int GetMergerCost_Master()
    {
        // Large negative sentinel for an empty pet.
        if (this.IsEmpty() == true)
        {
            return -99999999;
        }

        // Scales with stone level, e.g. level 3 gives 3000; the offering value below uses 500 per
        // level, giving 1500 for level 3.
        return (this.iStoneLv * 1000);
    }
    #endregion

    #region GetMergerCost_Offering 取得寵物作助力時,提供給對方的助力值
    /// <summary>
    /// 取得寵物作助力時,提供給對方的助力值
    /// </summary>
    public int GetMergerCost_Offering()
    {
        if (this.IsEmpty() == true)
        {
            return -99999999;
        }

        return (this.iStoneLv * 500);
    }
    #endregion

    #region GetPetName 取得寵物之名稱

    /// <summary>
    /// 取得寵物之名稱
    /// </summary>
    public string GetPetName()
    {
        // An empty pet and a missing template both give the literal text Null.
        if (this.IsEmpty() == true)
            return "Null";

        S_Pet_Tmp PetTmp = this.GetPetTmp();
        if (PetTmp == null)
            return "Null";

        return PetTmp.GetName_WithColor();
    }
    #endregion

    #region 取得當前寵物提升到變身位置所需金額

    /// <summary>
    /// 取得當前寵物提升到變身位置所需金額
    /// </summary>
    public int GetEvolutionCost()
    {
        if (this.IsEmpty() == true)
            return -99999999;

        S_Pet_Tmp PetTmp = this.GetPetTmp();
        if (PetTmp == null)
            return -99999999;

        // Same sentinel as the merger costs when no template is available.
        return PetTmp.GetEvolutionCost();
    }

    #endregion

    #region GetRefreshAttrLv 取得重置用寵物基本屬性等級

    /// <summary>
    /// 因"寵物屬性重置"功能而需要取得當前重置到的屬性等級
    /// </summary>
    public int GetRefreshAttrLv()
    {
        // 寵物屬性重置後不可去影響到當前這隻寵物屬性
        return Mathf.Max(1, this.iExpLv - this.iRefreshAttrCount + 1);
    }

    /// <summary>
    /// Looks up the level-up template at GetRefreshAttrLv, which is iExpLv minus iRefreshAttrCount
    /// plus one, floored at 1: level 10 with 3 refreshes gives 8, and level 2 with 5 refreshes
    /// gives -2, raised to 1.
    /// </summary>
    public S_PetLevelUp_Tmp GetRefreshAttrLv_Tmp()
    {
        int RefreshLV = this.GetRefreshAttrLv();
        return S_PetLevelUp_Tmp.GetPetLevelupTmp(this.iPetID, RefreshLV);
    }

    /// <summary>
    /// 透過指定取得之屬性來取得最大與最小值
    /// </summary>
    /// <param name="emAttr">指定屬性</param>
    /// <param name="Max">最大值</param>
    /// <param name="Min">最小值</param>
    /// <param name="bNextLv">是不是下一個等級的屬性範圍</param>
    public void GetRandValueMaxMin(ENUM_RoleAttr emAttr, ref int Max, ref int Min, bool bNextLv = false)
    {
        // On a missing template Max and Min keep the values the caller passed;
        // GetRandValueMaxMin_String passes 0, so it then shows 0~0.
        S_PetLevelUp_Tmp PetLVUp_Tmp = GetRefreshAttrLv_Tmp();
        if (PetLVUp_Tmp == null)
        {
            Debug.LogWarning("GetRandValueMaxMin:無法取得樣版");
            return;
        }
        int UpdateAttrVal = Math.Max(this.iAttrBaseValue, 0);

        // The next-level preview moves one step up the rate table and stops at its last entry.
        if (bNextLv == true && UpdateAttrVal < (UpdateAttrBaseVal.Length - 1))
        {
            UpdateAttrVal++;
        }

        // E.g. iAttrBaseValue 2 gives rate 0.5; with an attack max of 20, Min is 10 now and 12 for
        // the next level at rate 0.6. At the last rate of 1.0, Min equals Max.
        float fRate = UpdateAttrBaseVal[UpdateAttrVal];

        switch (emAttr)
        {
            case ENUM_RoleAttr.Attack:
                {
                    Max = PetLVUp_Tmp.iAttack_RandValue;
                    // Min is at least 1 even for small maxima, e.g. max 1 at rate 0.3 floors to 0
                    // and is raised to 1.
                    Min = Mathf.Max(1, Mathf.FloorToInt(Max * fRate));
                }
                break;
            case ENUM_RoleAttr.Focus:
                {
                    Max = PetLVUp_Tmp.iFocus_RandValue;
                    Min = Mathf.Max(1, Mathf.FloorToInt(Max * fRate));
                }
                break;
            case ENUM_RoleAttr.Explosive:
                {
                    Max = PetLVUp_Tmp.iExplosive_RandValue;
                    Min = Mathf.Max(1, Mathf.FloorToInt(Max * fRate));
                }
                break;
            // Other attributes leave Max and Min unchanged.
            default:
                Debug.LogWarning("GetRandValueMaxMin:未針對型別[" + emAttr + "]設定取得方式");
                break;
        }
    }

    /// <summary>
    /// 透過指定取得之屬性來取得最大與最小值
    /// </summary>
    /// <param name="emAttr">指定屬性</param>
    /// <param name="bNextLv">是不是下一個等級的屬性範圍</param>
    public string GetRandValueMaxMin_String(ENUM_RoleAttr emAttr, bool bNextLv)
    {
        int Max = 0;
        int Min = 0;
        GetRandValueMaxMin(emAttr, ref Max, ref Min, bNextLv);

        // The next-level form wraps only Min in a color tag, since only the rate, and so only the
        // minimum, changes with bNextLv.
        if (bNextLv == true)
        {
            return string.Format("{0}{1}[-]~{2}", "[ffff00]", Min, Max);
        }

        return string.Format("{0}~{1}", Min, Max);
    }

    /// <summary>
    /// 屬性資訊取得
    /// </summary>
    public string GetAttrBaseInfo()
    {
        string szPetAttrInfo = string.Empty;

        // One line each for attack, focus and explosive, with no trailing newline after the last.
        szPetAttrInfo = GetAttrBaseInfo_ByAttr(ENUM_RoleAttr.Attack) + "\n";
        szPetAttrInfo += GetAttrBaseInfo_ByAttr(ENUM_RoleAttr.Focus) + "\n";
        szPetAttrInfo += GetAttrBaseInfo_ByAttr(ENUM_RoleAttr.Explosive);

        return szPetAttrInfo;
    }

    private string GetAttrBaseInfo_ByAttr(ENUM_RoleAttr emAttr)
    {
        // Each line reads name, current range, then next-level range, e.g. name 10~20->12~20 with
        // the color tag around the second 12.
        string szPetAttrInfo = GetRandValueMaxMin_String(emAttr, false);
        string szPetAttrInfo_NextLv = GetRandValueMaxMin_String(emAttr, true);
        // Fallback text kept when emAttr is none of the three handled attributes.
        string PetAttrName = "名子錯誤";
        switch (emAttr)
        {
            case ENUM_RoleAttr.Attack:
                PetAttrName = GameDataDB.StrID(202);
                break;
            case ENUM_RoleAttr.Focus:
                PetAttrName = GameDataDB.StrID(204);
                break;
            case ENUM_RoleAttr.Explosive:
                PetAttrName = GameDataDB.StrID(206);
                break;
        }

        return string.Format("{0} {1}->{2}", PetAttrName, szPetAttrInfo, szPetAttrInfo_NextLv);
    }

    /// <summary>
    /// 取得刷新屬性所需之消耗
    /// </summary>
    public int GetUpdateAttrBaseCose()
    {
        // E.g. index 0 costs 2 and index 4 costs 10; index 5 or above returns -1.
        int UpdateAttrVal = Math.Max(this.iAttrBaseValue, 0);

        if (UpdateAttrVal >= UpdateAttrBaseCost.Length)
        {
            //表達到目前可以刷新的等級上限了
            return -1;
        }

        return UpdateAttrBaseCost[UpdateAttrVal];
    }
    #endregion
}

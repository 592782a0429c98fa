/*
 * Holds a role's final attributes as a struct that can be reset, subtracted, scaled and dumped as
 * text, plus a role data class with accessors over BaseRoleData, sTempRoleData and the hero, pet,
 * item and card stores. Because S_RoleAttr_Finial is a value type, GetInfo_Diff works on a copy:
 * it subtracts the target from that copy and lists only the fields that differ. The C_RoleDataEx
 * accessors mostly pass through to stored fields. A few derive values: summed currencies, a VIP
 * level where the GM value wins, item counts within bag capacity, a fallback pet, and a revive
 * cost based on the deaths recorded this run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 角色最終數值
/// </summary>
public struct S_RoleAttr_Finial
{
    //一級屬性
    public float fMaxHP;                        //生命上限
    public float fMaxMP;                        //法力上限
    public float fRestoreHP;            //生命恢復力
    public float fRestoreMP;           //靈力恢復力
    public float fMoveSpeed;                    //移動速度
    public float fBallDistance;             //吸取多遠

    //二級屬性
    public float fAttack;                      //攻擊
    public float fDefine;                       //防禦
    public float fFocus;                        //命中
    public float fAgility;                      //閃躲
    public float fStamina;                      //耐力
    public float fExplosive;                    //爆發

    //掉落率類
    public float fDropItemRate;                 //掉寶率
    /// <summary>
    /// This field and fDropMoneyParam and fGiftBoxParam are ints, although named like the floats;
    /// MultiplyRate leaves them unchanged.
    /// </summary>
    public int fDropItemParam;                 //掉寶率參數
    public float fDropMoneyRate;                //掉金幣率
    public int fDropMoneyParam;                 //掉金幣量參數
    public float fDropBallRate;                 //掉高級球材率
    public int fGiftBoxParam;                   //福袋開獎參數

    //技能參數
    public float fSkillMPCost;               //魔法消耗

    //計算參數
    public float fDamage;                   //傷害力
    public float fDamageDecRate;            //減傷率
    public float fHitRate;                     //命中率
    public float fDodgeRate;                    //閃避率
    public float fCritsRate;                    //爆擊率
    public float fUnCritsRate;                  //防爆擊率

    /// <summary>
    /// 還原初始值
    /// </summary>
    public void Reset()
    {
        //一級屬性
        fMaxHP = 0f;                        
        fMaxMP = 0f;                          
        fRestoreHP = 0f;                   
        fRestoreMP = 0f;                  
        fMoveSpeed = 0f;                   
        fBallDistance = 0f;                

        //二級屬性
        fAttack = 0f;                 
        fDefine = 0f;                      
        fFocus = 0f;                       
        fAgility = 0f;                     
        fStamina = 0f;                     
        fExplosive = 0f;                  

        //掉落率類
        fDropItemRate = 0f;                    
        fDropItemParam = 0;                    
        fDropMoneyRate = 0f;                   
        fDropMoneyParam = 0;                   
        fDropBallRate = 0f;                    
        fGiftBoxParam = 0;                     

        //技能參數
        fSkillMPCost = 0f;                  

        //計算參數
        fDamage = 0f;                   
        fDamageDecRate = 0f;                   
        fHitRate = 0f;                     
        fDodgeRate = 0f;                   
        fCritsRate = 0f;                   
        fUnCritsRate = 0f;                 
    }

    /// <summary>
    /// Subtracts Target from this instance field by field, in place. Target is passed by value, so
    /// the caller's copy is not changed. Example: fMaxHP 500 minus 420 leaves 80.
    /// </summary>
    public void             MinusTarget(S_RoleAttr_Finial Target)
    {
        //一級屬性
        fMaxHP -= Target.fMaxHP;                        
        fMaxMP -= Target.fMaxMP;                          
        fRestoreHP -= Target.fRestoreHP;                   
        fRestoreMP -= Target.fRestoreMP;                  
        fMoveSpeed -= Target.fMoveSpeed;                   
        fBallDistance -= Target.fBallDistance;                

        //二級屬性
        fAttack -= Target.fAttack;                 
        fDefine -= Target.fDefine;                      
        fFocus -= Target.fFocus;                       
        fAgility -= Target.fAgility;                     
        fStamina -= Target.fStamina;                     
        fExplosive -= Target.fExplosive;                  

        //掉落率類
        fDropItemRate -= Target.fDropItemRate;                    
        fDropItemParam -= Target.fDropItemParam;                    
        fDropMoneyRate -= Target.fDropMoneyRate;                   
        fDropMoneyParam -= Target.fDropMoneyParam;                   
        fDropBallRate -= Target.fDropBallRate;                    
        fGiftBoxParam -= Target.fGiftBoxParam;                     

        //技能參數
        fSkillMPCost -= Target.fSkillMPCost;                  

        //計算參數
        fDamage -= Target.fDamage;                   
        fDamageDecRate -= Target.fDamageDecRate;                   
        fHitRate -= Target.fHitRate;                     
        fDodgeRate -= Target.fDodgeRate;                   
        fCritsRate -= Target.fCritsRate;                   
        fUnCritsRate -= Target.fUnCritsRate;                 
    }

    /// <summary>
    /// Scales only the float fields, so the three int parameters keep their values. Example: Rate
    /// 1.5 turns fAttack 100 into 150, and Rate 0 zeroes every float but leaves the int parameters
    /// as they were.
    /// </summary>
    public void MultiplyRate(float Rate)
    {
        //一級屬性
        fMaxHP *= Rate;                        
        fMaxMP *= Rate;                          
        fRestoreHP *= Rate;                   
        fRestoreMP *= Rate;                  
        fMoveSpeed *= Rate;                   
        fBallDistance *= Rate;                

        //二級屬性
        fAttack *= Rate;                 
        fDefine *= Rate;                      
        fFocus *= Rate;                       
        fAgility *= Rate;                     
        fStamina *= Rate;                     
        fExplosive *= Rate;                  

        //掉落率類
        fDropItemRate *= Rate;                    
        fDropMoneyRate *= Rate;                   
        fDropBallRate *= Rate;                    

        //技能參數
        fSkillMPCost *= Rate;                  

        //計算參數
        fDamage *= Rate;                   
        fDamageDecRate *= Rate;                   
        fHitRate *= Rate;                     
        fDodgeRate *= Rate;                   
        fCritsRate *= Rate;                   
        fUnCritsRate *= Rate;                 
    }

    /// <summary>
    /// 顯示欄位資訊
    /// </summary>
    public string GetInfo_ForRole()
    {
        // Writes one tab-aligned line per field, for every field, with the drop fields last; zero
        // values are printed too.
        System.Text.StringBuilder sb = new System.Text.StringBuilder("S_RoleAttr_Finial:");

        //一級屬性
        sb.Append(String.Format("\n生命上限\t:{0}",fMaxHP));                        
        sb.Append(String.Format("\n法力上限\t:{0}",fMaxMP));                          
        sb.Append(String.Format("\n生命恢復力\t:{0}",fRestoreHP));                   
        sb.Append(String.Format("\n靈力恢復力\t:{0}",fRestoreMP));                  
        sb.Append(String.Format("\n移動速度\t:{0}",fMoveSpeed));                   
        sb.Append(String.Format("\n吸取(球)\t:{0}",fBallDistance));                

        //二級屬性
        sb.Append(String.Format("\n攻擊\t\t:{0}",fAttack));                 
        sb.Append(String.Format("\n防禦\t\t:{0}",fDefine));                      
        sb.Append(String.Format("\n專注\t\t:{0}",fFocus));                       
        sb.Append(String.Format("\n敏捷\t\t:{0}",fAgility));                     
        sb.Append(String.Format("\n韌性\t\t:{0}",fStamina));                     
        sb.Append(String.Format("\n爆發\t\t:{0}",fExplosive));                  

        //技能參數
        sb.Append(String.Format("\n法力消耗\t:{0}",fSkillMPCost));                  

        //計算參數
        sb.Append(String.Format("\n傷害力\t\t:{0}",fDamage));                   
        sb.Append(String.Format("\n減傷率   \t:{0}",fDamageDecRate));                   
        sb.Append(String.Format("\n命中率\t\t:{0}",fHitRate));                     
        sb.Append(String.Format("\n閃避率\t\t:{0}",fDodgeRate));                   
        sb.Append(String.Format("\n爆擊率\t\t:{0}",fCritsRate));                   
        sb.Append(String.Format("\n防爆擊率\t:{0}",fUnCritsRate));                 

        //掉落率類
        sb.Append(String.Format("\n掉寶率\t\t:{0}",fDropItemRate));                    
        sb.Append(String.Format("\n掉寶參數\t:{0}",fDropItemParam));                    
        sb.Append(String.Format("\n掉金幣率\t:{0}",fDropMoneyRate));                   
        sb.Append(String.Format("\n掉金幣量參數:{0}",fDropMoneyParam));                   
        sb.Append(String.Format("\n掉球率\t\t:{0}",fDropBallRate));                    
        sb.Append(String.Format("\n福袋開獎參數:{0}",fGiftBoxParam));                     

        return sb.ToString();
    }

    /// <summary>
    /// This mob version leaves out ball distance, skill MP cost and all drop fields.
    /// </summary>
    public string GetInfo_ForMob()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder("S_RoleAttr_Finial:");

        //一級屬性
        sb.Append(String.Format("\n生命上限\t:{0}", fMaxHP));                        
        sb.Append(String.Format("\n法力上限\t:{0}", fMaxMP));                          
        sb.Append(String.Format("\n生命恢復力\t:{0}", fRestoreHP));                   
        sb.Append(String.Format("\n靈力恢復力\t:{0}", fRestoreMP));                  
        sb.Append(String.Format("\n移動速度\t:{0}", fMoveSpeed));                   

        //二級屬性
        sb.Append(String.Format("\n攻擊\t\t:{0}", fAttack));                 
        sb.Append(String.Format("\n防禦\t\t:{0}", fDefine));                      
        sb.Append(String.Format("\n專注\t\t:{0}", fFocus));                       
        sb.Append(String.Format("\n敏捷\t\t:{0}", fAgility));                     
        sb.Append(String.Format("\n韌性\t\t:{0}", fStamina));                     
        sb.Append(String.Format("\n爆發\t\t:{0}", fExplosive));                  


        //計算參數
        sb.Append(String.Format("\n傷害力\t\t:{0}", fDamage));                   
        sb.Append(String.Format("\n減傷率   \t:{0}", fDamageDecRate));                   
        sb.Append(String.Format("\n命中率\t\t:{0}", fHitRate));                     
        sb.Append(String.Format("\n閃避率\t\t:{0}", fDodgeRate));                   
        sb.Append(String.Format("\n爆擊率\t\t:{0}", fCritsRate));                   
        sb.Append(String.Format("\n防爆擊率\t:{0}", fUnCritsRate));                 

        return sb.ToString();
    }

    public string GetInfo_Diff(S_RoleAttr_Finial Target)
    {
        // Assigning a struct copies it, so MinusTarget changes only Value and this instance stays
        // the same.
        S_RoleAttr_Finial Value = this;
        Value.MinusTarget(Target);
        System.Text.StringBuilder sb = new System.Text.StringBuilder("DiffInfo:");

        //一級屬性
        if (Value.fMaxHP != 0) { sb.Append(String.Format("\n生命上限\t:{0}", Value.fMaxHP)); }                        
        if (Value.fMaxMP != 0) { sb.Append(String.Format("\n法力上限\t:{0}", Value.fMaxMP)); }                          
        if (Value.fRestoreHP != 0) { sb.Append(String.Format("\n生命恢復力\t:{0}", Value.fRestoreHP)); }                   
        if (Value.fRestoreMP != 0) { sb.Append(String.Format("\n靈力恢復力\t:{0}", Value.fRestoreMP)); }                  
        if (Value.fMoveSpeed != 0) { sb.Append(String.Format("\n移動速度\t:{0}", Value.fMoveSpeed)); }                   
        if (Value.fBallDistance != 0) { sb.Append(String.Format("\n吸取(球)\t:{0}", Value.fBallDistance)); }                

        //二級屬性
        if (Value.fAttack != 0) { sb.Append(String.Format("\n攻擊\t\t:{0}", Value.fAttack)); }                 
        if (Value.fDefine != 0) { sb.Append(String.Format("\n防禦\t\t:{0}", Value.fDefine)); }                      
        if (Value.fFocus != 0) { sb.Append(String.Format("\n專注\t\t:{0}", Value.fFocus)); }                       
        if (Value.fAgility != 0) { sb.Append(String.Format("\n敏捷\t\t:{0}", Value.fAgility)); }                     
        if (Value.fStamina != 0) { sb.Append(String.Format("\n韌性\t\t:{0}", Value.fStamina)); }                     
        if (Value.fExplosive != 0) { sb.Append(String.Format("\n爆發\t\t:{0}", Value.fExplosive)); }                  

        //技能參數
        if (Value.fSkillMPCost != 0) { sb.Append(String.Format("\n法力消耗\t:{0}", Value.fSkillMPCost)); }                  

        //計算參數
        if (Value.fDamage != 0) { sb.Append(String.Format("\n傷害力\t\t:{0}", Value.fDamage)); }                   
        if (Value.fDamageDecRate != 0) { sb.Append(String.Format("\n減傷率   \t:{0}", Value.fDamageDecRate)); }                   
        if (Value.fHitRate != 0) { sb.Append(String.Format("\n命中率\t\t:{0}", Value.fHitRate)); }                     
        if (Value.fDodgeRate != 0) { sb.Append(String.Format("\n閃避率\t\t:{0}", Value.fDodgeRate)); }                   
        if (Value.fCritsRate != 0) { sb.Append(String.Format("\n爆擊率\t\t:{0}", Value.fCritsRate)); }                   
        if (Value.fUnCritsRate != 0) { sb.Append(String.Format("\n防爆擊率\t:{0}", Value.fUnCritsRate)); }                 


        //掉落率類
        if (Value.fDropItemRate != 0) { sb.Append(String.Format("\n掉寶率\t\t:{0}", Value.fDropItemRate)); }                    
        if (Value.fDropItemParam != 0) { sb.Append(String.Format("\n掉寶參數\t:{0}", Value.fDropItemParam)); }                    
        if (Value.fDropMoneyRate != 0) { sb.Append(String.Format("\n掉金幣率\t:{0}", Value.fDropMoneyRate)); }                   
        if (Value.fDropMoneyParam != 0) { sb.Append(String.Format("\n掉金幣量參數:{0}", Value.fDropMoneyParam)); }                   
        if (Value.fDropBallRate != 0) { sb.Append(String.Format("\n掉球率\t\t:{0}", Value.fDropBallRate)); }                    
        if (Value.fGiftBoxParam != 0) { sb.Append(String.Format("\n福袋開獎參數:{0}", Value.fGiftBoxParam)); }                     

        return sb.ToString();
    }

};

/// <summary>
/// 角色遊戲中物件ID
/// </summary>
public class C_RoleDataEx : S_RoleData
{
    /// <summary>
    /// 設定遊戲中物件ID
    /// </summary>
    public void SetGameObjID(int Value)
    {
        // GameObjID is a field inherited from S_RoleData.
        this.GameObjID = Value;
    }

    /// <summary>
    /// 取得遊戲中物件ID
    /// </summary>
    public int GetGameObjID()
    {
        return this.GameObjID;
    }

    /// <summary>
    /// 取得角色ID
    /// </summary>
    public int GetRoleDBID()
    {
        return BaseRoleData.RoleDBID;
    }

    /// <summary>
    /// 取得角色名字
    /// </summary>
    public string GetRoleName()
    {
        return BaseRoleData.RoleName;
    }

    /// <summary>
    /// 取得名聲
    /// </summary>
    public int GetFame()
    {
        return BaseRoleData.Fame;
    }

    /// <summary>
    /// 取得商城幣(真實貨幣)
    /// </summary>
    public int GetItemMallMoney()
    {
        // Adds the paid and gift mall balances together: 300 and 50 give 350.
        return BaseRoleData.ItemMallMoney + BaseRoleData.ItemMallMoneyGift;
    }

    /// <summary>
    /// 取得角色道具欄最大數
    /// </summary>
    public int GetMaxItemBody()
    {
        return BaseRoleData.MaxItemBody;
    }

    /// <summary>
    /// 取得角色攜帶金幣數
    /// </summary>
    public int GetBodyMoney()
    {
        return BaseRoleData.BodyMoney;
    }

    public int GetAPSP() {
        // Returns the sum of AP and SP, not either one alone.
        return BaseRoleData.AP + BaseRoleData.SP;
    }

    /// <summary>
    /// 取得Vip等級
    /// </summary>
    public int GetVIPLevel()
    {
        // A positive GM VIP level overrides the normal one: GM 5 with VIP 2 gives 5, and GM 0 with
        // VIP 2 gives 2.
        if (BaseRoleData.GMVIPLevel > 0) { return BaseRoleData.GMVIPLevel; }
        return BaseRoleData.VIPLevel;
    }

    /// <summary>
    /// 設定使用中英雄ID
    /// </summary>
    public void SetNowUsedHeroID(int HeroID)
    {
        // The ID is stored before it is checked, so an unknown hero ID is kept anyway and only a
        // warning is logged.
        BaseRoleData.NowSelectedHeroID = HeroID;
        if (HeroData.GetData_ByDBFID(HeroID) == null)
        { Debug.LogWarning("SetNowUsedHeroID設定了一個不存在的英雄角色ID:" + HeroID); }
    }

    /// <summary>
    /// 取得使用中英雄ID
    /// </summary>
    public int GetNowUsedHeroID()
    {
        return BaseRoleData.NowSelectedHeroID;
    }

    /// <summary>
    /// 取得使用中的英雄角色數值
    /// </summary>
    public S_HeroData GetNowUsedHeroData()
    {
        // Returns null, after a warning, when the stored hero ID has no hero data.
        S_HeroData Data = HeroData.GetData_ByDBFID(BaseRoleData.NowSelectedHeroID);
        if (Data == null) { Debug.LogWarning("GetNowHeroData無法取得目前的英雄角色ID:" + BaseRoleData.NowSelectedHeroID); }
        return Data;
    }

    /// <summary>
    /// 取得寵物欄空位數量
    /// </summary>
    public int GetPetPackageEmptyCount()
    {
        // Empty pet slots are counted against the role's MaxPet capacity.
        return PetData.GetData_EmptyCount(BaseRoleData.MaxPet);
    }

    /// <summary>
    /// Returns the pet whose iUsedHeroID matches the current hero. When no pet matches, or the hero
    /// ID is 0 or below, it falls back to the first pet in the list. It returns null only when the
    /// list is empty.
    /// </summary>
    public S_PetData GetCurrentHeroPetData()
    {
        int HeroId =  BaseRoleData.NowSelectedHeroID;
        List<S_PetData> petdata = PetData.GetDatas();

        if (petdata.Count < 1) {
            return null;
        }

        if (HeroId > 0) {
            for (int i = 0; i < petdata.Count; i++) {
                S_PetData spetdata = petdata[i];

                if (spetdata.iUsedHeroID == HeroId)
                {
                    return spetdata;
                }
            }


        }
        return petdata[0];
    }


    /// <summary>
    /// 取得道具欄空位數量
    /// </summary>
    public int GetItemBodyEmptyCount()
    {
        return ItemBody.GetData_EmptyCount(BaseRoleData.MaxItemBody);
    }

    /// <summary>
    /// 取得道具欄上指定ID的道具數量
    /// </summary>
    /// <param name="itemDBFID">ID</param>
    public int GetItemBodyCount_ByDBFID(int itemDBFID)
    {
        List<S_ItemData> Items = ItemBody.GetDatas();
        if (Items == null)
        { return 0; }

        // The loop stops at the first item whose position is at or beyond capacity, so it counts
        // correctly only if items are ordered by ItemPos. Example: with capacity 20 and the
        // requested ID at positions 3 (count 2), 10 (count 5) and 25 (count 1), the result is 7.
        int MaxitemBody = BaseRoleData.MaxItemBody;
        int result = 0;
        foreach (S_ItemData i in Items)
        {
            if (i.ItemPos >= MaxitemBody)
            { break; }
            else if (i.iItemDBFID == itemDBFID)
            { result += i.iCount; }
        }
        return result;
    }

    /// <summary>
    /// 取得角色的卡牌欄中的可用欄位數
    /// </summary>
    public int GetWeaponCardEmptyCount()
    {
        // Empty card slots are counted against MaxWeaponCard.
        return WeaponCard.GetData_EmptyCount(BaseRoleData.MaxWeaponCard);
    }

    /// <summary>
    /// 重置該局角色死亡次數
    /// </summary>
    public void ResetPlayerDeadCount()
    {
        // The per-run death count is kept in sTempRoleData; Add and Get below use the same field,
        // and GetReviveCost reads it.
        sTempRoleData.PlayerDeadCount = 0;
    }

    /// <summary>
    /// 增加該局角色死亡次數 
    /// </summary>
    public void AddPlayerDeadCount()
    {
        sTempRoleData.PlayerDeadCount += 1;
    }

    /// <summary>
    /// 取得該局角色死亡次數
    /// </summary>
    public int GetPlayerDeadCount()
    {
        return sTempRoleData.PlayerDeadCount;
    }

    /// <summary>
    /// 取得復活費用
    /// </summary>
    public int GetReviveCost()
    { 
        // The cost depends on the deaths recorded since the last ResetPlayerDeadCount.
        int PlayerDeadCount = GetPlayerDeadCount();
        // Looks up the DungeonReviveCost entry in the VIP table, with the death count as the
        // argument.
        int result = Project1App.RoleSys().GetVIPInfo_MaxCountWithVIPLevel(global::ENUM_VIPType.DungeonReviveCost, PlayerDeadCount);
        return result;
    }
};

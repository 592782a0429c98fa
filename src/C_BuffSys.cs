/*
 * Manages timed, stackable buffs held in numbered slots on each role. CastBuff fills a slot,
 * stacking when the same caster reapplies the same buff; the per-frame Update counts timers down
 * and cancels buffs whose time, followed magic object or shield has run out; CancelBuff clears the
 * slot, syncs clients and deletes the buff's shell magic object. Incoming magic damage is run
 * through reflect, convert, absorb and MP-shell buffs in a fixed order. The four static setters
 * must all be called before any other member, because every path dereferences those shared systems
 * without checking them. Attribute and state buffs trigger a recalculation of the role and of AI
 * move speeds when they change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class C_BuffSys
{
    /// <summary>
    /// Reason codes handed to CancelBuff by each cancelling path, for example TimeOut from the
    /// timer check and RoleDead from both bulk-cancel methods.
    /// </summary>
    public enum CancelBuff_Rs
    {
        BuffTmpError = 0,
        TimeOut,                //時間到
        FollowMagicObjNotExist, //跟隨的法物物件消失
        ShellValueOut,          //盾剩餘值歸零
        CountToExplode,         //倒數計時完畢
        RoleDead,               //角色死亡
        Debug,                  //除錯時
    }

    /// <summary>
    /// Static and shared by every C_BuffSys instance; null until the matching setter runs.
    /// </summary>
    static C_GameObjMgr m_GameObjMgr;
    static ClientMagicSystem m_MagicGameSystem;
    static C_MagicSys m_MagicSys;
    static C_AISys m_AISys;

    /// 物件管理員
    public static void SetGameObjMgr(C_GameObjMgr theGamObjMgr)
    {
        m_GameObjMgr = theGamObjMgr;
    }

    /// 魔法遊戲系統
    public static void SetClientMagicSystem(ClientMagicSystem theMagicGameSystem) {
        m_MagicGameSystem = theMagicGameSystem;
    }
    /// 魔法系統
    public static void SetMagicSys(C_MagicSys theMagicSys) {
        m_MagicSys = theMagicSys;
    }
    /// AI系統
    public static void SetAISys(C_AISys theAISys) {
        m_AISys = theAISys;
    }
    //---------------------------------------------------------------------------------------

    /// 每個禎的更新狀態
    public void Update(int time_elapsed)
    {
        // One pass per frame over every role; time_elapsed is subtracted from each active buff's
        // Timer.
        IList<C_GameObjData> theRoleDataList = m_GameObjMgr.GetAllRoleEx();
        foreach (C_GameObjData each in theRoleDataList)
        {
            if (each == null)
            {
                // A null entry ends the whole pass, so roles listed after it get no buff update
                // this frame.
                break;
            }

            this.Update_RoleBuff(each, time_elapsed);
        }
    }


    /// 處理角色的Buff更新
    private void Update_RoleBuff(C_GameObjData pRole, int DeltaTime)
    {
        // A non-positive delta would leave timers unchanged or push them upward, so the role is
        // skipped.
        if (pRole == null ||
            DeltaTime <= 0)
        {
            return;
        }

        //依格子更新
        int BuffSlotSize = pRole.GetBuffSlotSize();
        for (int i = 0; i < BuffSlotSize; i++)
        {
            S_BuffInfo theBuffInfo = pRole.GetBuff(i);
            if (theBuffInfo == null)
            {
                continue;
            }

            if (theBuffInfo.IsEmpty())
            {
                continue;
            }

            //取得目前Buff的樣版
            S_Buff_Tmp theTMP = GameDataDB.BuffDB.GetData(theBuffInfo.BuffDBFID);
            if (theTMP == null)
            {
                CancelBuff(pRole.GetGameObjID(), i, CancelBuff_Rs.BuffTmpError);
                continue;
            }

            //1.剩餘時間
            if (theTMP.MaxTime > 0 || theBuffInfo.Timer > 0)            //MaxTime == 0表示一直存在,SoultionTime == -1表示不限
            {
                theBuffInfo.Timer -= DeltaTime;
                if (theBuffInfo.Timer <= 0)
                {
                    CancelBuff(pRole.GetGameObjID(), i, CancelBuff_Rs.TimeOut);
                }
            }
            //2.如果有跟隨的法物物件,是否消失
            if (theBuffInfo.FollowMagicObjID >= 0)
            {
                C_MagicObj theMagicObj = m_MagicGameSystem.GetMagicObj(theBuffInfo.FollowMagicObjID);
                if (theMagicObj == null)        //物件不見了
                {
                    CancelBuff(pRole.GetGameObjID(), i, CancelBuff_Rs.FollowMagicObjNotExist);
                }
            }
            //3.位於buff當中的特製化計算行為
            switch (theTMP.BuffType)
            {
                //隨著攻擊減低傷害的盾
                case ENUM_BuffType.DmgEliminate:
                {
                        // CheckBuffRespone_DmgEliminate leaves a drained shield at Param 0 and
                        // Counter 1, so this check removes a spent shield on the next update.
                        if (theBuffInfo.Param <= 0 &&
                            theBuffInfo.Counter <= 1)
                        {
                            CancelBuff(pRole.GetGameObjID(), i, CancelBuff_Rs.ShellValueOut);
                            continue;
                        }
                    }
                    break;

                //吃到掉血魔法時,轉換成掉魔
                case ENUM_BuffType.HPShell:
                {
                    }
                    break;

                //倒數計時中的buff執行
                case ENUM_BuffType.CountToExplode:
                {
                    }
                    break;
            }
        }      
    }


    /// 施放Buff指定物件上
    /// <param name="SourceGameObjID">施法來源的GameObjID</param>
    /// <param name="TargetGameObjID">施法目標的GameObjID</param>
    /// <param name="BuffDBFID">BuffDBFID</param>
    /// <param name="FollowMagicObjID">跟隨的法物編號,-1表示不跟隨</param>
    /// <param name="MappingLv">對應者的等級</param>
    /// <returns>是否剩議成功</returns>
    public static bool CastBuff(int SourceGameObjID, int TargetGameObjID, int BuffDBFID, int FollowMagicObjID = -1, int MappingLv = 0)
    {
        // The caster must also resolve to a role; a missing source or target fails the cast before
        // any slot is touched.
        C_GameObjData theSourceGameObj = m_GameObjMgr.GetRoleExByGameObjID(SourceGameObjID);
        C_GameObjData theTargetGameObj = m_GameObjMgr.GetRoleExByGameObjID(TargetGameObjID);
        
        if (theSourceGameObj == null ||
            theTargetGameObj == null)
        {
            return false;
        }

        //取得Buff的樣版
        S_Buff_Tmp theTMP = GameDataDB.BuffDB.GetData(BuffDBFID);
        if (theTMP == null)
        {
            Debug.LogWarning("CastBuff時,找不到Buff的樣版[" + BuffDBFID + "]");
            return false;            
        }

        //1.取得可用的slot編號
        int TargetBuffIndex = -1;
        // Stackable buffs reuse the slot already held by the same caster with the same ID, so two
        // casters of one buff occupy separate slots. Everything else, and a stackable buff with no
        // existing slot, takes the first free slot, or -1 when none is free.
        if (theTMP.MaxHeap > 0)
        {
            //如果該Buff有設定堆疊數的話,先尋找該Buff是否已存在給自己
            TargetBuffIndex = SearchBuffIndex(theTargetGameObj, SourceGameObjID, BuffDBFID);
        }
        if (TargetBuffIndex < 0)
        {
            //如果該Buff沒有經過堆疊搜哦是,或者是甚至找不到可堆疊的格子就直接找個空格保存
            TargetBuffIndex = GetEmptyBuffIndex(theTargetGameObj);
        }
        
        //2.取得指定的Buff資料位置
        S_BuffInfo theTargetBuffInfo = theTargetGameObj.GetBuff(TargetBuffIndex);
        if (theTargetBuffInfo == null)
        {
            Debug.LogWarning("無法取得BuffIndex[" + TargetBuffIndex + "]上指定的資料");
            return false;
        }

        //3.複製資料
        theTargetBuffInfo.BuffDBFID = BuffDBFID;
        theTargetBuffInfo.CasterGameObjID = SourceGameObjID;
        theTargetBuffInfo.Timer = theTMP.MaxTime;           //目前BUFF的使用時間
        theTargetBuffInfo.FollowMagicObjID = FollowMagicObjID;

        //3.1.例外處理,首次生效
        bool bret_first = false;
        bool bCastShell = false;
        // Stack example with MaxHeap 3: the first three casts raise Counter to 1, 2 and 3 and each
        // counts as a first effect, but only the first creates the shell; a fourth cast only
        // refreshes the timer. Non-stacking buffs are forced to Counter 1 and take the
        // first-effect path and shell on every cast.
        if (theTMP.MaxHeap > 0)
        {
            if (theTargetBuffInfo.Counter < theTMP.MaxHeap)
            {
                theTargetBuffInfo.Counter++;
                bret_first = true;
                if (theTargetBuffInfo.Counter == 1)
                {
                    bCastShell = true;
                }
            }
        }
        else
        {
            theTargetBuffInfo.Counter = 1;
            bret_first = true;
            bCastShell = true;
        }

        //3.2.通知客戶端角色身上來了一個Buff
        RoleSyncSys.RoleBuff(theTargetGameObj.GetGameObjID(), TargetBuffIndex);

        //3.3.若為首次生效,則分類執行各種首次生效措施
        if (bret_first)
        {
            // For these types, a buff with no follow object and no positive time would be kept
            // forever by Update's timer check. Forcing Timer to 1000 makes it count down and
            // expire.
            switch (theTMP.BuffType)
            {
                //會影響到角色數值的buff
                case ENUM_BuffType.RoleAttrPlus:
                case ENUM_BuffType.CastShell:
                case ENUM_BuffType.State:
                {
                    //他的時間必大於1秒
                    if (theTargetBuffInfo.FollowMagicObjID == -1 &&
                        theTargetBuffInfo.Timer <= 0)
                    {
                        Debug.LogWarning("CastBuff: BuffID[" + BuffDBFID + "]為[" + theTMP.BuffType + "]類型,在沒有設定跟隨目標的情況之下,時間必指定");
                        theTargetBuffInfo.Timer = 1000;     //它的命很粗這樣也不會死, 抓死它XD
                    }
                }
                break;
            }

            switch (theTMP.BuffType)
            {
                //用來攻擊減傷的buff,需要表現
                case ENUM_BuffType.RoleAttrPlus:
                {
                        // Recalculates attributes with the slot just filled, so the new buff is
                        // already included.
                        SetRoleUpdateEvent(theTargetGameObj);
                }
                break;

                //產生護盾
                case ENUM_BuffType.CastShell:
                {

                }
                break;

                case ENUM_BuffType.DmgEliminate:
                {
                    //吸收百分比, 需要表現
                    theTargetBuffInfo.Param += theTMP.DmgEliminateValue;
                    theTargetBuffInfo.Param = Math.Max(0, theTargetBuffInfo.Param);        
                }
                break;

                case ENUM_BuffType.DmgReflex:
                {
                }
                break;

                case ENUM_BuffType.HPShell:
                {
                }
                break;

                case ENUM_BuffType.TransfShell:
                {
                }
                break;

                case ENUM_BuffType.CountToExplode:
                {
                }
                break;

                case ENUM_BuffType.State:
                {
                    // State is rebuilt from all state buffs; if immunities filter everything out,
                    // no effect remains and the shell is skipped.
                    SetRoleBuffState(theTargetGameObj);


                    S_Buff_State pBuffState = theTargetGameObj.GetBuffState();
                    if (!pBuffState.CheckHasState())
                    {
                        bCastShell = false;
                    }
                }
                break;
            }
        }

        //若有要附掛一個隱形的魔法物件,且為第一次施放
        if (bCastShell)
        {
            int MagicObjID = -1;
            if (MagicSys_CastBuffShell(TargetGameObjID, BuffDBFID, MappingLv, ref MagicObjID))
            {
                theTargetBuffInfo.BuffMagicObjID = MagicObjID; //  魔法物件編號
            }
        }

        // Returns true even when the stack was already full or the shell could not be created.
        return true;    //成功
    }

    /// 指定物件取消Buff
    public static bool CancelBuff(int TargetGameObjID, int BuffIndex, CancelBuff_Rs CancelBuffRs)
    {
        C_GameObjData theRoleData = m_GameObjMgr.GetRoleExByGameObjID(TargetGameObjID);
        if (theRoleData == null)
        {
            return false;
        }

        S_BuffInfo theBuffInfo = theRoleData.GetBuff(BuffIndex);
        if (theBuffInfo == null)
        {
            return false;
        }

        // The buff ID and shell ID are read before ClearBuff, because clearing the slot wipes
        // them.
        int BuffDBFID = theBuffInfo.BuffDBFID;
        int BuffMagicObjID = theBuffInfo.BuffMagicObjID;
        theRoleData.ClearBuff(BuffIndex);

        //通知用戶端角色身上減少了一個Buff
        RoleSyncSys.RoleBuff(theRoleData.GetGameObjID(), BuffIndex);

        //併行狀態從客戶端移融
        S_Buff_Tmp theTMP = GameDataDB.BuffDB.GetData(BuffDBFID);
        if (theTMP == null)
        {
            return false;
        }

        switch (theTMP.BuffType)
        {
            case ENUM_BuffType.RoleAttrPlus:
            {
                // Runs after ClearBuff, so the recalculated attributes no longer include the
                // removed buff.
                SetRoleUpdateEvent(theRoleData);
            }
            break;

            case ENUM_BuffType.State:
            {
                SetRoleBuffState(theRoleData);

                //特製化處理 (恐懼,昏迷,暈眩)
                if (theTMP.BuffState.Fear ||
                    theTMP.BuffState.Stun)
                {
                    if (theRoleData.IsDead() == false)       //若物件未死亡
                    {
                        GameObjectSprite theGameObjSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(TargetGameObjID);
                        if (theGameObjSprite != null)
                        {
                            theGameObjSprite.StartPathcSearchToPlayer_ByNavAgent();
                        }
                    }                    
                }
            }
            break;
        }

        //刪除非跟隨buff物件
        m_MagicGameSystem.DeleteMagicObj_ForBuffShell(BuffMagicObjID);
        return true;
    }

    /// 取消掉指定物件上的所有Buff
    public static void CancelAllBuff(int TargetGameObjID)
    {
        C_GameObjData theRoleData = m_GameObjMgr.GetRoleExByGameObjID(TargetGameObjID);
        if (theRoleData == null)
        {
            return;
        }

        // Reads the slot list directly and cancels every occupied slot; each CancelBuff call looks
        // the role up again.
        int l = theRoleData.m_BuffSlot.Count;
        for (int i = 0; i < l; i++)
        {
            if (theRoleData.m_BuffSlot[i].IsEmpty())
            {
                continue;
            }

            CancelBuff(TargetGameObjID, i, CancelBuff_Rs.RoleDead);
        }
    }

    /// 取消掉角色上指定的BuffID
    /// ps.使用此函式必須要小心使用,避免有兩sourceGameObjID在同一個Buff
    public static void CancelBuff(int TargetGameObjID, int BuffID)
    {
        // Removes every slot holding this buff ID whatever the caster, and uses RoleDead as the
        // reason.
        C_GameObjData theRoleData = m_GameObjMgr.GetRoleExByGameObjID(TargetGameObjID);
        if (theRoleData == null)
        {
            return;
        }

        int l = theRoleData.m_BuffSlot.Count;
        for (int i = 0; i < l; i++)
        {
            if (theRoleData.m_BuffSlot[i].IsEmpty())
            {
                continue;
            }

            if (theRoleData.m_BuffSlot[i].BuffDBFID != BuffID)
            {
                continue;
            }
            
            CancelBuff(TargetGameObjID, i, CancelBuff_Rs.RoleDead);
        }
    }

    /// 以魔法系統施放BuffShell
    private static bool MagicSys_CastBuffShell(int GameObjID, int BuffDBID, int MappingLv, ref int MagicObjIDForReturn)
    {        
        // Builds the parameters for an invisible shell magic object bound to the buff. MaxTime -1
        // leaves its end to CancelBuff, which deletes it.
        C_GameObjData theRoleData = m_GameObjMgr.GetRoleExByGameObjID(GameObjID);
        if (theRoleData == null)
        {
            return false;
        }

        S_Buff_Tmp theTMP = GameDataDB.BuffDB.GetData(BuffDBID);
        if (theTMP == null)
        {
            return false;
        }

        //設定參數
        S_MagicObjCreateParam_Shell ShellParam = new S_MagicObjCreateParam_Shell();
        ShellParam.bFirstCast = true;                   //必須為首次施放
        ShellParam.BuffDBFID = BuffDBID;
        ShellParam.emShellType = theTMP.ShellType;      //法功型態
        ShellParam.CollisionRadius = theTMP.ShellRadius;//碰撞範圍
        ShellParam.MaxTime = -1;                        //無窮
        ShellParam.AttackInterval = theTMP.AttackIntreval;
        ShellParam.MappingLv = MappingLv;

        //依型態做特殊計算
        switch (ShellParam.emShellType)
        {
            // A Null shell never deals damage; its radius is raised to at least 1, and
            // int.MaxValue as the interval keeps it from attacking in practice.
            case ENUM_MagicShellType.Null:
                {
                    ShellParam.iDamage = 0;
                    ShellParam.CollisionRadius = Math.Max(1.0f, ShellParam.CollisionRadius);
                    ShellParam.AttackInterval = int.MaxValue;   //反正不會真正攻
                }
                break;

            case ENUM_MagicShellType.Damage:
            case ENUM_MagicShellType.Buff:
            case ENUM_MagicShellType.CastMagic:
                {
                    ShellParam.iDamage = 0;
                    // Damage, Buff and CastMagic shells carry the template's ShellValue instead of
                    // a direct damage value.
                    ShellParam.ShellValue = theTMP.ShellValue;
                }
                break;
        }

        ShellParam.EffectID = theTMP.BuffEffectID.ToString();

        //建立buff shell
        bool bret = m_MagicSys.CastMagic_ByGameObjID(GameObjID, Vector3.zero, Vector3.zero, ShellParam);

        // The new object's ID is read from ReturnMagicObjID; a negative value only logs a warning,
        // and the cast result is still returned.
        MagicObjIDForReturn = ShellParam.ReturnMagicObjID;
        if (MagicObjIDForReturn < 0)
        {
            Debug.LogWarning("MagicSys_CastBuffShell:無法取得建立的法物編號");
        }

        return bret;
    }

    /// 檢查玩家是否存在有此Buff
    public static bool CheckBuffExist(int GameObjID, int SourceGameObjID, int BuffDBFID)
    {
        // True only when this exact caster has the buff on the role, matched through
        // SearchBuffIndex.
        C_GameObjData theRoleData = m_GameObjMgr.GetRoleExByGameObjID(GameObjID);
        if (theRoleData == null)
        {
            return false;
        }

        int TargetBuffIndex = SearchBuffIndex(theRoleData, SourceGameObjID, BuffDBFID);
        return (TargetBuffIndex >= 0);
    }

    /// 檢查玩家是否存在有此Buff (不分誰施放的, 只要有就回傳true)
    public static bool CheckBuffExist(int GameObjID, int BuffDBFID)
    {
        C_GameObjData theRoleData = m_GameObjMgr.GetRoleExByGameObjID(GameObjID);
        if (theRoleData == null)
        {
            return false;
        }

        // Scans every slot and returns true on the first match from any caster.
        int buffIndex = theRoleData.GetBuffSlotSize();
        for (int i = 0; i < buffIndex; i++)
        {
            S_BuffInfo theBuffInfo = theRoleData.GetBuff(i);
            if (theBuffInfo == null || theBuffInfo.IsEmpty())
            {
                continue;
            }

            if (theBuffInfo.BuffDBFID == BuffDBFID)
            {
                return true;
            }
        }

        return false;
    }

    //---------------------------------------------------------------------------------------

    /// 搜尋物件上是否存在指定的BuffID與施放者
    public static int SearchBuffIndex(C_GameObjData pRole, int SourceGameObjID, int BuffDBFID)
    {
        // Returns the lowest slot index matching both caster and buff ID, or -1 for a null role or
        // no match.
        if (pRole == null)
        {
            return -1;
        }

        int buffIndex = pRole.GetBuffSlotSize();
        for (int i = 0; i < buffIndex; i++)
        {
            S_BuffInfo theBuffInfo = pRole.GetBuff(i);
            if (theBuffInfo == null ||
                theBuffInfo.IsEmpty())
            {
                continue;
            }

            if (theBuffInfo.CasterGameObjID == SourceGameObjID &&
                theBuffInfo.BuffDBFID == BuffDBFID)
            {
                return i;
            }
        }

        return -1;
    }

    /// 取得一個空的Buff 欄位可放置新的Buff
    private static int GetEmptyBuffIndex(C_GameObjData pRole)
    {
        // Here a slot counts as free when BuffDBFID is 0 or below, rather than through IsEmpty;
        // the first such slot wins, and -1 means all are taken.
        if (pRole == null)
        {
            return -1;
        }

        //先試著尋找一個未被佔用的欄位
        int MaxBuffSlot = pRole.GetBuffSlotSize();
        for (int i = 0; i < MaxBuffSlot; i++)
        {
            S_BuffInfo theBuffInfo = pRole.GetBuff(i);
            if (theBuffInfo == null)
            {
                continue;
            }

            if (theBuffInfo.BuffDBFID <= 0)
            {
                return i;
            }           
        }

        return -1;
    }

    /// <summary>
    /// 檢查Buff的反射,護盾等狀態
    /// </summary>
    /// <param name="pRole">目標角色</param>
    /// <param name="MagicDmg_Before">扣除Buff之前原先的法術傷害</param>
    /// <param name="MagicDmg_After">扣除Buff之後剩餘的法術傷害</param>
    /// <param name="MagicDmg_Reflex">此Buff造成的反彈數值</param>
    /// <param name="DmgTaken">消除傷害護盾取消傷害的傷害值</param>
    /// <param name="MPShell">魔法轉換護盾轉為魔力的數值(通常為負的)        </param>
    /// <param name="TransfHP">吸收護盾對於生命的轉移                        </param>
    /// <param name="TransfMP">吸收護盾對於魔力的轉移                        </param>
    public static void CheckBuffRespone_forMagicDmg(C_GameObjData pRole, int MagicDmg_Before,
                                                    ref int MagicDmg_After, ref int MagicDmg_Reflex,
                                                    ref int DmgTaken, ref int MPShell,
                                                    ref int TransfHP, ref int TransfMP)
    {
        // Order matters. Reflection uses the full damage; a conversion shell, if present, absorbs
        // everything and skips the other shields; otherwise absorb shields take damage first and
        // the MP shell only sees the remainder. Outputs are written only when a matching buff
        // applies, so callers must initialise them.
        if (pRole == null)
        {
            return;
        }

        if (MagicDmg_Before <= 0)
        {
            return;
        }

        //1.先計算反射量
        CheckBuffRespone_Reflex(pRole, MagicDmg_Before, ref MagicDmg_Reflex);

        //2.再計算轉生型護盾
        bool psRet = CheckBuffRespone_TransfShell(pRole, MagicDmg_Before, ref MagicDmg_After, ref TransfHP, ref TransfMP);
        if (!psRet)
        {
            //3.再計算消除傷害護盾
            psRet = CheckBuffRespone_DmgEliminate(pRole, MagicDmg_Before, ref MagicDmg_After, ref DmgTaken);

            //4.如果消除傷害護盾都無法全部消化掉,再計算魔力護盾
            if (MagicDmg_After > 0)
            {
                // Example: a 100 hit against a 30-point shield leaves 70. With a 50% MP shell that
                // costs 35 MP, and a role holding only 20 MP takes (35 - 20) / 0.5 = 30 through.
                MagicDmg_Before = MagicDmg_After;                
                psRet = CheckBuffRespone_MPShell(pRole, MagicDmg_Before, ref MagicDmg_After, ref MPShell);
            }
        }
    }

    /// 檢查Buff的反射狀態
    private static void CheckBuffRespone_Reflex(C_GameObjData pRole, int MagicDmg, ref int MagicDmg_Reflex)
    {
        if (pRole == null ||
            MagicDmg <= 0)
        {
            return;
        }

        //依格子更新
        int BuffSlotSize = pRole.GetBuffSlotSize();
        for (int i = 0; i < BuffSlotSize; i++)
        {
            S_BuffInfo theBuffInfo = pRole.GetBuff(i);
            if (theBuffInfo == null ||
                theBuffInfo.IsEmpty())
            {
                continue;
            }

            //取得目前Buff的樣版
            S_Buff_Tmp theTMP = GameDataDB.BuffDB.GetData(theBuffInfo.BuffDBFID);
            if (theTMP == null)
            {
                continue;
            }

            //不是反射型的buff就不處理
            if (theTMP.BuffType != ENUM_BuffType.DmgReflex)
            {
                continue;
            }

            //反射魔法所產生的傷害
            int HeapMax = Math.Min(theTMP.MaxHeap, theBuffInfo.Counter);

            int ReflexRate = 0;
            int ReflexDmgMaxPer = 0;
            for (int j = 0; j < HeapMax; j++)
            {
                ReflexRate += theTMP.ReflexRate;
                ReflexDmgMaxPer += theTMP.ReflexDmg_Per;
            }
            ReflexRate = Math.Min(100, ReflexRate); ReflexRate = Math.Max(0, ReflexRate);
            ReflexDmgMaxPer = Math.Min(100, ReflexDmgMaxPer); ReflexDmgMaxPer = Math.Max(0, ReflexDmgMaxPer);
            if (ReflexRate == 0 ||
                ReflexDmgMaxPer == 0)
            {
                continue;
            }

            // The roll is 0–100; reflection happens when the rate exceeds it. Only the first
            // reflect buff with non-zero values is used.
            int Compare = (int)(UnityEngine.Random.value * 100);
            if (ReflexRate > Compare)
            {
                MagicDmg_Reflex = (int)((float)MagicDmg * (float)ReflexDmgMaxPer / 100.0f);
            }

            //只檢查一個就夠了
            break;
        }
    }

    /// <summary>
    /// 檢查傷害Buff的吸收護盾狀態,並計算吸收後護盾內剩餘的可用狀態
    /// </summary>
    /// <param name="pRole">目標角色</param>
    /// <param name="MagicDmg_Before">扣除Buff之前原先的法術傷害</param>
    /// <param name="MagicDmg_After">扣除Buff之後剩餘的法術傷害</param>
    /// <param name="DmgTaken">完全抵消的值</param>
    private static bool CheckBuffRespone_DmgEliminate(C_GameObjData pRole, int MagicDmg_Before, ref int MagicDmg_After, ref int DmgTaken)
    {
        if (pRole == null)
        {
            return false;
        }

        if (MagicDmg_Before <= 0)
        {
            return false;
        }

        // Shields are drained in slot order until the damage is used up; DmgTaken reports the
        // total absorbed.
        int OriginDmg = MagicDmg_Before;

        //依格子更新
        int BuffSlotSize = pRole.GetBuffSlotSize();
        for (int i = 0; i < BuffSlotSize; i++)
        {
            if (MagicDmg_Before <= 0)
            {
                break;
            }

            S_BuffInfo theBuffInfo = pRole.GetBuff(i);
            if (theBuffInfo == null ||
                theBuffInfo.IsEmpty())
            {
                continue;
            }

            //取得目前Buff的樣版
            S_Buff_Tmp theTMP = GameDataDB.BuffDB.GetData(theBuffInfo.BuffDBFID);
            if (theTMP == null)
            {
                continue;
            }

            //非相關的傷害護盾類型
            if (theTMP.BuffType != ENUM_BuffType.DmgEliminate)
            {
                continue;
            }

            //護盾剩餘量
            int Param = theBuffInfo.Param;
            Param = Math.Max(0, Param);
            if (Param <= 0)
            {
                continue;
            }

            //本次攻擊吸收掉的傷害值
            if (Param > MagicDmg_Before)
            {
                Param = Param - MagicDmg_Before;
                Param = Math.Max(0, Param);
                theBuffInfo.Param = Param;
                MagicDmg_Before = 0;

                // Counter is recomputed as the number of stack-sized portions left. For example,
                // with value 50 and Param 150, a 70 hit leaves Param 80, giving Counter 80 / 50 =
                // 1, and the remainder 30 is above 1, so Counter becomes 2. The result is clamped
                // to 1..MaxHeap.
                theBuffInfo.Counter = Param / theTMP.DmgEliminateValue;
                if ((Param % theTMP.DmgEliminateValue) > 1)
                {
                    theBuffInfo.Counter++;
                }
                theBuffInfo.Counter = Math.Min(theTMP.MaxHeap, theBuffInfo.Counter);
                theBuffInfo.Counter = Math.Max(1, theBuffInfo.Counter);

                //護盾有剩餘份,且有剩餘的,但這個剩餘的不夠扣了,結束
                RoleSyncSys.RoleBuff(pRole.GetGameObjID(), i);
            }
            else
            {
                // A shield too small for the hit is emptied to Param 0 and Counter 1; Update then
                // cancels it, and the rest of the damage moves on to the next shield.
                theBuffInfo.Param = 0;
                theBuffInfo.Counter = 1;
                MagicDmg_Before -= Param;

                //護盾吃完了
                RoleSyncSys.RoleBuff(pRole.GetGameObjID(), i);
            }
        }

        // True when any shield absorbed something; MagicDmg_After is always set, even when no
        // shield exists.
        bool bret = (OriginDmg != MagicDmg_Before) ? true : false;
        DmgTaken = OriginDmg - MagicDmg_Before;
        MagicDmg_After = MagicDmg_Before;        
        return bret;
    }

    /// <summary>
    /// 檢查Buff的吸收護盾狀態, 魔力護盾
    /// </summary>
    /// <param name="pRole">目標角色</param>
    /// <param name="MagicDmg">扣除Buff之前原先的法術傷害</param>
    /// <param name="MagicDmg_Remain">扣除Buff之後剩餘的法術傷害</param>
    /// <param name="MPValue">扣除魔力的值</param>
    private static bool CheckBuffRespone_MPShell(C_GameObjData pRole, int MagicDmg, ref int MagicDmg_Remain, ref int MPValue)
    {
        if (pRole == null)
        {
            return false;
        }

        if (MagicDmg <= 0)
        {
            return false;
        }

        //依格子更新
        int BuffSlotSize = pRole.GetBuffSlotSize();
        for (int i = 0; i < BuffSlotSize; i++)
        {
            S_BuffInfo theBuffInfo = pRole.GetBuff(i);
            if (theBuffInfo == null ||
                theBuffInfo.IsEmpty())
            {
                continue;
            }

            //取得目前Buff的樣版
            S_Buff_Tmp theTMP = GameDataDB.BuffDB.GetData(theBuffInfo.BuffDBFID);
            if (theTMP == null)
            {
                continue;
            }

            //非相關的吸收護盾類型
            if (theTMP.BuffType != ENUM_BuffType.HPShell)
            {
                continue;
            }

            // Uses the first HPShell slot with a positive percent. MP is only reported in MPValue
            // here, not deducted. When MP falls short, the uncovered MP is turned back into damage
            // by dividing by the percent.
            float fPer = theTMP.MPShell_Per / 100.0f;
            if (fPer <= 0.0f)
            {
                continue;
            }

            //吸收掉後可供譴除魔力的值
            MPValue = (int)((float)MagicDmg * fPer);

            //如果可供譴除的魔力值不足以全部韓除, 則往HP扣
            int MP = pRole.GetMP();
            if (MP < MPValue)
            {
                float fDif = MPValue - MP;
                MagicDmg_Remain = (int)(fDif / fPer);
            }
            else
            {
                MagicDmg_Remain = 0;
            }
            
            return true;
        }

        return false;
    }

    /// <summary>
    /// 檢查Buff的吸收護盾狀態, 轉換護盾
    /// </summary>
    /// <param name="pRole">目標角色</param>
    /// <param name="MagicDmg">扣除Buff之前原先的法術傷害</param>
    /// <param name="MagicDmg_Remain">扣除Buff之後剩餘的法術傷害</param>
    /// <param name="HPValue">轉換為生命的值</param>
    /// <param name="MPValue">轉換為魔力的值</param>
    private static bool CheckBuffRespone_TransfShell(C_GameObjData pRole, int MagicDmg, ref int MagicDmg_Remain, ref int HPValue, ref int MPValue)
    {
        if (pRole == null)
        {
            return false;
        }

        if (MagicDmg <= 0)
        {
            return false;
        }

        //依格子更新
        int BuffSlotSize = pRole.GetBuffSlotSize();
        for (int i = 0; i < BuffSlotSize; i++)
        {
            S_BuffInfo theBuffInfo = pRole.GetBuff(i);
            if (theBuffInfo == null ||
                theBuffInfo.IsEmpty())
            {
                continue;
            }

            //取得目前Buff的樣版
            S_Buff_Tmp theTMP = GameDataDB.BuffDB.GetData(theBuffInfo.BuffDBFID);
            if (theTMP == null)
            {
                continue;
            }

            //非相關的吸收護盾類型
            if (theTMP.BuffType != ENUM_BuffType.TransfShell)
            {
                continue;
            }

            //轉換HP 或 MP
            float fPer = theTMP.TransfShell_Per / 100.0f;
            if (theTMP.TransfShell_Type == 0)           //HP
            {
                HPValue = (int)((float)MagicDmg * fPer);
                MPValue = 0;
            }
            else                                        //MP
            {
                HPValue = 0;
                MPValue = (int)((float)MagicDmg * fPer);                
            }

            //直接吸收掉造成的傷害
            MagicDmg_Remain = 0;
            return true;
        }

        return false;
    }

    ///// 設定角色數值更新事件旗標
    private static void SetRoleUpdateEvent(C_GameObjData pTargetRole)
    {
        if (pTargetRole == null)
        {
            return;
        }

        // Captured before recalculation so a change in fMoveSpeed can be detected; the early
        // returns below skip that comparison.
        S_RoleAttr_Finial oldFinial = pTargetRole.m_RoleAttr.sFinial;
        switch (pTargetRole.GetObjectType())
        {
            //重算角色數值 (角色)
            case ENUM_ObjectType.Player:
                {
                    // Player attributes are rebuilt from the current hero's level and equipment
                    // plus all buff slots.
                    S_HeroData theHeroData = Project1App.RoleSys().GetNowHeroData();
                    if (theHeroData == null)
                    {
                        Debug.LogWarning("BufferSys.SetRoleUpdateEvent:無法取得目前使用中的Hero角色");
                        return;
                    }
                    C_RoleValueCal.CalAttr_Hero(theHeroData.iHeroID, theHeroData.iLevel, theHeroData.GetEquipItem(false), pTargetRole.m_BuffSlot,
                                                ref pTargetRole.m_RoleAttr);
                }
                break;

            //重算角色數值 (PVP對手 Hero)
            case ENUM_ObjectType.PVPTargetHero:
                {
                    //PVP對手
                    S_HeroData theHeroData = Project1App.instance.DungeonSystem.GetPVPTargetHero_ByGameObjID(pTargetRole.GetGameObjID());
                    if (theHeroData == null)
                    {
                        Debug.LogWarning("BufferSys.SetRoleUpdateEvent:無法取得PVP對手其GameObjID為[" + pTargetRole.GetGameObjID() + "]Hero");                        
                        return;
                    }

                    C_RoleValueCal.CalAttr_Hero(theHeroData.iHeroID, theHeroData.iLevel, theHeroData.GetEquipItem(false), pTargetRole.m_BuffSlot,
                                                ref pTargetRole.m_RoleAttr);
                }
                break;

            //重算角色數值 (PVP對手 Pet)
            case ENUM_ObjectType.PVPTargetPet:
                {
                    Debug.LogWarning("BuffS:計算PVPTargetPet數值未實裝");
                }
                break;

            //[未來換成敵人型態]重算角色數值 (怪物)
            case ENUM_ObjectType.Mob:
                {                    
                    // Mob attributes are rebuilt from the role's template ID plus all buff slots.
                    C_RoleValueCal.CalAttr_Mob(pTargetRole.GetRoleTmpelateID(), pTargetRole.m_BuffSlot,
                                                ref pTargetRole.m_RoleAttr);
                }
                break;

            default:
            {
                Debug.LogWarning("BufferSys.SetRoleUpdateEvent:無法針對此類型物件[" + pTargetRole.GetObjectType() + "]進行數值更新");
            }
            break;
        }

        S_RoleAttr_Finial newFinial = pTargetRole.m_RoleAttr.sFinial;
        //1.對AI數值更新
        if (oldFinial.fMoveSpeed != newFinial.fMoveSpeed)
        {
            //通知AI修正速度
            m_AISys.UpdateAIObjectSpeed_ForRoleData(pTargetRole.GetGameObjID(), newFinial.fMoveSpeed);

            //角色額外附加的AI物件也修正,不影響怪物
            if (pTargetRole.GetObjectType() == ENUM_ObjectType.Player)
            {
                SetPetWeaponMoveSpeed(newFinial.fMoveSpeed);
            }
        }
    }

    /// 設定角色附加攻擊物件的移動速度
    private static void SetPetWeaponMoveSpeed(float fMoveSpeed)
    {
        // Applies the player's new speed to every summoned pet weapon's AI object; a null list
        // means nothing to update.
        List<S_ClientPetData> SummonPetWeapon = Project1App.instance.PetWeaponSys.GetSummonPetWeapon();
        if (SummonPetWeapon == null)
        {
            return;
        }

        //通知AI修正速度
        foreach (S_ClientPetData each in SummonPetWeapon)
        {
            m_AISys.UpdateAIObjectSpeed_ForRoleData(each.ClientGameObjID, fMoveSpeed);
        }
    }

    /// 設定角色Buff造成的狀態
    private static void SetRoleBuffState(C_GameObjData pTargetRole)
    {
        // Without a sprite or its magic object, no state is rebuilt and the previous state stays.
        GameObjectSprite pGameObjectSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(pTargetRole.GetGameObjID());
        if (pGameObjectSprite == null)
        {
            return;
        }

        C_MagicObj cObj = Project1App.instance.ClientMagicSys.GetMagicObj(pGameObjectSprite.GetMagicObjID());
        if (cObj == null)
        {
            return;
        }

		S_Buff_State pBuffState;
		// The state is rebuilt from scratch each time, so removing a buff drops its effect.
		pBuffState = new S_Buff_State ();
		pBuffState.Reset ();

        //搜尋所有的Buff狀態
        int BuffSlotSize = pTargetRole.GetBuffSlotSize();
        for (int i = 0; i < BuffSlotSize; i++)
        {
            S_BuffInfo theBuffInfo = pTargetRole.GetBuff(i);
            if (theBuffInfo == null ||
                theBuffInfo.IsEmpty())
            {
                continue;
            }

            //取得目前Buff的樣版
            S_Buff_Tmp theTMP = GameDataDB.BuffDB.GetData(theBuffInfo.BuffDBFID);
            if (theTMP == null)
            {
                continue;
            }

            //僅處理狀態型的buff
            if (theTMP.BuffType != ENUM_BuffType.State)
            {
                continue;
            }

            //免疫處理
            if (theTMP.BuffState.Fear &&
                cObj.GetCanFear() == false)
            {
                continue;
            }

            if (theTMP.BuffState.Stun &&
                cObj.GetCanStun() == false)
            {
                continue;
            }

            pBuffState.Add(theTMP.BuffState);
        }

        //設定到遊戲物件資料與狀態上
        pTargetRole.SetBuffState(pBuffState);
        Project1App.instance.GameObjSystem.SetBuffState(pTargetRole.GetGameObjID(), pBuffState);
    }
}

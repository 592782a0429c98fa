/*
 * Defines the client-side records the game uses to hold role data: buffs, store purchases, dropped
 * weapon-card counts, refresh events, cooldowns, pet training and PVP teams, rewards, display
 * graphs, PVP settings, rankings and attribute tables. The I_GameData subclasses follow one
 * pattern: a Pos slot index, IsEmpty derived from an identifying field, and GetID returning that
 * field. Some also resolve their ID to a template through GameDataDB. S_RoleData gathers these
 * records into TRoleDataContainer instances, next to S_FlagArray bit sets that are unpacked from
 * server int arrays. The attribute structs add, subtract and rescale their fields one by one.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Buff，給客戶端讀取資料用
/// </summary>
public class S_ItemBuff : I_GameData
{
    /// <summary>
    /// Reset sets Pos to -1, so a reset buff is marked as a null slot. Emptiness itself is judged
    /// only by BuffDBFID.
    /// </summary>
    public int Pos;// < 0 的代表為Null結構
    public int BuffDBFID;
    public int Count; //有效次數
    /// <summary>
    /// The constructor calls Reset, so a new instance starts with Pos -1 and is empty.
    /// </summary>
    public S_ItemBuff()
    {
        Reset();
    }

    public void Reset()
    {
        Pos = -1;
        BuffDBFID = 0;
        Count = 0;
    }

    /// <summary>
    /// Any BuffDBFID of zero or below counts as empty, so an ID of -5 is as empty as 0.
    /// </summary>
    public override bool IsEmpty()
    {
        if (BuffDBFID <= 0)
        {
            return true;
        }
        return false;
    }

    public override int GetID()
    {
        return BuffDBFID;
    }

    /// <summary>
    /// Forwards BuffDBFID to the buff table without checking IsEmpty first. What comes back for an
    /// ID of 0 or below is up to BuffDB.GetData.
    /// </summary>
    public S_Buff_Tmp GetBuffTmp()
    {
        return GameDataDB.BuffDB.GetData(BuffDBFID);
    }
}

/// <summary>
/// 商店購買紀錄，給客戶端讀取資料用
/// </summary>
public class S_StoreBuy : I_GameData
{
    public int Pos;// < 0 的代表為Null結構
    public int StoreID;
    public int Count; //有效次數
    public S_StoreBuy()
    {
        Reset();
    }

    public void Reset()
    {
        Pos = -1;
        StoreID = 0;
        Count = 0;
    }

    /// <summary>
    /// Same rule as the buff record: a StoreID of zero or below makes the entry empty.
    /// </summary>
    public override bool IsEmpty()
    {
        if (StoreID <= 0)
        {
            return true;
        }
        return false;
    }

    public override int GetID()
    {
        return StoreID;
    }

    /// <summary>
    /// Resolves StoreID through GameDataDB.StoreDB. No IsEmpty check is made before the lookup.
    /// </summary>
    public S_Store_Tmp GetStoreTmp()
    {
        return GameDataDB.StoreDB.GetData(StoreID);
    }
}

/// <summary>
/// SBG_DropWeaponCard 的類別計算機
/// </summary>
public class S_DropWeaponCard : I_GameData
{
    public int Pos;// < 0 的代表為Null結構
    public int Type;
    public int Count;//數目

    public S_DropWeaponCard() { }

    public void Reset()
    {
        Pos = -1;
        Type = 0;
        Count = 0;
    }

    /// <summary>
    /// Type doubles as the ID here, so an entry with Type 0 or below is empty whatever its Count.
    /// </summary>
    public override bool IsEmpty()
    {
        if (Type <= 0)
        {
            return true;
        }
        return false;
    }

    public override int GetID()
    {
        return Type;
    }
}

/// <summary>
/// 遊戲資料的事件紀錄(告知客戶端有資料變更，需要重新刷新) S_GameRefreshEvent
/// 這是遊戲中參考資料表的說明
/// </summary>
public class S_GameRefreshEvent : I_GameData
{
    public int Pos;// 在 ClientRoleSys 表格中的位置，這是由客戶端來設定的
    public ENUM_GameRefreshEvent emType;//事情類型
    public int ParamID; //參數
    public int ParamCount; //剩餘數量
    public S_GameRefreshEvent() { }

    /// <summary>
    /// Reset clears only the event data. Pos is left as it is, since the client assigns that slot
    /// position.
    /// </summary>
    public void Reset()
    {
        emType = ENUM_GameRefreshEvent.Null;
        ParamID = 0;
        ParamCount = 0;
    }

    /// <summary>
    /// Emptiness depends only on emType being Null; ParamID and ParamCount are not checked.
    /// </summary>
    public override bool IsEmpty()
    {
        if (emType == ENUM_GameRefreshEvent.Null)
        {
            return true;
        }
        return false;
    }

    public override int GetID()
    {
        // The enum value itself is the ID, so two events of the same type report the same ID.
        return (int)emType;
    }
}

/// <summary>
/// Cooldown entry keyed by its type; the deadline is an absolute time stored in an int, not a
/// remaining duration.
/// </summary>
public class S_ColdDown : I_GameData
{
    public int Pos;// < 0 的代表為Null結構
    public ENUM_ColdDownType emType; //冷卻時間類型
    public int DeadlineTime; //冷卻到期時間(UTC秒數)
    public int ParamID; //參數
    public S_ColdDown() { }

    /// <summary>
    /// Like the refresh event, Reset leaves Pos unchanged and clears only the type, deadline and
    /// parameter.
    /// </summary>
    public void Reset()
    {
        emType = ENUM_ColdDownType.Null;
        DeadlineTime = 0;
        ParamID = 0;
    }
    /// <summary>
    /// Only emType decides emptiness; an entry whose DeadlineTime has already passed still reports
    /// non-empty.
    /// </summary>
    public override bool IsEmpty()
    {
        if (emType == ENUM_ColdDownType.Null)
        {
            return true;
        }
        return false;
    }
    public override int GetID()
    {
        return (int)emType;
    }
}

/// <summary>
/// Pet training slot: up to three pet positions, a state, a finish time and a reward GiftBoxID.
/// </summary>
public class S_PetTraining : I_GameData
{
    public int Pos;// 訓練結構的位置
    public ENUM_PetTrainingType Type; // 訓練類型
    public ENUM_PetTrainingState State; // 訓練狀態
    /// <summary>
    /// Stays null until Reset runs, because the constructor does not call Reset. GetMaxTrainingTime
    /// iterates this array, so Reset or an assignment must come first.
    /// </summary>
    public int[] PetPos; // 寵物位置資料
    public DateTime FinishTime; // 訓練完成時間
    public int GiftBoxID;// 獎勵GiftBoxID
    public int RefreshCount;// 刷新次數
    public S_PetTraining() { }

    public void Reset()
    {
        Pos = -1;
        Type = ENUM_PetTrainingType.Null;
        State = ENUM_PetTrainingState.Null;
        // Reset asks the app for the current server time, so it needs Project1App.instance to
        // exist. A reset slot therefore has a finish time of "now" rather than a default DateTime.
        FinishTime = Project1App.instance.GetServerTimeNow();
        GiftBoxID = 0;
        RefreshCount = 0;
        // Each of the three pet slots is filled with -2 on reset. GetMaxTrainingTime counts a slot
        // only when RoleSys returns pet data for its position.
        PetPos = new int[3];
        for (int i = 0; i < 3; i++)
        {
            PetPos[i] = -2;
        }
    }

    /// <summary>
    /// Type alone decides emptiness; State, PetPos and FinishTime are not consulted.
    /// </summary>
    public override bool IsEmpty() { return this.Type == ENUM_PetTrainingType.Null; }

    /// <summary>
    /// Returns -1 for every training entry, so the ID cannot tell entries apart; Pos is the
    /// distinguishing field.
    /// </summary>
    public override int GetID() { return -1; }

    // 依目前加入寵物的數量取得最長訓練時間(秒)
    public int GetMaxTrainingTime()
    {
        // Counts only positions that RoleSys resolves to actual pet data. With slots {5, -2, -2},
        // where only 5 is a valid pet, the count is 1.
        int NowPetCount = 0;
        foreach (int nPetPos in PetPos)
        {
            S_PetData temp = Project1App.RoleSys().GetPetDataByPos(nPetPos);
            if (temp != null)
                NowPetCount++;
        }

        // Starts at 6 hours (21600 s) so that any unmatched count still returns a value. More pets
        // shorten the time: 2 pets give 16200 s (4.5 h) and 3 pets give 10800 s (3 h).
        int TimeSec = 6 * 60 * 60;
        switch (NowPetCount)
        {
            case 0:
                TimeSec = 6 * 60 * 60;
                break;
            case 1:
                TimeSec = 6 * 60 * 60;
                break;
            case 2:
                TimeSec = 4 * 60 * 60 + 30 * 60;
                break;
            case 3:
                TimeSec = 3 * 60 * 60;
                break;
            // Reached only when more than three pets resolve, which needs a PetPos array longer
            // than three. A warning is logged and the 21600 s starting value is returned.
            default:
                UnityEngine.Debug.LogWarning("沒有針對NowPetCount[" + NowPetCount + "]設計要回傳的MaxTime");
                break;
        }
        return TimeSec;
    }
}

/// <summary>
/// PVP 寵物隊伍資料類別
/// </summary>
public class S_PetPVPData : I_GameData
{
    public int Pos;// < 0 的代表為Null結構
    public ENUM_PetPVPTeamType emTeamType; //隊伍類型
    public int[] PetPos; //寵物位置資料

    public S_PetPVPData() { }

    /// <summary>
    /// Reset builds a fresh five-slot team with each position set to -1. The constructor does not
    /// call Reset, so PetPos is null until Reset runs.
    /// </summary>
    public void Reset()
    {
        Pos = -1;
        emTeamType = ENUM_PetPVPTeamType.Null;
        PetPos = new int[5];
        for (int i = 0; i < 5; i++)
        {
            PetPos[i] = -1;
        }
    }

    public override bool IsEmpty()
    {
        if (emTeamType == ENUM_PetPVPTeamType.Null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like pet training, every PVP team reports -1 as its ID; emTeamType and Pos are what
    /// distinguish teams.
    /// </summary>
    public override int GetID()
    {
        return -1;
    }
}

// BitArray Class的封裝
public class S_FlagArray
{
    /// <summary>
    /// Null until ConverFromIntArray runs. GetFlagValue then answers false and SetFlagValue logs a
    /// warning and ignores the write.
    /// </summary>
    public BitArray Flag;

    public S_FlagArray() { }

    // 把Int轉為旗標
    public void ConverFromIntArray(int[] WeaponCardBook)
    {
        // A null argument throws here on Length. An empty array gives a zero-length BitArray, in
        // which every later flag reads as false.
        int Size = WeaponCardBook.Length;
        // Each int contributes 4 bytes × 8 bits = 32 flags, so 8 ints give 256 bits.
        int AllBits = Size * 4 * 8;
        Flag = new BitArray(AllBits);

        // A size mismatch only logs a warning; the BitArray is still built at the received size
        // and filled.
        if (AllBits != 256)
        {
            UnityEngine.Debug.LogWarning("S_WeaponCardBookServer.ConverFromIntArray:Server傳送過來的大小[" + AllBits + "]和預期的大小[" + 256 + "]不一樣");
        }

        int nStart = 0;
        for (int i = 0; i < Size; i++)
        {
            // Convert.ToString with base 2 drops leading zeros for non-negative values. A negative
            // value comes out as its full 32-digit two's-complement form, so its padding count is
            // 0.
            string temp = System.Convert.ToString(WeaponCardBook[i], 2);//換成二進位96 --> 1100000

            int iLength = temp.Length;

            // 補0
            int Zero_Count = 32 - iLength;
            // Left-pads to 32 characters so that character index 31 is always bit 0 of the int,
            // whatever the value's magnitude.
            for (int j = 0; j < Zero_Count; j++)
            {
                temp = "0" + temp;
            }

            iLength = temp.Length;
            // Moves nStart forward by a whole 32-bit block even when no bits are written, so later
            // ints still land at i*32.
            if (iLength != 32)
            {
                UnityEngine.Debug.LogWarning("轉換的Bits不足32個");
                nStart += 32;
            }
            else
            {
                // 在轉換為旗標，倒過來加入
                for (int j = iLength - 1; j >= 0; j--)
                {
                    // Walks the string from its last character, so Flag[i*32 + k] equals bit k of
                    // WeaponCardBook[i]. For 96 ("...01100000"), bits 5 and 6 become true and bits
                    // 0–4 false.
                    Flag[nStart] = (temp[j] == '1' ? true : false);
                    nStart++;
                }
            }
        }
    }

    // 取得旗標值
    public bool GetFlagValue(int Pos)
    {
        // Reading before conversion or outside the range returns false instead of throwing, so a
        // missing flag and an unset flag look the same to callers.
        if (Flag == null)
        {
            return false;
        }

        if (Pos < 0 || Pos >= Flag.Length)
        {
            return false;
        }

        return Flag[Pos];
    }

    // 設定旗標值
    public void SetFlagValue(int Pos, bool bValue)
    {
        // Writes are dropped with a warning, never thrown. The BitArray does not grow, so a
        // position only exists if the server's array was large enough to cover it.
        if (Flag == null)
        {
            UnityEngine.Debug.LogWarning("SetFlagValue:還沒有產生Flag結構");
            return;
        }

        if (Pos < 0 || Pos >= Flag.Length)
        {
            UnityEngine.Debug.LogWarning("Pos[" + Pos + "]超過支援的旗標長度");
            return;
        }

        Flag[Pos] = bValue;
    }
}

/// <summary>
/// 玩家物件資料描述(目前是限定小於等於玩家，如果需要管理怪物等資料，則要把結構攤開)
/// </summary>
public class S_RoleData
{
    /// <summary>
    /// Aggregate of one role's client-side data. The containers and flag sets are created inline,
    /// so they are non-null on construction; AccountData and BaseRoleData are not created here.
    /// </summary>
    public ENUM_ObjectType emObjectType;    // 物件類型( ENUM_Basic.h )
    public int GameObjID;                   //遊戲物件ID
    public int iRoleTemplateID;             // 遊戲角色的範本ID
    public S_AccountData AccountData;       //帳號資訊
    public string BindOpenID;                //綁定的OpenID
    public S_BaseRoleData BaseRoleData;    //基本資料
    public S_TempRoleData sTempRoleData = new S_TempRoleData();

    // 基本物件
    public TRoleDataContainer<S_HeroData> HeroData = new TRoleDataContainer<S_HeroData>(0);                           //英雄的資料(店面)
    /// <summary>
    /// The constructor argument given to each container differs between fields (0, 2, 100, 200).
    /// How it is used is decided by TRoleDataContainer.
    /// </summary>
    public TRoleDataContainer<S_ItemData> ItemBody = new TRoleDataContainer<S_ItemData>(100);         //物品
    public TRoleDataContainer<S_PetData> PetData = new TRoleDataContainer<S_PetData>(100);        //寵物
    public TRoleDataContainer<S_CardData> WeaponCard = new TRoleDataContainer<S_CardData>(100);      //武器卡片資料

    //進行中的系統
    public TRoleDataContainer<S_DungeonData> DungeonDatas = new TRoleDataContainer<S_DungeonData>(0);           //玩家使用中的地城(店面)
    public TRoleDataContainer<S_QuestPack> QuestPacks = new TRoleDataContainer<S_QuestPack>(0);                 //任務進度資料
    public TRoleDataContainer<S_ItemBuff> ItemBuff = new TRoleDataContainer<S_ItemBuff>(2);               //道具、武器所給予的Buff
    public TRoleDataContainer<S_StoreBuy> StoreBuy = new TRoleDataContainer<S_StoreBuy>(0);                    //購買紀錄
    public TRoleDataContainer<S_DropWeaponCard> DropWeaponCard = new TRoleDataContainer<S_DropWeaponCard>(0);   //掉落武器卡片設定
    public TRoleDataContainer<S_RewardData> RewardDatas = new TRoleDataContainer<S_RewardData>(200);            //獎勵禮物包內容
    public TRoleDataContainer<S_GameRefreshEvent> GameRefreshEvent = new TRoleDataContainer<S_GameRefreshEvent>(0);//遊戲資料的事件紀錄(目前用在客戶端)
    public TRoleDataContainer<S_ColdDown> ColdDown = new TRoleDataContainer<S_ColdDown>(0);//冷卻時間紀錄
    public TRoleDataContainer<S_PetTraining> PetTraining = new TRoleDataContainer<S_PetTraining>(0);//訓練所
    public TRoleDataContainer<S_PetPVPData> PetPVP = new TRoleDataContainer<S_PetPVPData>(0);//PVP寵物隊伍

    //旗標結構
    public S_FlagArray WeaponCardBook = new S_FlagArray();  //武器卡片跟解物
    public S_FlagArray PetBook = new S_FlagArray();         //寵物圖鑑

    //其他
    public List<int> ClientSetting = new List<int>();       //客戶端設定
}

/// <summary>
/// 角色物件的描述
/// 只放目前畫面參數所需要的資料
/// </summary>
public class S_PlayerGraph
{
    public ENUM_ObjectType emGameObjType;                   //物件類型	// ( ENUM_Basic.h )
    public int iRoleTemplateID;                             //遊戲角色的範本ID（Legacy參數）
    public int iRoleDBID;                                    //DB編號PlayerDB
    public int iParentGameObjID = -1;            //父層ID(目前沒有使用到)
    public string strRoleName;                              //角色名稱
    public string strGuildName;                             //工會名稱
    public int iLv;                                         //等級
    public int iMaxHP;                                      //最大血量
    public int iHP;                                         //血
    public int iMaxMP;                                      //最大魔量
    public int iMP;                                         //魔
    public float dMoveSpeed;                                //移動速度(每秒移動多少格)
    public int iAttackabled;                                //能否攻擊
    public int iPVP;                                        // PVP狀態
    public S_PlayerAvatar sAvatar = new S_PlayerAvatar();   // 外型
    public int iLifeTime = -1;                              //生命時間(單位1秒)(沒有此一參數的攻擊力等於0)
    public int FollowPos;                              //寵物跟隨的位置
    public int PetWeaponPos = -1;                              //寵物武器設定的位置
    public bool bBossObj = false;                           //是否為Boss物件
    public bool bDestoryObj = false;                        //是否為會消滅物件
    public bool bUnbreakableObj = false;                    //是否為不可破壞物件

    /// <summary>
    /// Lists the fields up to iLifeTime, then appends the avatar's own ToString. FollowPos,
    /// PetWeaponPos and the three bool flags are not printed.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("emGameObjType:" + emGameObjType);
        sb.Append("\n iRoleTemplateID:" + iRoleTemplateID);
        sb.Append("\n iRoleDBID:" + iRoleDBID);
        sb.Append("\n strRoleName:" + strRoleName);
        sb.Append("\n strGuildName:" + strGuildName);
        sb.Append("\n iLv:" + iLv);
        sb.Append("\n iMaxHP:" + iMaxHP);
        sb.Append("\n iHP:" + iHP);
        sb.Append("\n iMaxMP:" + iMaxMP);
        sb.Append("\n iMP:" + iMP);
        sb.Append("\n dMoveSpeed:" + dMoveSpeed);
        sb.Append("\n iAttackabled:" + iAttackabled);
        sb.Append("\n iPVP:" + iPVP);
        sb.Append("\n " + sAvatar);
        sb.Append("\n iLifeTime:" + iLifeTime );
        return sb.ToString();
    }


    /// <summary>
    /// Copies every field by value into this instance. The strings are shared references, which is
    /// harmless because .NET strings are immutable.
    /// </summary>
    public void CopyPlayerGraph(S_PlayerGraph pSource)
    {
        // Copying from itself or from null is a no-op, so callers may pass the same graph without
        // checking.
        if (pSource == null || pSource == this)
        {
            return;
        }
        //直接copy
        emGameObjType = pSource.emGameObjType;
        iRoleTemplateID = pSource.iRoleTemplateID;
        iRoleDBID = pSource.iRoleDBID;
        iParentGameObjID = pSource.iParentGameObjID;
        strRoleName = pSource.strRoleName;
        strGuildName = pSource.strGuildName;
        iLv = pSource.iLv;
        iMaxHP = pSource.iMaxHP;
        iHP = pSource.iHP;
        iMaxMP = pSource.iMaxMP;
        iMP = pSource.iMP;
        dMoveSpeed = pSource.dMoveSpeed;
        iAttackabled = pSource.iAttackabled;
        iPVP = pSource.iPVP;
        // sAvatar is a struct field, so these assignments change this graph's own avatar in place.
        // Each member is listed by hand, so a new S_PlayerAvatar field must also get a line here
        // to be copied.
        sAvatar.iHeroID = pSource.sAvatar.iHeroID;
        sAvatar.iFaceType = pSource.sAvatar.iFaceType;
        sAvatar.iHeadItemDBID = pSource.sAvatar.iHeadItemDBID;
        sAvatar.iBodyItemDBID = pSource.sAvatar.iBodyItemDBID;
        sAvatar.iWeaponItemDBID = pSource.sAvatar.iWeaponItemDBID;
        sAvatar.iHeadEnchanceLv = pSource.sAvatar.iHeadEnchanceLv;
        sAvatar.iBodyEnchanceLv = pSource.sAvatar.iBodyEnchanceLv;
        sAvatar.bUIObj = pSource.sAvatar.bUIObj;
        iLifeTime = pSource.iLifeTime;
        FollowPos = pSource.FollowPos;
        PetWeaponPos = pSource.PetWeaponPos;
        bBossObj = pSource.bBossObj;
        bDestoryObj = pSource.bDestoryObj;
        bUnbreakableObj = pSource.bUnbreakableObj;
    }
}

/// <summary>
/// 角色的Avatar物件設定
/// </summary>
public struct S_PlayerAvatar
{
    public int iHeroID;             //英雄編號
    public int iFaceType;           //臉部表情
    public int iHeadItemDBID;       //頭盔編號
    public int iBodyItemDBID;       //衣服编号
    public int iWeaponItemDBID;     //武器编号
    public int iHeadEnchanceLv;     //頭部增幅等級
    public int iBodyEnchanceLv;     //身體增幅等級
    public bool bUIObj;             //是否為UI物件

    /// <summary>
    /// Prints only the hero, face and three item IDs; the enhance levels and bUIObj are left out.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("S_PlayerAvatar:");
        sb.Append("\n iHeroID:" + iHeroID);
        sb.Append("\n iFaceType:" + iFaceType);
        sb.Append("\n iHeadItemDBID:" + iHeadItemDBID);
        sb.Append("\n iBodyItemDBID:" + iBodyItemDBID);
        sb.Append("\n iWeaponItemDBID:" + iWeaponItemDBID);
        return sb.ToString();
    }
}

/// <summary>
/// 獎勵禮物包結構
/// </summary>
public class S_RewardData : I_GameData
{
    public int Pos;            // < 0 的代表為Null結構
    public ENUM_RewardType emRewardType; //獎勵的來源類型
    public string Name;
    public int GiftBoxID; //禮物盒ID
    public string AddTime; //加入獎勵的時間
    public DateTime AddDate; //加入獎勵的日期
    public S_RewardData()
    {
        // GiftBoxID is set to -1 and then to 0, so a new reward ends with ID 0 and IsEmpty reports
        // true until a real GiftBoxID is assigned.
        GiftBoxID = -1;
        emRewardType = ENUM_RewardType.Null;
        GiftBoxID = 0;
        Name = string.Empty;
        AddTime = string.Empty;
        AddDate = DateTime.Parse("1900/01/01 00:00:00");
    }
    /// <summary>
    /// A reward counts as present only with a positive GiftBoxID, whatever its type or Name.
    /// </summary>
    public override bool IsEmpty()
    {
        if (GiftBoxID <= 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 回傳ID結構
    /// </summary>
    public override int GetID()
    {
        return GiftBoxID;
    }
    /// <summary>
    /// 回傳GiftBox的樣版
    /// </summary>
    /// <returns></returns>
    public S_GiftBox_Tmp GetGiftBoxTmp()
    {
        // Looks GiftBoxID up in GameDataDB.GiftBoxDB. GetRewardName relies on a missing template
        // coming back as null.
        return GameDataDB.GiftBoxDB.GetData(GiftBoxID);
    }

    /// <summary>
    /// 取得獎勵名稱文字
    /// </summary>
    public string GetRewardName()
    {
        // Both branches below overwrite the "Null" text, so that initial value is never returned.
        string Text = "Null";
        // Game rewards take their display name from the gift-box template and fall back to a
        // message containing the ID when the template is missing. Every other reward type returns
        // the stored Name unchanged.
        if (emRewardType == ENUM_RewardType.Game)
        {
            S_GiftBox_Tmp sPresentBox = GetGiftBoxTmp();
            if (sPresentBox == null)
            {
                Text = string.Format("沒有[{0}]樣版", GiftBoxID);
            }
            else
            {
                Text = sPresentBox.Name;
            }

        }
        else
        {
            Text = Name;
        }
        return Text;
    }
}

/// <summary>
/// PVP控制設定
/// </summary>
public class S_PVPSetting
{
    public int iHeroID; //對應的英雄
    public int iOrder;  //顯示順序
    public int iItemDBID;//道具的DBID（玩家自訂）
    public int iCount; //零件數量
    public int iNowItemDBID;//目前設定的道具(會回寫到設定檔 而且儲存到File)
    public int bAutoUse; //是否自動使用
    public int iCDTimeSec;//自動使用的Cool Down時間

    /// <summary>
    /// Defaults of -1 mark the hero, order and item IDs as unset, while the count, auto-use flag
    /// and cooldown start at 0.
    /// </summary>
    public S_PVPSetting()
    {
        iHeroID = -1;
        iOrder = -1;
        iItemDBID = -1;
        iCount = 0;
        iNowItemDBID = -1;
        bAutoUse = 0;
        iCDTimeSec = 0;
    }

    // 複製建構式
    public S_PVPSetting(S_PVPSetting data)
    {
        // Copies field by field into a new, independent instance. A null argument throws
        // NullReferenceException at the first read.
        this.iHeroID = data.iHeroID;
        this.iOrder = data.iOrder;
        this.iItemDBID = data.iItemDBID;
        this.iCount = data.iCount;
        this.iNowItemDBID = data.iNowItemDBID;
        this.bAutoUse = data.bAutoUse;
        this.iCDTimeSec = data.iCDTimeSec;
    }

    /// <summary>
    /// Dumps all seven settings one per line; bAutoUse is printed as its int value.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("iHeroID:" + iHeroID);
        sb.Append("\n iOrder:" + iOrder);
        sb.Append("\n iItemDBID:" + iItemDBID);
        sb.Append("\n iCount:" + iCount);
        sb.Append("\n iNowItemDBID:" + iNowItemDBID);
        sb.Append("\n bAutoUse:" + bAutoUse);
        sb.Append("\n iCDTimeSec:" + iCDTimeSec);
        return sb.ToString();
    }
}

/// <summary>
/// 排行榜結構
/// </summary>
public class S_PVPRankingUI
{
    public int iRankDBID;           //排行榜的DBID
    public int iOldRank;            //舊名次(僅提供給客戶端使用)
    public int iRoleDBID;           //玩家的DBID
    public int iRoleLevel;          //玩家等級
    public string strRoleName;      //玩家名稱
    public int iCombatAbility;      //玩家戰鬥力
}

/// <summary>
/// 屬性能力表格結構
/// </summary>
public struct S_RoleAttr_Table
{
    public int iAttack;             //攻力
    public int iDefine;             //守備
    public int iFocus;              //集中
    public int iAgility;            //靈敏
    public int iExplosive;          //爆發
    public int iStamina;            // 耐力
    public int iMaxExp;             // 可累積最高經驗值
    public int iMaxHP;              //最大血量(抗性)
    public int iMaxMP;              //最大魔量
    public int iRestoreHP;          //血量再生(所有Rate數值量如量表 10000等於100%，若沒有發現，才進入其他狀態)
    public int iRestoreMP;          //邏輯再生
    public float fBallDistance;     //附加球偏移
    public float fMoveSpeed;        //移動速度(每秒移動多少格)

    /// <summary>
    /// Zeroes every field, which gives the same state as default(S_RoleAttr_Table).
    /// </summary>
    public void Reset()
    {
        iAttack = 0;
        iDefine = 0;
        iFocus = 0;
        iAgility = 0;
        iExplosive = 0;
        iStamina = 0;
        iMaxExp = 0;
        iMaxHP = 0;
        iMaxMP = 0;
        iRestoreHP = 0;
        iRestoreMP = 0;
        fBallDistance = 0;
        fMoveSpeed = 0;
    }

    /// <summary>
    /// Subtracts the target field by field. Because this is a struct, calling it through a readonly
    /// field or a property result changes a temporary copy, not the stored value.
    /// </summary>
    public void MinusTarget(S_RoleAttr_Table Target)
    {
        iAttack -= Target.iAttack;
        iDefine -= Target.iDefine;
        iFocus -= Target.iFocus;
        iAgility -= Target.iAgility;
        iExplosive -= Target.iExplosive;
        iStamina -= Target.iStamina;
        iMaxExp -= Target.iMaxExp;
        iMaxHP -= Target.iMaxHP;
        iMaxMP -= Target.iMaxMP;
        iRestoreHP -= Target.iRestoreHP;
        iRestoreMP -= Target.iRestoreMP;
        fBallDistance -= Target.fBallDistance;
        fMoveSpeed -= Target.fMoveSpeed;
    }

    /// <summary>
    /// Prints all thirteen fields, the two floats in their default float formatting.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("S_RoleAttr_Table:");
        sb.Append("\n iAttack:" + iAttack);
        sb.Append("\n iDefine:" + iDefine);
        sb.Append("\n iFocus:" + iFocus);
        sb.Append("\n iAgility:" + iAgility);
        sb.Append("\n iExplosive:" + iExplosive);
        sb.Append("\n iStamina:" + iStamina);
        sb.Append("\n iMaxExp:" + iMaxExp);
        sb.Append("\n iMaxHP:" + iMaxHP);
        sb.Append("\n iMaxMP:" + iMaxMP);
        sb.Append("\n iRestoreHP:" + iRestoreHP);
        sb.Append("\n iRestoreMP:" + iRestoreMP);
        sb.Append("\n fBallDistance:" + fBallDistance);
        sb.Append("\n fMoveSpeed:" + fMoveSpeed);
        return sb.ToString();
    }
}

/// <summary>
/// 屬性能力額外結構
/// </summary>
public struct S_RoleAttr_Plus
{
    public float fMaxHP;            //最大血量(抗性)
    public float fMaxHP_Per;        //最大血量(Rate)
    public float fMaxMP;            //最大魔量
    public float fMaxMP_Per;        //最大魔量(Rate)
    public float fRestoreHP;        //血量再生(所有Rate數值量如量表 10000等於100%，若沒有發現，才進入其他狀態)
    public float fRestoreHP_Per;    //血量再生(Rate)
    public float fRestoreMP;        //邏輯再生
    public float fRestoreMP_Per;    //邏輯再生(Rate)
    public float fMoveSpeed;        //移動速度(每秒移動多少格)
    public float fMoveSpeed_Per;    //移動速度(Rate)
    public float fBallDistance;     //附加球偏移
    public float fBallDistance_Per; //附加球偏移(Rate)
    public float fAttack;           //攻力
    public float fAttack_Per;       //攻力(Rate)
    public float fDefine; // 守備
    public float fDefine_Per; // 守備(Rate)
    public float fFocus;    //集中
    public float fFocus_Per; //集中(Rate)
    public float fAgility;  //靈敏
    public float fAgility_Per;//靈敏(Rate)
    public float fExplosive; //爆發
    public float fExplosive_Per; //爆發(Rate)
    public float fStamina; //耐力
    public float fStamina_Per; //耐力(Rate)
    public float fDropItemRate; // 掉落率加成(需除以100)
    public float fDropItemRate_Per; // 掉落率加成(Rate)
    public int fDropItemParam; // 掉落率加成參數
    public float fDropMoneyRate; // 掉落蘿蔔錢錢機率(需除以100)
    public float fDropMoneyRate_Per; //掉落蘿蔔錢錢機率(Rate)
    public int fDropMoneyParam; //掉落蘿蔔錢錢機率參數
    public float fDropBallRate; //掉落水晶球機率(需除以100)
    public float fDropBallRate_Per; //掉落水晶球機率(Rate)
    public int fGiftBoxParam; //獲得禮物盒機率參數

    /// <summary>
    /// Sets all 33 fields to zero, including the three int Param fields.
    /// </summary>
    public void Reset()
    {
        fMaxHP = 0;
        fMaxHP_Per = 0;
        fMaxMP = 0;
        fMaxMP_Per = 0;
        fRestoreHP = 0;
        fRestoreHP_Per = 0;
        fRestoreMP = 0;
        fRestoreMP_Per = 0;
        fMoveSpeed = 0;
        fMoveSpeed_Per = 0;
        fBallDistance = 0;
        fBallDistance_Per = 0;
        fAttack = 0;
        fAttack_Per = 0;
        fDefine = 0;
        fDefine_Per = 0;
        fFocus = 0;
        fFocus_Per = 0;
        fAgility = 0;
        fAgility_Per = 0;
        fExplosive = 0;
        fExplosive_Per = 0;
        fStamina = 0;
        fStamina_Per = 0;
        fDropItemRate = 0;
        fDropItemRate_Per = 0;
        fDropItemParam = 0;
        fDropMoneyRate = 0;
        fDropMoneyRate_Per = 0;
        fDropMoneyParam = 0;
        fDropBallRate = 0;
        fDropBallRate_Per = 0;
        fGiftBoxParam = 0;
    }

    /// <summary>
    /// Converts the percent-style inputs to fractions: every _Per field plus the three drop-rate
    /// fields are divided by 100, so fAttack_Per 25 becomes 0.25. Flat values and the int Param
    /// fields are left alone. Calling it twice divides again (25 → 0.0025), so it should run once
    /// per freshly filled value.
    /// </summary>
    public void FixValue()
    {
        fMaxHP_Per /= 100f;
        fMaxMP_Per /= 100f;
        fRestoreHP_Per /= 100f;
        fRestoreMP_Per /= 100f;
        fMoveSpeed_Per /= 100f;
        fBallDistance_Per /= 100f;
        fAttack_Per /= 100f;
        fDefine_Per /= 100f;
        fFocus_Per /= 100f;
        fAgility_Per /= 100f;
        fExplosive_Per /= 100f;
        fStamina_Per /= 100f;
        fDropItemRate /= 100f;
        fDropItemRate_Per /= 100f;
        fDropMoneyRate /= 100f;
        fDropMoneyRate_Per /= 100f;
        fDropBallRate /= 100f;
        fDropBallRate_Per /= 100f;
    }

    /// <summary>
    /// Adds each field of Target, the int Param fields included. Both operands should be on the
    /// same scale, both before or both after FixValue, or the sums mix percentages with fractions.
    /// </summary>
    public void AddTarget(S_RoleAttr_Plus Target)
    {
        fMaxHP += Target.fMaxHP;
        fMaxHP_Per += Target.fMaxHP_Per;
        fMaxMP += Target.fMaxMP;
        fMaxMP_Per += Target.fMaxMP_Per;
        fRestoreHP += Target.fRestoreHP;
        fRestoreHP_Per += Target.fRestoreHP_Per;
        fRestoreMP += Target.fRestoreMP;
        fRestoreMP_Per += Target.fRestoreMP_Per;
        fMoveSpeed += Target.fMoveSpeed;
        fMoveSpeed_Per += Target.fMoveSpeed_Per;
        fBallDistance += Target.fBallDistance;
        fBallDistance_Per += Target.fBallDistance_Per;
        fAttack += Target.fAttack;
        fAttack_Per += Target.fAttack_Per;
        fDefine += Target.fDefine;
        fDefine_Per += Target.fDefine_Per;
        fFocus += Target.fFocus;
        fFocus_Per += Target.fFocus_Per;
        fAgility += Target.fAgility;
        fAgility_Per += Target.fAgility_Per;
        fExplosive += Target.fExplosive;
        fExplosive_Per += Target.fExplosive_Per;
        fStamina += Target.fStamina;
        fStamina_Per += Target.fStamina_Per;
        fDropItemRate += Target.fDropItemRate;
        fDropItemRate_Per += Target.fDropItemRate_Per;
        fDropItemParam += Target.fDropItemParam;
        fDropMoneyRate += Target.fDropMoneyRate;
        fDropMoneyRate_Per += Target.fDropMoneyRate_Per;
        fDropMoneyParam += Target.fDropMoneyParam;
        fDropBallRate += Target.fDropBallRate;
        fDropBallRate_Per += Target.fDropBallRate_Per;
        fGiftBoxParam += Target.fGiftBoxParam;
    }

    /// <summary>
    /// Exact mirror of AddTarget, so adding and then subtracting the same bonus restores the ints
    /// exactly. The float fields can differ by rounding.
    /// </summary>
    public void MinusTarget(S_RoleAttr_Plus Target)
    {
        fMaxHP -= Target.fMaxHP;
        fMaxHP_Per -= Target.fMaxHP_Per;
        fMaxMP -= Target.fMaxMP;
        fMaxMP_Per -= Target.fMaxMP_Per;
        fRestoreHP -= Target.fRestoreHP;
        fRestoreHP_Per -= Target.fRestoreHP_Per;
        fRestoreMP -= Target.fRestoreMP;
        fRestoreMP_Per -= Target.fRestoreMP_Per;
        fMoveSpeed -= Target.fMoveSpeed;
        fMoveSpeed_Per -= Target.fMoveSpeed_Per;
        fBallDistance -= Target.fBallDistance;
        fBallDistance_Per -= Target.fBallDistance_Per;
        fAttack -= Target.fAttack;
        fAttack_Per -= Target.fAttack_Per;
        fDefine -= Target.fDefine;
        fDefine_Per -= Target.fDefine_Per;
        fFocus -= Target.fFocus;
        fFocus_Per -= Target.fFocus_Per;
        fAgility -= Target.fAgility;
        fAgility_Per -= Target.fAgility_Per;
        fExplosive -= Target.fExplosive;
        fExplosive_Per -= Target.fExplosive_Per;
        fStamina -= Target.fStamina;
        fStamina_Per -= Target.fStamina_Per;
        fDropItemRate -= Target.fDropItemRate;
        fDropItemRate_Per -= Target.fDropItemRate_Per;
        fDropItemParam -= Target.fDropItemParam;
        fDropMoneyRate -= Target.fDropMoneyRate;
        fDropMoneyRate_Per -= Target.fDropMoneyRate_Per;
        fDropMoneyParam -= Target.fDropMoneyParam;
        fDropBallRate -= Target.fDropBallRate;
        fDropBallRate_Per -= Target.fDropBallRate_Per;
        fGiftBoxParam -= Target.fGiftBoxParam;
    }


    /// <summary>
    /// Returns only the header text and no field values, unlike the other ToString overrides here.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("S_RoleAttr_Plus:");
        return sb.ToString();
    }
}

/*
 * Holds one dungeon stage record plus helpers that link stages together and test whether the
 * player may enter. ParseJson localizes the text fields, derives the chapter number ChNo from
 * GUID, and builds MobDeployID from numbered keys and an optional inclusive ID range.
 * BuildDungeonLink walks the whole DungeonDB to fill iNextDungeonDBFID and bChFinish for ordinary
 * stages. It also collects Elite stages into the shared static EliteDungeonDBFIDs list that
 * IsEliteDungeon reads, so it must run before that check. The instance methods resolve MobDeployID
 * entries into S_DungeonDeploy_Tmp records to list the mobs and objects needed, and test unlock
 * rules against role data from Project1App.RoleSys().
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
//データ表
public class S_Dungeon_Tmp : I_BaseDBF
{
    public int GUID;	//編號

    public string Name;	//關卡名稱

    public string Name_EN;	//關卡名稱_EN

    public string Desc;	//說明
    public string Desc_EN;	//說明_EN

    public string Desc2;	//地圖資料

    public string Desc2_EN;	//地圖資料_EN

    public string BGMusic;	//背景音樂(AssetBundle路徑)

    public string BGSound;	//雨聲、火聲(AssetBundle路徑)

    public ENUM_DungeonType emDungeonType;	//關卡類型ENUM_DungeonType

    public int LockStars;	//開啟需要的總星數

    public int ConditionDungeonID;	//解放條件關卡ID

    public int EliteTimes;	//菁英關卡挑戰次數
    public ENUM_EnterChecktype emEnterCheckType;	//進入檢查flag

    public int CheckID1;	//檢查ID1 根據emEnterCheckType作為判斷

    public int CheckValue1;	//檢查值1

    public int CheckID2;	//檢查ID2

    public int CheckValue2;	//檢查值2

    public int CheckID3;	//檢查ID3

    public int CheckValue3;	//檢查值3

    public int FruitCost;	//開始關卡消耗果實量

    public int TimeToConquer;	//攻略時間

    public string MapName;	//AssetBundle中的Scene名稱

    public string MapIcon;	//地圖選單用圖檔Icon名稱（AssetBundle中的位置)

    public int BeginDialogueID;	//關卡開始劇情ID

    public int BossDialogueID;	//關卡BOSS劇情ID

    public int EndDialogueID;	//關卡完成劇情ID
    /// <summary>
    /// Holds keys into GameDataDB.DungeonDeployDB. The field has no initializer, so it stays null
    /// until ParseJson creates it, and GetDungeonMobList and GetDungeonObjList need ParseJson to
    /// have run first.
    /// </summary>
    public List<int> MobDeployID;
    public int QuestID;	//任務ID目前退化只剩一任務

    public int FullStarQuestID;	//滿星任務ID

    public int PreDungeonID;	//前置關卡ID

    public int IconArrorDir;	//地圖icon箭頭指向

    public int Limit_HeroID;	//限定英雄ID

    public int Limit_Time;	//防禦限定:限時 終結限定:誰先

    public int Limit_KillMobCount;	//防禦限定:殺怪限制數

    public int Limit_PickItemID;	//收集限制

    public int Limit_PickItemCount;	//收集限制數量

    public int StarScore_2;	//兩星達成分數(最高分數)

    public int StarScore_3;	//三星達成分數(最高分數)

    public int StarScore_4;	//四星達成分數(最高分數)

    public int StarScore_5;	//五星達成分數(最高分數)

    public int DungeonDropID;	//關卡掉落ID

    public int UserGuideID;	//新手引導ID參考新手引導表

    /// <summary>
    /// ParseJson overwrites this with GUID / 100, so a value loaded from the data is not kept.
    /// </summary>
    public int ChNo;	//神殿編號 1神殿=0-99編號 

    /// <summary>
    /// Written by BuildDungeonLink: true when this stage's successor is in the next chapter or when
    /// no successor exists.
    /// </summary>
    public bool bChFinish;	//是否為這個神殿的最後一關

    /// <summary>
    /// Written by BuildDungeonLink. 0 means no next stage, which is also the value set for Elite
    /// stages.
    /// </summary>
    public int iNextDungeonDBFID;	//下一個關卡編號
    public S_Dungeon_Tmp()
    {
    }
    /// <summary>
    /// Shared by every instance and filled only by BuildDungeonLink, which appends without
    /// clearing. Running it twice duplicates entries, which Contains tolerates.
    /// </summary>
    public static List<int> EliteDungeonDBFIDs = new List<int>();//儲存菁英關卡
    public int GetGUID()
    {
        return GUID;
    }
    /// <summary>
    /// Localizes from Name/Name_EN, Desc/Desc_EN and Desc2/Desc2_EN as already set on this
    /// instance, so those fields must be filled before the call. Does nothing unless Record is an
    /// S_Dungeon_Tmp.
    /// </summary>
    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
        if (!(Record is S_Dungeon_Tmp))
        {
            return;
        }

        Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
        Desc = GameDataDB.TransStringByLanguageType(Desc, Desc_EN);
        Desc2 = GameDataDB.TransStringByLanguageType(Desc2, Desc2_EN);
        // Integer division drops the last two digits, so GUID 305 gives ChNo 3.
        ChNo = GUID / 100;
        JsonData2 Values = new JsonData2(JsonString);
        MobDeployID = new List<int>();
        // Reads MobDeployID1 to MobDeployID5 and stops at the first non-positive value. A gap ends
        // the list early: values 7, 8, 0, 9 give [7, 8].
        for (int i = 1; i <= 5; i++)
        {
            int iID = ParseTools.ParseInt(Values, string.Format("MobDeployID{0}", i));
            if (iID <= 0)
            {
                break;
            }
            MobDeployID.Add(iID);
        }

        // The range is inclusive and is appended after the numbered IDs. Both ends must be
        // non-zero: Begin 20 and End 22 add 20, 21 and 22. If Begin is greater than End, nothing
        // is added.
        int IDBegin = ParseTools.ParseInt(Values, "MobDeployIDBegin");
        int IDEnd = ParseTools.ParseInt(Values, "MobDeployIDEnd");
        if (IDBegin != 0 && IDEnd != 0)
        {
            for (int i = IDBegin; i <= IDEnd; i++)
            {
                MobDeployID.Add(i);
            }
        }
    }

    #region static function

    public static void BuildDungeonLink()
    {
        // Count bounds the loop, so GetDataByOrder is called exactly once per record after the
        // reset below.
        int Count = GameDataDB.DungeonDB.GetDataSize();
        GameDataDB.DungeonDB.ResetByOrder();
        for (int i = 0; i < Count; i++)
        {
            S_Dungeon_Tmp pData = GameDataDB.DungeonDB.GetDataByOrder();
            if (pData == null)
            {
                continue;
            }

            // Records with GUID 100 or less are skipped entirely and keep whatever link fields
            // they already had.
            if (pData.GUID <= 100)
            {//002關開始的關卡
                continue;
            }
            // Active and Achievement stages get no link and are not added to EliteDungeonDBFIDs.
            if (pData.emDungeonType == ENUM_DungeonType.Active
                || pData.emDungeonType == ENUM_DungeonType.Achievement)
            {//活動關卡跟成就關卡略過
                continue;
            }

            // An Elite stage has no successor and is registered so that IsEliteDungeon can answer
            // from the static list.
            if (pData.emDungeonType == ENUM_DungeonType.Elite)
            {
                pData.iNextDungeonDBFID = 0;
                pData.bChFinish = false;
                EliteDungeonDBFIDs.Add(pData.GUID);
            }
            else
            {
                // First tries GUID + 1 within the same chapter. For GUID 305, if 306 exists it
                // becomes the next stage and bChFinish stays false.
                int iTestDungeonDBFID = pData.GUID + 1;
                S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(iTestDungeonDBFID);
                if (pDungeonTmp != null)
                {//模板上的下一關存在給下一關
                    pData.bChFinish = false;
                    pData.iNextDungeonDBFID = iTestDungeonDBFID;
                }
                else
                {//模板上的下一關不存在，接續下一個神的第一關，若沒有接續資料則代表沒有下一關
                    //例如紅神 005001是末關，則下一關為006001
                    iTestDungeonDBFID = (pData.ChNo + 1) * 100 + 1;
                    // This falls back to the first stage of the next chapter, computed as (ChNo +
                    // 1) * 100 + 1. For ChNo 3 that is 401. Whether or not 401 exists, this stage
                    // is marked as the chapter's last. The next stage becomes 401 if it exists,
                    // otherwise 0.
                    pDungeonTmp = GameDataDB.DungeonDB.GetData(iTestDungeonDBFID);
                    if (pDungeonTmp != null)
                    {//如果有下一個關卡給下一關
                        pData.bChFinish = true;
                        pData.iNextDungeonDBFID = iTestDungeonDBFID;
                    }
                    else
                    {//都沒有東西接只有五紅神末關
                        pData.bChFinish = true;
                        pData.iNextDungeonDBFID = 0; //沒有下一關
                    }
                }
            }
        }
    }
    //是否為菁英關卡
    public static bool IsEliteDungeon(int DungeonDBFID)
    {
        // Only meaningful after BuildDungeonLink. Before it runs, the list is empty and every ID
        // returns false.
        return EliteDungeonDBFIDs.Contains(DungeonDBFID);
    }
    public static int GetFruitCost(int DungeonDBFID)
    {
        // Returns -1 when the record is missing, which keeps "unknown stage" distinct from a
        // configured cost of 0.
        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeonTmp == null)
        {
            return -1;
        }

        return pDungeonTmp.FruitCost;
    }
    //取得關卡限定英雄ID
    public static int GetLimitHeroID(int DungeonDBFID)
    {
        // Returns -1 when the record is missing, so a configured value of 0 stays distinguishable.
        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeonTmp == null)
        {
            return -1;
        }

        return pDungeonTmp.Limit_HeroID;
    }
    #endregion

    #region external function
    public void GetDungeonMobList(List<int> IDs)
    {
        // The dictionary keys serve as a set. Assigning true again for a repeated ID changes
        // nothing, so each mob appears once across all deploy records.
        Dictionary<int, bool> IDList = new Dictionary<int, bool>();
        int Count = MobDeployID.Count;
        for (int i = 0; i < Count; i++)
        {
            int DeployDBFID = MobDeployID[i];
            // Missing deploy records are logged and skipped, so one bad ID does not stop the
            // remaining records from contributing.
            S_DungeonDeploy_Tmp DeployTmp = GameDataDB.DungeonDeployDB.GetData(DeployDBFID);
            if (DeployTmp == null)
            {
                Debug.LogWarning("無法取得佈怪表[" + DeployDBFID + "]的樣版");
                continue;
            }

            // Gathers positive IDs from the Mob, RegularMob, Boss and Boss2nd slots. The Object
            // and Box slots are left out here.
            foreach (var MobID in DeployTmp.MobDBFID)
            {
                if (MobID <= 0)
                {
                    continue;
                }

                IDList[MobID] = true;
            }

            foreach (KeyValuePair<int, int> TempMob in DeployTmp.Regular_MobDBFID)
            {
                if (TempMob.Value <= 0)
                {
                    continue;
                }

                IDList[TempMob.Value] = true;
            }

            foreach (var BossID in DeployTmp.BossDBFID)
            {
                if (BossID <= 0)
                {
                    continue;
                }
                IDList[BossID] = true;
            }

            foreach (var Boss2ndID in DeployTmp.Boss2ndDBFID)
            {
                if (Boss2ndID <= 0)
                {
                    continue;
                }
                IDList[Boss2ndID] = true;
            }
        }
       
        // Appends without clearing IDs, so entries the caller already had are kept and may repeat
        // these. The order of Dictionary keys is not specified.
        IDs.AddRange(IDList.Keys);
    }

    public void GetDungeonObjList(List<int> IDs)
    {
        // Object IDs are deduplicated with IDs.Contains on the caller's list itself, so entries
        // already present before the call also block duplicates.
        int Count = MobDeployID.Count;
        for (int i = 0; i < Count; i++)
        {
            int DeployDBFID = MobDeployID[i];
            S_DungeonDeploy_Tmp DeployTmp = GameDataDB.DungeonDeployDB.GetData(DeployDBFID);
            if (DeployTmp == null)
            {
                Debug.LogWarning("無法取得佈怪表[" + DeployDBFID + "]的樣版");
                continue;
            }

            foreach (var ItemDBFID in DeployTmp.ObjDBFID)
            {
                if (ItemDBFID <= 0)
                {
                    continue;
                }

                if (IDs.Contains(ItemDBFID))
                {//已加入進去
                    continue;
                }

                IDs.Add(ItemDBFID);
            }
        }
    }

    public bool HaveEliteDungeUnlockRule()
    {
        // Called on a non-Elite stage, this logs a warning and returns false.
        if (this.emDungeonType != ENUM_DungeonType.Elite)
        {
            Debug.LogWarning("HaveEliteDungeUnlockRule:本函式只適合菁英關卡呼叫,該資料為[" + this.emDungeonType + "]可能呼叫錯誤");
            return false;
        }


        // A rule exists when either of the first two check IDs is positive. CheckID3 is not
        // considered here.
        return this.CheckID1 > 0 || this.CheckID2 > 0;
    }

    public bool IsEliteDungeUnlock(S_Dungeon_Tmp pDungeonTmp)
    {
        if (this.emDungeonType != ENUM_DungeonType.Elite)
        {
            Debug.LogWarning("IsEliteDungeUnlock:本函式只適合菁英關卡呼叫,該資料為[" + this.emDungeonType + "]可能呼叫錯誤");
            return false;
        }
        // The Null type unlocks outright. ArmonWeapon requires all three item checks, and Dungeon
        // requires all three referenced stages cleared. Any other type leaves the result false.
        // Each check passes when its ID is 0 or less, so unused slots never block.
        bool bUnlock = false;
        switch (pDungeonTmp.emEnterCheckType)
        {
            case ENUM_EnterChecktype.Null:
                bUnlock = true;
                break;
            case ENUM_EnterChecktype.ArmonWeapon:
                // The &= steps mean every check must pass: results true, false and true give
                // false.
                bUnlock = CheckEliteItem(CheckID1, (ENUM_Quality)CheckValue1);
                bUnlock &= CheckEliteItem(CheckID2, (ENUM_Quality)CheckValue2);
                bUnlock &= CheckEliteItem(CheckID3, (ENUM_Quality)CheckValue3);
                break;
            case ENUM_EnterChecktype.Dungeon:
                bUnlock = CheckEliteDungeon(CheckID1);
                bUnlock &= CheckEliteDungeon(CheckID2);
                bUnlock &= CheckEliteDungeon(CheckID3);
                break;

        }
        return bUnlock;
    }

    public List<int> GetLimitTimeCompaignUnlockHeroIDs()
    {
        List<int> UnlockHeroIDs = new List<int>();

        // Tests each owned hero with a positive ID on its own against this stage's rule. On a
        // non-Active stage every test returns false, so the list comes back empty.
        List<S_HeroData> HeroDatas = Project1App.RoleSys().GetHeroDatas();
        foreach (S_HeroData heroData in HeroDatas)
        {
            if (heroData.iHeroID <= 0)
            {
                continue;
            }
            if (IsLimitTimeCompaignUnlock(heroData.iHeroID))
            {
                UnlockHeroIDs.Add(heroData.iHeroID);
            }
        }

        return UnlockHeroIDs;
    }

    /// <summary>
    /// A HeroID of -1 checks without a specific hero: item checks look at all body items, cards at
    /// inventory plus mounted cards, the hero check at the current hero, and pets at all pets.
    /// Unlike IsEliteDungeUnlock, the Null check type leaves the result false here.
    /// </summary>
    public bool IsLimitTimeCompaignUnlock(int HeroID = -1)
    {
        if (this.emDungeonType != ENUM_DungeonType.Active)
        {
            Debug.LogWarning("IsEliteDungeUnlock:本函式只適合活動關卡呼叫,該資料為[" + this.emDungeonType + "]可能呼叫錯誤");
            return false;
        }
        bool bUnlock = false;
        switch (emEnterCheckType)
        {
            case ENUM_EnterChecktype.Null:

                break;
            // The ArmonWeapon checks ignore HeroID and only look at the role's body items.
            case ENUM_EnterChecktype.ArmonWeapon:
                bUnlock = CheckEliteItem(CheckID1, (ENUM_Quality)CheckValue1);
                bUnlock &= CheckEliteItem(CheckID2, (ENUM_Quality)CheckValue2);
                bUnlock &= CheckEliteItem(CheckID3, (ENUM_Quality)CheckValue3);
                break;
            case ENUM_EnterChecktype.Stone:
                bUnlock = CheckWeaponCard(CheckID1, (ENUM_Quality)CheckValue1, HeroID);
                bUnlock &= CheckWeaponCard(CheckID2, (ENUM_Quality)CheckValue2, HeroID);
                bUnlock &= CheckWeaponCard(CheckID3, (ENUM_Quality)CheckValue3, HeroID);
                break;
            case ENUM_EnterChecktype.Hero:
                bUnlock = CheckHero(CheckID1, CheckValue1, HeroID);
                bUnlock &= CheckHero(CheckID2, CheckValue2, HeroID);
                bUnlock &= CheckHero(CheckID3, CheckValue3, HeroID);
                break;
            case ENUM_EnterChecktype.Pet:
                bUnlock = CheckPet(CheckID1, CheckValue1, HeroID);
                bUnlock &= CheckPet(CheckID2, CheckValue2, HeroID);
                bUnlock &= CheckPet(CheckID3, CheckValue3, HeroID);
                break;

        }
        return bUnlock;
    }

    public bool CheckEliteItem(int ItemID, ENUM_Quality emQuality)
    {
        // A check ID of 0 or less always passes, so unused check slots never block.
        if (ItemID <= 0)
        {
            return true;//0代表不檢查
        }

        List<S_ItemData> itemBodyDatas = Project1App.RoleSys().GetItemBodyDatas();
        foreach (S_ItemData itemBodyData in itemBodyDatas)
        {
            // Accepts body items whose ID lies in the inclusive range ItemID to ItemID + 4. For
            // example, ItemID 500 matches 500 through 504. One matching item of high enough
            // quality is enough.
            if (itemBodyData.iItemDBFID < ItemID || itemBodyData.iItemDBFID > ItemID + 4)
            {//只判斷全套裝備道具ID西面%10的部份只有1~4有用
                continue;
            }

            // Quality is compared through the enum's underlying values, so a higher quality also
            // satisfies a lower requirement.
            if (itemBodyData.GetQuality() >= emQuality)
            {
                return true;
            }
        }


        return false;
    }

    public bool CheckEliteDungeon(int DungeonID)
    {
        if (DungeonID <= 0)
        {
            return true;//0代表不檢查
        }

        // A missing role record for the stage fails the check. Otherwise the check passes when
        // Class is above 0.
        S_DungeonData pRoleDungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID(DungeonID);
        if (pRoleDungeonData == null)
        {
            return false;
        }
        if (pRoleDungeonData.Class > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 檢查是否有想求品質以上的武器卡片
    /// </summary>
    public bool CheckWeaponCard(int emWeaponCardType, ENUM_Quality emQuality, int HeroID = -1)
    {
        // With HeroID -1, searches cards in the inventory first, then cards mounted on weapons.
        // Otherwise it searches only the cards on that hero's equipped weapon. A card matches when
        // its template's type equals the requested type and its quality is at least emQuality.
        // Cards with no template are skipped.
        if (emWeaponCardType <= 0)
        {
            return true;//0代表不檢查
        }

        //不指定英雄就去庫存找
        if (HeroID == -1)
        {
            //背包檢查
            var weaponCardDatas = Project1App.RoleSys().GetWeaponCardDatas();
            foreach (S_CardData weaponCardDat in weaponCardDatas)
            {
                S_WeaponCard_Tmp pWCTmp = GameDataDB.WeaponCardDB.GetData(weaponCardDat.iCardDBFID);
                if (pWCTmp == null)
                {
                    continue;
                }
                if (pWCTmp.emWeaponCardType != emWeaponCardType)
                {
                    continue;
                }
                if (weaponCardDat.GetQuality() >= emQuality)
                {
                    return true;
                }
            }

            //身體上武器檢查
            var weaponCardDatasOnWeapons = Project1App.RoleSys().GetWeaponCardDatasOnWeapons();
            foreach (S_CardData weaponCardDat in weaponCardDatasOnWeapons)
            {
                S_WeaponCard_Tmp pWCTmp = GameDataDB.WeaponCardDB.GetData(weaponCardDat.iCardDBFID);
                if (pWCTmp == null)
                {
                    continue;
                }
                if (pWCTmp.emWeaponCardType != emWeaponCardType)
                {
                    continue;
                }
                if (weaponCardDat.GetQuality() >= emQuality)
                {
                    return true;
                }
            }

        }
        else
        {
            //指定英雄使用的武器
            S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByHeroIDAndEquipPos(HeroID, ENUM_EquipPosition.Weapon);
            // A hero with no weapon equipped fails the check.
            if (pItemData == null)
            {
                return false;
            }

            foreach (S_CardData weaponCardData in pItemData.sCardData)
            {
                S_WeaponCard_Tmp pWCTmp = GameDataDB.WeaponCardDB.GetData(weaponCardData.iCardDBFID);
                if (pWCTmp == null)
                {
                    continue;
                }
                if (pWCTmp.emWeaponCardType != emWeaponCardType)
                {
                    continue;
                }
                if (weaponCardData.GetQuality() >= emQuality)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 檢查有沒有帶此英雄且等級必須大於等於
    /// </summary>
    public bool CheckHero(int RequreHeroID, int iLv, int HeroID = -1)
    {
        // Passes only when the hero being checked is the required hero and its level is at least
        // iLv. Example: required hero 2 at level 10 passes for hero 2 at level 12 and fails for
        // any other hero. With HeroID -1 the current hero is checked, otherwise the hero returned
        // by GetHeroData(HeroID).
        if (RequreHeroID <= 0)
        {
            return true;
        }

        //沒有帶入英雄預設使用當前英雄
        if (HeroID == -1)
        {
            S_HeroData pHeroData = Project1App.RoleSys().GetNowHeroData();
            if (pHeroData == null)
            {
                return false;
            }
            if (pHeroData.iHeroID != RequreHeroID)
            {
                return false;
            }
            if (pHeroData.iLevel >= iLv)
            {
                return true;
            }
        }
        else
        {
            //該英雄有沒有該英雄並且等於大於等於該等級
            S_HeroData pHeroData = Project1App.RoleSys().GetHeroData(HeroID);
            if (pHeroData == null)
            {
                return false;
            }
            if (pHeroData.iHeroID != RequreHeroID)
            {
                return false;
            }
            if (pHeroData.iLevel >= iLv)
            {
                return true;
            }
        }

        return false;
    }

    public bool CheckPet(int PetID, int iExpLv, int HeroID = -1)
    {
        // Passes when any pet with PetID has iExpLv of at least the required value. With HeroID -1
        // all the role's pets are searched, otherwise only the pets GetHeroPetData returns for
        // that hero.
        if (PetID <= 0)
        {
            return true;
        }

        //沒有英雄預設使用全部的寵物
        if (HeroID == -1)
        {
            foreach (S_PetData petData in Project1App.RoleSys().GetPetData())
            {
                if (petData.iPetID != PetID)
                {
                    continue;
                }

                if (petData.iExpLv >= iExpLv)
                {
                    return true;
                }
            }
        }
        else
        {
            // A fresh list is filled by GetHeroPetData. If it stays empty, the hero has no pets
            // and the check fails.
            List<S_PetData> pPetDatas = new List<S_PetData>();
            Project1App.RoleSys().GetHeroPetData(HeroID, pPetDatas);
            if (pPetDatas.Count == 0)
            {
                return false;
            }
            foreach (S_PetData petData in pPetDatas)
            {
                if (petData.iPetID != PetID)
                {
                    continue;
                }

                if (petData.iExpLv >= iExpLv)
                {
                    return true;
                }
            }

        }

        return false;
    }



    #endregion
}

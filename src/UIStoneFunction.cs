/*
 * Provides static checks and helpers for attaching weapon cards (called stones in the file's
 * comments) to equipment and merging them. Each check reads card or equipment data from the role
 * system by slot position. Missing data yields a quiet false. A rule violation first shows a
 * notify box with a localized message and then returns false, so callers only need the bool. Card
 * types are compared through the template's emWeaponCardType, and merge compatibility is left to
 * S_WeaponCard_Tmp.CheckCanMearge on the cards' DB ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStoneFunction
{
    public UIStoneFunction() { }

    //檢查寶石是否可以安裝在此玩家身上, true:可以裝 false:不可以裝
    public static bool CheckStoneCanOnWeapon(int ItemBodyPos, int WeaponCardPos, int WeaponPackagePos)
    {
        S_CardData sSourceWeaponCard = Project1App.RoleSys().GetWeaponCardDatas_ByPos(WeaponPackagePos);
        if (sSourceWeaponCard == null) { return false; }
        // An empty package slot passes at once, so no type comparison is made for it.
        if (sSourceWeaponCard.IsEmpty()) { return true; } //欄位是空的 直接return true
        S_WeaponCard_Tmp sSourceWeaponCardTmp = sSourceWeaponCard.GetWeaponCardTmp();    //原始武魂卡片的Tmp
        if (sSourceWeaponCardTmp == null) { return false; }

        S_ItemData sItemData = Project1App.RoleSys().GetItemBodyData_ByPos(ItemBodyPos);
        if (sItemData == null) { return false; }
        //不能在同一件裝備上 裝有相同類型的武魂卡 規則:1-基石  2-本源  3-...
        for (int i = 0, i_max = sItemData.sCardData.Count; i < i_max; ++i)
        {
            S_CardData sCardData = sItemData.sCardData[i];
            if (sCardData.IsEmpty()) { continue; }
            S_WeaponCard_Tmp sCardTmp = sCardData.GetWeaponCardTmp();
            if (sCardTmp == null) { continue; }
            if (sSourceWeaponCardTmp.emWeaponCardType == sCardTmp.emWeaponCardType)
            {
                // A match at index WeaponCardPos is the slot being filled, so that card is
                // ignored. For example, putting a type-1 card into slot 0, which already holds
                // type 1, passes; if slot 2 holds type 1, it fails.
                if (WeaponCardPos == i) { continue; } //同位置 安裝在另外一件裝備上的話不算

                UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(468), 50);
                return false;
            }
        }
        return true;
    }

    //寶石融合檢查  true:可以融合 false:有其中一個不可以融合
    public static bool CheckStoneCanMearge(int ItemBodyPos, int WeaponCardPos, List<int> SourceWeaponPackagePos)
    {
        S_ItemData sItemData = Project1App.RoleSys().GetItemBodyData_ByPos(ItemBodyPos);
        if (sItemData == null) { return false; }
        // Bounds guard, because sCardData is indexed directly by WeaponCardPos below.
        if (WeaponCardPos < 0 || WeaponCardPos >= sItemData.sCardData.Count) { return false; }

        S_WeaponCard_Tmp sTargetCardTmp = sItemData.sCardData[WeaponCardPos].GetWeaponCardTmp();
        if (sTargetCardTmp == null) { return false; }
        foreach (var WeaponPackagePos in SourceWeaponPackagePos)
        {
            S_CardData sSourceWeaponCard = Project1App.RoleSys().GetWeaponCardDatas_ByPos(WeaponPackagePos);
            // Source slots that are missing, empty or without a template are skipped rather than
            // failing the check. The loop stops at the first incompatible source.
            if (sSourceWeaponCard == null) { continue; }
            if (sSourceWeaponCard.IsEmpty()) { continue; }
            S_WeaponCard_Tmp sSourceWeaponCardTmp = sSourceWeaponCard.GetWeaponCardTmp();
            if (sSourceWeaponCardTmp == null) { continue; }

            if (!S_WeaponCard_Tmp.CheckCanMearge(sSourceWeaponCard.iCardDBFID, sItemData.sCardData[WeaponCardPos].iCardDBFID))
            {
                string Notify = string.Format(GameDataDB.StrID(469), sSourceWeaponCardTmp.GetName_WithColor(), sTargetCardTmp.GetName_WithColor());
                UI_OkCancelBox.Instance.SetNotifyBox(Notify, 50);
                return false;
            }
        }
        return true;
    }

    //寶石融合檢查  true:可以融合 false:有其中一個不可以融合
    public static bool CheckStoneCanMearge(int TargetCardPos, List<int> FromCardPoss)
    {
        // In this overload the target is a package slot rather than an equipment slot, and sources
        // are not checked for emptiness.
        S_CardData TargetCardData = Project1App.RoleSys().GetWeaponCardDatas_ByPos(TargetCardPos);
        if (TargetCardData == null) { return false; }

        foreach (var CardPos in FromCardPoss)
        {
            S_CardData FromCardData = Project1App.RoleSys().GetWeaponCardDatas_ByPos(CardPos);
            if (FromCardData == null) { continue; }

            if (!S_WeaponCard_Tmp.CheckCanMearge(FromCardData.iCardDBFID, TargetCardData.iCardDBFID))
            {
                // Templates are fetched only to build the message; if either is missing, the check
                // fails without a notify box.
                S_WeaponCard_Tmp sSourceWeaponCardTmp = FromCardData.GetWeaponCardTmp();
                S_WeaponCard_Tmp sTargetCardTmp = TargetCardData.GetWeaponCardTmp();
                if (sSourceWeaponCardTmp == null || sTargetCardTmp == null) { return false; }

                string Notify = string.Format(GameDataDB.StrID(469), sSourceWeaponCardTmp.GetName_WithColor(), sTargetCardTmp.GetName_WithColor());
                UI_OkCancelBox.Instance.SetNotifyBox(Notify, 50);
                return false;
            }
        }

        return true;
    }

    //檢查用來做融合的卡片中種類是否有相同的  true:不同種類  false:有相同種類
    public static bool CheckStoneTypeIsDifferent(List<S_CardData> pCardDatas)
    {
        // Zero or one card cannot contain a duplicate type.
        if (pCardDatas.Count <= 1) { return true; }

        // Used as a set keyed by card type; the stored value is never read.
        Dictionary<int, int> sCardDatas = new Dictionary<int, int>();

        foreach (var pCardData in pCardDatas)
        {
            if (pCardData.IsEmpty()) { continue; }

            S_WeaponCard_Tmp pCardTmp = pCardData.GetWeaponCardTmp();
            if (pCardTmp == null) { continue; }

            // For example, with types [1, 2, 1], the third card triggers the message, and the
            // message names that card.
            if (sCardDatas.ContainsKey(pCardTmp.emWeaponCardType))
            {
                string ErrorInfo = string.Format(GameDataDB.StrID(490), pCardTmp.GetName_WithColor());
                UI_OkCancelBox.Instance.SetNotifyBox(ErrorInfo, 50);
                return false;
            }
            sCardDatas.Add(pCardTmp.emWeaponCardType, 1);
        }
        return true;
    }

    //產生一個固定size的CardDataList
    public static List<S_CardData> CrateCardList(int Count)
    {
        List<S_CardData> pCardDatas = new List<S_CardData>();
        for (int i = 0; i < Count; i++)
        {
            S_CardData pCardData = new S_CardData();
            // Each new slot's CardPos equals its list index; a Count of zero or less gives an
            // empty list.
            pCardData.CardPos = i;
            pCardDatas.Add(pCardData);
        }
        return pCardDatas;
    }

    //取得人物身上checked的GameData
    public static List<S_CardData> GetCheckedCardData(UI_PackageBaseNew pPackageBase)
    {
        List<S_CardData> pCheckedDatas = pPackageBase.GetCheckedGameData<S_CardData>();
        // A null result is turned into an empty list, so callers can iterate without a null check.
        if (pCheckedDatas == null)
        {
            Debug.LogWarning("GetCheckedCardData:取得的CheckedSlot是空的");
            return new List<S_CardData>();
        }
        return pCheckedDatas;
    }
}

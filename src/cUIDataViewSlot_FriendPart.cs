///////////////////////////////////////////////////////////////
/// 遊戲資料顯示的核心類別,用於顯示各種資料的結構
///////////////////////////////////////////////////////////////
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

/// <summary>
/// 這個類別作為資料顯示S_FriendData資訊的Slot_Part
/// </summary>
public class cUIDataViewSlot_FriendPart : cUIDataViewSlot_PartBase 
{
    // 空隊伍的文字圖片
    private NGUISprite m_EmptyIcon = null;

    // 寵物Icon
    private NGUISprite m_PetIcon = null;

    // 寵物等級Icon
    private NGUISprite m_PetLvIcon = null;

    // 數字
    private List<NGUISprite> m_PetLvSprites = new List<NGUISprite>();

    // 寵物品質
    private NGUISprite m_PetQualitySprite = null;

    // 寵物星數
    private cUIPetEvolutionStar m_PetEvolutionStar = new cUIPetEvolutionStar();

    // 寵物技能
    private NGUISprite m_PetSkillIcon = null;

    // 寵物技能Icon
    private NGUISprite m_PetSkillRankIcon = null;
    /// <summary>
    /// Digit sprites for the pet's stone level. They are filled in Init through InitNumberSprite
    /// with a count argument of 3, the same as the level digits.
    /// </summary>
    private List<NGUISprite> m_PetRankSprites = new List<NGUISprite>();

    /// <summary>
    /// The constructor does nothing. The field initializers give each instance its own digit lists
    /// and its own star helper.
    /// </summary>
    public cUIDataViewSlot_FriendPart()
    {
        
    }

    // 初始化
    public override void Init(GameObject pTmpObj, cUIGameDataViewSlot pParentSlot, cUIDataViewSlot_Common pCommon)
    {
        // 自己的初始化
        InitPartBase(pTmpObj, pParentSlot, pCommon);

        // 空的Icon
        m_EmptyIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetEmptyIcon");

        // 等級Icon
        m_PetIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj,"FriendPetIconSprite");        
        // Every widget is looked up by child name under the part root. The later show and hide
        // calls rely on each of these lookups having found its child.
        m_PetLvIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetLvSprite");

        // 等級數字
        UITools.InitNumberSprite(pTmpObj, "FriendPetLvNumber", "Sprite",m_PetLvSprites,3);

        // 寵物品質
        m_PetQualitySprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetQualitySprite");

        // 寵物星數
        m_PetEvolutionStar.Init(pTmpObj, "PetStar", UIStarType.No2);

        // 寵物技能
        m_PetSkillIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetSkillIconSprite");

        // 寵物技能階級Icon
        m_PetSkillRankIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetRankSprite");

        // 技能階級數字
        UITools.InitNumberSprite(pTmpObj, "FriendPetRankNumber", "Sprite", m_PetRankSprites, 3);

    }

    // 釋放
    public override void Release()
    {
        // 等級數字整理
        m_PetLvSprites.Clear();

        // 寵物星數
        m_PetEvolutionStar.Release();

        // 清除技能等級數字
        m_PetRankSprites.Clear();
        // The digit lists and the star helper are cleared before the base clears the part root.
        // After this, Init must run again before SetGameData.
        base.Release();        
    }


    // 設定資料
    public override bool SetGameData(I_GameData pData)
    {        
        // Data that is not friend data returns false without touching visibility or the common UI.
        S_FriendData FriendData = pData as S_FriendData;
        if (FriendData == null)
        {
            return false;
        }

        // 顯示玩家部分
        m_pCommonUI.ShowInfo(FriendData.GetFriendName(), string.Empty);

        // Order matters here. ShowInfo has just set the name and shown the query icon, so these
        // overrides must come after it.
        if (FriendData.bShowOnFriendQueryUI)
        {   // 查詢好友時,需要不同顯示方式
            m_pCommonUI.SetName(string.Empty);
            m_pCommonUI.ShowQueryIcon(false);
        }

        if (FriendData.bShowOnEnterDungeon)
        {   // 進入關卡時的不同顯示方式
            m_pCommonUI.ShowQueryIcon(false);
        } 


        // 先全部隱藏
        HideAllIcon();

        // 顯示玩家Icon
        ShowPlayerIcon(FriendData);

        // 顯示寵物Icon
        ShowPetIcon(FriendData);
                       
        // This returns true even when the pet or skill template is missing. In those cases the
        // related icons simply stay hidden.
        SetVisible(true);
        return true;
    }



    // 先全部隱藏掉
    private void HideAllIcon()
    {
        // Every piece is hidden first, so a slot reused for another friend shows nothing left
        // over. ShowPetIcon then turns on only what its data supports.
        m_EmptyIcon.SetVisible(false);
        
        m_PetIcon.SetVisible(false);

        m_PetLvIcon.SetVisible(false);
        
        m_PetSkillIcon.SetVisible(false);

        m_PetSkillRankIcon.SetVisible(false);

        m_PetQualitySprite.SetVisible(false);
        m_PetEvolutionStar.Reset();

        // Passing -1 for both digit rows goes with hiding the level and rank icons above.
        UITools.ShowNumberSprite(-1, m_PetLvSprites, UINumberType.No3, UINumberSide.Left);
        UITools.ShowNumberSprite(-1, m_PetRankSprites, UINumberType.No3, UINumberSide.Left);
    }

    // 顯示玩家
    private void ShowPlayerIcon(S_FriendData pFriendData)
    {
        // Facebook friends skip the package-slot icon. All other friend types get it drawn by the
        // parent slot.
        if (pFriendData.GetFriendType() == ENUM_FriendType.Facebook)
        {   // FaceBook只顯示寵物
            return;
        }

        // The flag is raised only around ShowPackageSlotIcon and lowered right after. It therefore
        // affects just this draw, not other views that read the same data object.
        pFriendData.bForceShowPictureBG = true;
        m_ParentSlot.ShowPackageSlotIcon();
        pFriendData.bForceShowPictureBG = false;

        return;
    }

    // 顯示寵物
    private void ShowPetIcon(S_FriendData pFriendData)
    {
        // A Facebook friend without the app installed leaves the pet area fully blank, without
        // even the empty icon.
        if (pFriendData.GetFriendType() == ENUM_FriendType.Facebook)
        {   // 沒有安裝的FB玩家沒寵物      
            if (!pFriendData.GetFacebookRole().AppInstalled)
            {
                return;
            }
        }


        S_PetData PetData = pFriendData.GetPVPPetData();
        // A null or empty pet turns on only the empty-team icon, and every other pet widget stays
        // hidden.
        if (PetData==null || PetData.IsEmpty())
        {   // 顯示空寵物            
            m_EmptyIcon.SetVisible(true);
            return;
        }

        S_Pet_Tmp PetTmp = PetData.GetPetTmp();
        // A missing pet template leaves all the pet widgets hidden, as HideAllIcon left them.
        if (PetTmp == null)
        {
            Debug.LogWarning("無法取得寵物[" + PetData.iPetID + "]的樣版");
            return;
        }

        // 等級
        m_PetIcon.SetVisible(true);
        m_PetLvIcon.SetVisible(true);
        m_PetIcon.SetSpriteName(PetTmp.Icon);
        UITools.ShowNumberSprite(PetData.iExpLv, m_PetLvSprites, UINumberType.No3, UINumberSide.Left);


        // 品質
        m_PetQualitySprite.SetVisible(true);
        UITools.ShowQuality(m_PetQualitySprite, PetTmp.emQuality, UINumberType.No3);

        // 星數
        m_PetEvolutionStar.ShowPetInfo(PetData);

        // 技能
        S_WeaponSkill_Tmp SkillTmp = PetData.GetWeaponSkill(true);
        // A missing skill template keeps the icon, level, quality and stars already shown, but
        // leaves the skill icons hidden.
        if (SkillTmp == null)
        {
            Debug.LogWarning("無法取得寵物技能樣版 ");
            return;
        }

        m_PetSkillIcon.SetVisible(true);
        m_PetSkillRankIcon.SetVisible(true);
        m_PetSkillIcon.SetSpriteName(SkillTmp.Icon);
        // The rank digits show the pet's stone level, iStoneLv, not its experience level.
        UITools.ShowNumberSprite(PetData.iStoneLv, m_PetRankSprites, UINumberType.No3, UINumberSide.Left); 
    }
}

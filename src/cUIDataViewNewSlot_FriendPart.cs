/*
 * Fills a data view slot for a friend. It shows the name through the shared common UI, then either
 * a friend point count or a gift icon, the friend's player picture through the parent slot, and
 * the friend's PVP pet with its level, quality, stars and skill. For a friend item, SetGameData
 * hides every icon first, so each friend starts from a blank part and only the pieces its data
 * supports are turned back on. Init must run before SetGameData, because it finds all child
 * widgets and sets up the three-digit number sprite lists.
 */
using UnityEngine;
using Prototype;
using System.Collections.Generic;
using GameFramework;

public class cUIDataViewNewSlot_FriendPart : cUIDataViewNewSlot_PartBase
{
    //***** UI Module common member... *****
    NGUISprite m_EmptyIcon = null;
    NGUISprite m_GiftIcon = null;
    GameObject m_FriendOpintObj = null;
    List<NGUISprite> m_FriendOpint = new List<NGUISprite>();

    NGUILabel m_PetNameLab = null;
    NGUISprite m_PetIcon = null;
    NGUISprite m_PetLvIcon = null;
    List<NGUISprite> m_PetLvSprites = new List<NGUISprite>();

    NGUISprite m_PetQualitySprite = null;
    cUIPetEvolutionStar m_PetEvolutionStar = new cUIPetEvolutionStar();

    NGUILabel m_PetSkillNameLab = null;
    NGUISprite m_PetSkillIcon = null;
    NGUISprite m_PetSkillRankIcon = null;
    List<NGUISprite> m_PetRankSprites = new List<NGUISprite>();

    override public void Init(GameObject pTmpObj, cUIGameDataViewNewSlot pParentSlot, cUIDataViewNewSlot_Common pCommon)
    {
        InitPartBase(pTmpObj, pParentSlot, pCommon);

        //***** pet Pic... *****
        m_EmptyIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetEmptyIcon");
        m_GiftIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendGiftIcon");

        m_FriendOpintObj = NGUICustomTools.GetGameObject(pTmpObj, "FriendPoint", true);
        UITools.InitNumberSprite(pTmpObj, "FriendPointNumber", "Sprite", m_FriendOpint, 3);

        m_PetNameLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PetNameLab");
        m_PetIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetIconSprite");
        m_PetLvIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetLvSprite");
        UITools.InitNumberSprite(pTmpObj, "FriendPetLvNumber", "Sprite", m_PetLvSprites, 3);
        m_PetQualitySprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetQualitySprite");

        m_PetEvolutionStar.Init(pTmpObj, "PetStar", UIStarType.No2); //寵物等級星星

        m_PetSkillNameLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "FriendPetSkillNameLab");
        m_PetSkillIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetSkillIconSprite");
        m_PetSkillRankIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetRankSprite");
        UITools.InitNumberSprite(pTmpObj, "FriendPetRankNumber", "Sprite", m_PetRankSprites, 3);
    }

    override public void Release()
    {
        m_FriendOpint.Clear();
        m_PetLvSprites.Clear();
        m_PetEvolutionStar.Release();
        m_PetRankSprites.Clear();

        base.Release();
    }

    override public bool SetGameData(I_GameData pData)
    {
        S_FriendData pFriendData = pData as S_FriendData;
        if (pFriendData == null)
        {
            return false;
        }
        //如果來自於UI_FriendQuery隱藏來源區域
        m_pCommonUI.ShowInfo(pFriendData.GetFriendName());
        // ShowInfo turns the query button on, so these flags must be applied after it. The friend
        // query screen blanks the name and hides the button; the enter dungeon screen only hides
        // the button.
        if (pFriendData.bShowOnFriendQueryUI == true)
        {
            m_pCommonUI.SetName(string.Empty);
            m_pCommonUI.ShowQueryIcon(false);
        }

        if( pFriendData.bShowOnEnterDungeon == true )
        {
            m_pCommonUI.ShowQueryIcon(false);
        }

        HideAllIcon();

        // The current function UI name is compared with the friend list type name joined to the
        // All list type as a plain string. Friend points are shown only on that screen; elsewhere
        // the gift icon state is set.
        string FunctionUI = UI_FunctionBar.Instance.GetNowFunction_UIName();

        //朋友清單
        if ( FunctionUI == typeof(UI_FriendList).Name + ENUM_FriendListType.All)
        {
            cUIPackageSlot_FriendPart.ShowFriendPoint(pFriendData, m_FriendOpintObj, m_FriendOpint);
        }
        else
        {
            cUIPackageSlot_FriendPart.SetGiftIcon(pFriendData, m_GiftIcon);
        }

        ShowPlayerIcon(pFriendData);
        ShowPetIcon(pFriendData);

        SetVisible(true);

        return true;
    }

    void HideAllIcon()
    {
        m_GiftIcon.SetVisible(false);
        m_FriendOpintObj.SetActive(false);

        m_PetNameLab.Text = string.Empty;
        m_PetNameLab.GetGameObject().SetActive(false);

        m_PetSkillNameLab.Text = string.Empty;
        m_PetSkillNameLab.GetGameObject().SetActive(false);

        m_EmptyIcon.SetVisible(false);
        m_PetIcon.SetVisible(false);
        m_PetLvIcon.SetVisible(false);
        m_PetSkillIcon.SetVisible(false);
        m_PetSkillRankIcon.SetVisible(false);
        m_PetQualitySprite.SetVisible(false);

        m_PetEvolutionStar.Reset();
        // The level and rank digits are given -1 here and get a real value only when ShowPetIcon
        // reaches them.
        UITools.ShowNumberSprite(-1, m_PetLvSprites, UINumberType.No3, UINumberSide.Left);
        UITools.ShowNumberSprite(-1, m_PetRankSprites, UINumberType.No3, UINumberSide.Left);
    }

    void ShowPlayerIcon(S_FriendData pFriendData)
    {
        if (pFriendData.GetFriendType() == ENUM_FriendType.Facebook)
        {
            return; //此UI沒有來源玩家資訊
        }

        // bForceShowPictureBG is raised only for the parent slot's icon call and lowered right
        // after, so the flag does not stay set on the shared friend data for later draws.
        pFriendData.bForceShowPictureBG = true;
        m_ParentSlot.ShowPackageSlotIcon();
        pFriendData.bForceShowPictureBG = false;
    }

    void ShowPetIcon(S_FriendData pFriendData)
    {
        if (pFriendData.GetFriendType() == ENUM_FriendType.Facebook)
        {
            // A Facebook friend without the game installed returns before even the empty pet icon
            // is shown, so the pet area stays fully blank.
            if (pFriendData.GetFacebookRole().AppInstalled == false)
            {
                return; //沒有安裝遊戲的臉書玩家,不需要顯示寵物.
            }
        }

        S_PetData pPetData = pFriendData.GetPVPPetData();
        // A missing or empty pet shows only the empty pet placeholder.
        if (pPetData == null || pPetData.IsEmpty())
        {
            m_EmptyIcon.SetVisible(true);

            return;
        }


        S_Pet_Tmp pPetTmpData = pPetData.GetPetTmp();
        if (pPetTmpData == null)
        {
            // With no pet template, only a warning is logged and every pet widget stays as
            // HideAllIcon left it.
            Debug.LogWarning("無法取得寵物[" + pPetData.iPetID + "]的樣版");

            return;
        }

        m_PetNameLab.Text = pPetTmpData.GetName_WithColor();
        m_PetNameLab.SetVisible(true);
        m_PetIcon.SetVisible(true);
        m_PetLvIcon.SetVisible(true);
        m_PetIcon.SetSpriteName(pPetTmpData.Icon);
        // The level digits come from iExpLv, while the rank digits further down come from
        // iStoneLv.
        UITools.ShowNumberSprite(pPetData.iExpLv, m_PetLvSprites, UINumberType.No3, UINumberSide.Left);
        m_PetQualitySprite.SetVisible(true);

        UITools.ShowQuality(m_PetQualitySprite, pPetTmpData.emQuality, UINumberType.No3);

        m_PetEvolutionStar.ShowPetInfo(pPetData);


        S_WeaponSkill_Tmp pPetSkillData = pPetData.GetWeaponSkill(true);
        if (pPetSkillData == null)
        {
            // If no skill template is found, the pet details above stay shown and only the skill
            // widgets remain hidden.
            Debug.LogWarning("無法取得寵物技能樣版 ");

            return;
        }

        // The skill label has two lines: string 942 from the string table, a line break, then the
        // skill name.
        string SkillStr = GameDataDB.StrID(942) + "\n" + pPetSkillData.Name;

        m_PetSkillNameLab.Text = SkillStr;
        m_PetSkillNameLab.GetGameObject().SetActive(true);
        m_PetSkillIcon.SetVisible(true);
        m_PetSkillRankIcon.SetVisible(true);
        m_PetSkillIcon.SetSpriteName(pPetSkillData.Icon);
        UITools.ShowNumberSprite(pPetData.iStoneLv, m_PetRankSprites, UINumberType.No3, UINumberSide.Left);
    }
}

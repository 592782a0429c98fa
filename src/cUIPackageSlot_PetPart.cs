/*
 * Draws one pet slot from an S_PetData. SetGameData first hides every widget, then shows an
 * empty-slot label, or the pet's icon, level, quality and stars, or the icon and stone level of
 * its weapon skill. Status overlays share one disable sprite and label, filled by the training
 * state, the experience check and the PvP team check in that order. A function button on the
 * common area appears when the data carries button text. Under the new UI the active pet sort rule
 * decides whether quality and stars stay, and an optional particle effect under a hidden reference
 * sprite is destroyed on every refresh, visibility change and release.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GameFramework;


public class cUIPackageSlot_PetPart : cUIPackageSlot_PartBase
{
    protected S_PetData                         m_pPetData;
    NGUISprite      m_IconHoleSprite;
    NGUISprite      m_IconSprite;
    NGUISprite      m_CheckedSprite;
    NGUISprite      m_LockSprite;
    NGUISprite      m_PetLvIcon;        
    NGUISprite      m_PetQualitySprite;
    NGUISprite      m_PetRankIcon;
    NGUISprite      m_OnEquipHeroSprite;
    NGUISprite      m_PetEffectRefPos;
    NGUISprite      m_DisableSprite;
    NGUILabel       m_DisableLab;
    NGUILabel       m_PetLab;


    List<NGUISprite>    m_PetLvSprites  = new List<NGUISprite>();
    GameObject          m_Effect;
    
    //--------------------------------------------------------------

    cUIPetEvolutionStar         m_PetEvolutionStar  = new cUIPetEvolutionStar();


    //--------------------------------------------------------------
    public cUIPackageSlot_PetPart()
    {
    }
    //--------------------------------------------------------------
    public override void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon , int SlotPos)
    {
        InitPartBase(pTmpObj, pCommon , SlotPos );

        m_PetLab                    = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PetLab");
        m_IconHoleSprite            = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetHole");
        m_IconSprite                = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetIconSprite");
        m_CheckedSprite             = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetCheckedSprite");
        m_LockSprite                = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetLockIconSprite");
        m_PetLvIcon                 = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetLvSprite");
        m_PetQualitySprite          = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetQualitySprite");
        m_PetRankIcon               = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetRankSprite");
        m_OnEquipHeroSprite         = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "OnEquipHeroSprite");
        m_PetEffectRefPos           = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetEffectRefPos");
        // The reference sprite only supplies a parent for the particle effect, so it is kept
        // inactive.
        m_PetEffectRefPos.GetGameObject().SetActive(false);
        m_DisableSprite             = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetDisableSprite");
        m_DisableLab                = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PetDisableLab");

        UITools.InitNumberSprite(pTmpObj, "Number","Sprite",m_PetLvSprites,3);        

        m_PetEvolutionStar.Init(pTmpObj ,"PetStar" ,UIStarType.No2);
    }
    //--------------------------------------------------------------
    public override void Release()
    {
        m_PetLvSprites.Clear();
        m_PetEvolutionStar.Release();
        DestoryStrengthenEffect();
        base.Release();
    }

    //--------------------------------------------------------------
    public override bool SetGameData( I_GameData pData )
    {
        if( pData == null )
        {
            return false;
        }

        // A non-pet I_GameData returns false with m_pPetData null, so GetShowIcon then returns
        // null.
        m_pPetData  = pData as S_PetData;
        if( m_pPetData == null )
        {
            return false;
        }

        // Hiding everything first matters because the slot object is reused. Each branch below
        // only turns on what it needs, so anything the previous pet showed would otherwise stay.
        HideAllIcon();

        m_pCommonUI.SetFunBtnVisible(false);
        DestoryStrengthenEffect();
        base.SetVisible(true);

        // An empty slot shows only the hole and the slot text, and returns before the status,
        // button, sort and clone-only steps.
        if( m_pPetData.IsEmpty() == true )
        {//是空的寵物欄位
            ResetCommonPart();
            m_IconHoleSprite.SetVisible(true);
            m_PetLab.SetVisible(true);
            m_PetLab.Text = m_pPetData.PackageSlotString;
            return true;
        }

        if( m_pPetData.bShowSkillInfo == false )
        {//要顯示寵物本身的基本圖像
            ShowNormalInfo();
        }
        else
        {//要顯示被符腦附身的寵物的技能資訊
            ShowSkillInfo();
        }

        //------------------------------------------ 顯示各式各樣的訓練狀態
        bool        bComLicting = false;
        // The training and experience messages share one disable label, so the experience check
        // runs only when no training message was shown. The team check below runs regardless and
        // can replace that text.
        if( m_pPetData.bShowPetTriningState == true )
            bComLicting = ShowPetTrainingState();

        if( bComLicting == false && m_pPetData.bShowPetEXPState == true )
            ShowPetEXPState();

        if (m_pPetData.bShowPetTeamState == true)
            ShowPetTeamState();

        //------------------------------------------ 顯示是否有功能按鈕
        if( null != m_pPetData.FunBtnString && m_pPetData.FunBtnString.Length > 0 )
        {
            // The button text must be non-null and non-empty; otherwise the button stays hidden
            // from HideAllIcon.
            m_pCommonUI.SetFunBtnVisible(true);
            m_pCommonUI.SetFunBtnText(m_pPetData.FunBtnString);
        }


        // New-UI sorting runs after the normal drawing, so it can only hide the quality sprite or
        // clear the stars again.
        if( m_bNewUI )
            ShowForNewUI();


        // Leaves only the icon visible; HideAllIcon also hides the function button and destroys
        // the effect.
        if( m_bCloneOnlyIcon )
        {//當被克隆時顯示的資訊將是Icon,數量,鍛造強化卡片等和Icon 一起的資訊
            HideAllIcon();
            m_IconSprite.SetVisible(true);
        }

        return true;
    }
    //--------------------------------------------------------------
    private void ShowForNewUI()
    {//是新UI專用的顯示設定
        // The shared sort rule must be a SortRule_PetData; otherwise nothing changes.
        if( m_GameDataSortRule == null )
            return;
        SortRule_PetData        pSortRule_PetData = m_GameDataSortRule as SortRule_PetData;
        if( pSortRule_PetData == null )
            return;

        //----- 現在預設都是用進化星等顯示進化次數
        switch (pSortRule_PetData.GetSortType())
        {
            // Name, ExpLv and PetType sorts hide both quality and stars, SkillLv keeps both,
            // Quality keeps only the quality sprite, and EvolutionStar keeps only the stars; any
            // other sort type changes nothing.
            case ENUM_PetSort.Name:
            case ENUM_PetSort.ExpLv:
            case ENUM_PetSort.PetType:
            {
                m_PetQualitySprite.SetVisible(false);
                m_PetEvolutionStar.Reset();
                break;
            }
            case ENUM_PetSort.SkillLv:
            {
                break;
            }
            case ENUM_PetSort.Quality:
            {
                m_PetEvolutionStar.Reset();
                break;
            }

            case ENUM_PetSort.EvolutionStar:
            {
                m_PetQualitySprite.SetVisible(false);
                break;
            }
        }
    }

    private void HideAllIcon()
    {
        // Besides the part's own widgets, this hides the common function button and destroys the
        // effect, but it leaves the common name area as it was.
        m_IconHoleSprite.SetVisible(false);
        m_IconSprite.SetVisible(false);
        m_CheckedSprite.SetVisible(false);
        m_LockSprite.SetVisible(false);
        m_PetLvIcon.SetVisible(false);
        m_PetQualitySprite.SetVisible(false);
        m_PetRankIcon.SetVisible(false);
        m_OnEquipHeroSprite.SetVisible(false);
        m_DisableSprite.SetVisible(false);
        m_DisableLab.SetVisible(false);
        m_PetLab.SetVisible(false);


        UITools.ShowNumberSprite(-1, m_PetLvSprites, UINumberType.No3, UINumberSide.Left);
        m_PetEvolutionStar.Reset();

        m_pCommonUI.SetFunBtnVisible(false);
        DestoryStrengthenEffect();
    }
    //--------------------------------------------------------------
    private void ShowNormalInfo()
    {//顯示寵物身體的基本資訊
        // A missing template logs a warning and leaves the slot with everything hidden and the
        // common name area from before.
        S_Pet_Tmp   PetTmp = m_pPetData.GetPetTmp();
        if( PetTmp == null )
        {
            Debug.LogWarning("cUIPackageSlot_PetPart.SetGameData:無法取得寵物[" + m_pPetData.iPetID + "]的樣版" );
            return ;
        }

        ResetCommonPart();

        // Under the new UI, only the new-pet mark is shown in the common area, without a name.
        if( m_bNewUI )
            ShowCommonPart( String.Empty, m_pPetData.bNewPet );
        else
            ShowCommonPart(PetTmp.GetName_WithColor(), m_pPetData.bNewPet);

        m_IconSprite.SetVisible(true);
        m_IconSprite.SetSpriteName( PetTmp.Icon );

        ShowEquipHeroSprite();
        
        m_LockSprite.SetVisible(m_pPetData.IsLocked());
        

        m_PetLvIcon.SetVisible(true);
        // Level digits are left-aligned using number style No3, and ShowSkillInfo writes into the
        // same digits.
        UITools.ShowNumberSprite(m_pPetData.iExpLv, m_PetLvSprites, UINumberType.No3, UINumberSide.Left);

        m_PetQualitySprite.SetVisible(true);
        UITools.ShowQuality(m_PetQualitySprite, PetTmp.emQuality, UINumberType.No3);

        m_PetEvolutionStar.ShowPetInfo(m_pPetData);
    }
    //--------------------------------------------------------------
    private void ShowSkillInfo()
    {//顯示他身上的武器技能資訊
        // Draws the weapon skill instead of the pet: the skill icon, the rank icon and iStoneLv in
        // the level digits. The common area is reset and left without a name, and a missing skill
        // leaves everything hidden.
        S_WeaponSkill_Tmp   WepSkillTmp = m_pPetData.GetWeaponSkill(true);
        if( WepSkillTmp == null )
        {
            Debug.LogWarning("ShowNormalInfo:無法取得寵物[" + m_pPetData.iPetID + "]的技能資訊" );
            return ;
        }

        ResetCommonPart();

        m_IconSprite.SetVisible(true);
        m_IconSprite.SetSpriteName( WepSkillTmp.Icon );

        m_PetRankIcon.SetVisible(true);
        UITools.ShowNumberSprite(m_pPetData.iStoneLv , m_PetLvSprites, UINumberType.No3, UINumberSide.Left);
    }
    //--------------------------------------------------------------
    private bool ShowPetTrainingState()
    {
        int            TxtID = 0;

        switch( m_pPetData.emPetTrainingState )
        {
            // With no training, a pet with bAttrMaxValue gets text 1183 even when it also sits in
            // a training slot, because that check runs second.
            case ENUM_PetTrainingState.Null :   { 
                                                    if( m_pPetData.bOnPetTriningSlot == true )  
                                                        TxtID = 1169; //"已經放到訓練欄位"

                                                    if( m_pPetData.bAttrMaxValue == true )  
                                                        TxtID = 1183; //"無法再訓練",
                                                }break;
            case ENUM_PetTrainingState.Training:TxtID = 1164; break; //"正在訓練中"
            case ENUM_PetTrainingState.Rest    :TxtID = 1165; break; //"會被遣散"
            // Unlisted states log a warning and, like a Null state with neither flag set, return
            // false so nothing is shown.
            default:
                Debug.LogWarning("沒有針對[" + m_pPetData.emPetTrainingState + "]設計顯示的文字"); 
                break;
        }

        if( TxtID <= 0 )
            return false;

        m_DisableSprite.SetVisible(true);
        m_DisableLab.SetVisible(true);
        m_DisableLab.Text = GameDataDB.StrID(TxtID);
        return true;
    }
    //--------------------------------------------------------------
    private bool ShowPetEXPState()
    {
        int        TxtID      = 0;

        // Only results -1 and -2 from CheckPetLvCanAddEXP select a text; any other result shows
        // nothing and returns false.
        int         iCanAdd = UI_PetPickup.Instance.CheckPetLvCanAddEXP( m_pPetData );
        switch( iCanAdd )
        {
            case -1:TxtID = 1189; break; 
            case -2:TxtID = 1190; break;
            default:
                break;
        }

        if( TxtID <= 0 )
            return false;

        m_DisableSprite.SetVisible(true);
        m_DisableLab.SetVisible(true);
        m_DisableLab.Text = GameDataDB.StrID(TxtID);
        return true;
    }
    //--------------------------------------------------------------
    private void ShowPetTeamState()
    {
        var PetPVPTeamType = m_pPetData.emPickupTeamType;
        // Looks up the PvP team ID for the pet's pickup team type and position; a result of -1
        // adds no label.
        var idx = Project1App.RoleSys().GetPetPVPTeam().GetPetPVPTeamID(PetPVPTeamType, m_pPetData.iPos);
        if (idx == -1) return;
        // A label appears only when that ID differs from iPickupTeamPos. It is green through NGUI
        // colour markup and numbered idx % 3 + 1, so idx 4 shows Team2 and idx 2 shows Team3.
        if (idx != m_pPetData.iPickupTeamPos)
        {
            m_DisableSprite.SetVisible(true);
            m_DisableLab.SetVisible(true);
            m_DisableLab.Text = string.Format("[00FF00]Team{0}[-]", idx % 3 + 1);
        }
    }
    //--------------------------------------------------------------
    private void ShowEquipHeroSprite()
    {
        // Unlike the item version, this does not hide the badge itself; HideAllIcon in SetGameData
        // already did.
        if( m_pPetData.iUsedHeroID <= 0 )
            return;

        string      strTmp  = string.Format("PetIcon_HeroIcon{0}", m_pPetData.iUsedHeroID);
        m_OnEquipHeroSprite.SetVisible(true);
        m_OnEquipHeroSprite.SetSpriteName( strTmp );
    }
    //--------------------------------------------------------------
    private void ShowCanStrengthenEffect()
    {
        // Only pets with a positive iRefreshAttrCount get the particle, which is created under the
        // hidden reference sprite.
        if( m_pPetData.iRefreshAttrCount <= 0 )
            return ;

        m_Effect = C_ParticleEffect.CreateParticleOnUI(3029 , m_PetEffectRefPos.GetGameObject() , null);
        if( m_Effect == null )
            return;
        // An effect created while the slot is hidden starts inactive to match.
        if( m_bVisible == false )
            m_Effect.SetActive(false);
    }
    //--------------------------------------------------------------
    private void DestoryStrengthenEffect()
    {
        // DestroyImmediate removes the effect at once rather than at the end of the frame; with no
        // effect, the call only resets the field.
        if( m_Effect != null )
            GameObject.DestroyImmediate(m_Effect);
        m_Effect    = null;
    }
    //--------------------------------------------------------------
    public override void SetVisible( bool bValue )
    {
        // Any visibility change, showing included, removes the effect, and nothing here recreates
        // it.
        base.SetVisible( bValue );
        DestoryStrengthenEffect();
    }
    //--------------------------------------------------------------
    public void SetStrengthenEffectVisible( bool bValue )
    {
        if( bValue == true )
            Debug.LogWarning("SetStrengthenEffectVisible:沒有實作true的功能");
        else
            DestoryStrengthenEffect();
    }
    //--------------------------------------------------------------
    public void ShowCheckedVisible( bool bValue )
    {
        m_CheckedSprite.SetVisible(bValue);
    }
    //--------------------------------------------------------------
    public void ShowDisableVisible( bool bValue )
    {
        // Toggles the overlay without changing its text, so it shows whatever text was set last.
        m_DisableSprite.SetVisible(bValue);
        m_DisableLab.SetVisible(bValue);
    }
    //--------------------------------------------------------------
    public override GameObject GetShowIcon()
    {
        // Null until SetGameData has accepted an S_PetData.
        if( m_pPetData == null )
        {
            return null;
        }

        // The live slot keeps this stripped look after the copy until the next SetGameData.
        if( m_bCloneOnlyIcon )
        {//當被克隆時顯示的資訊將是Icon,數量,鍛造強化卡片等和Icon 一起的資訊
            HideAllIcon();
            m_IconSprite.SetVisible(true);
        }
     
        return GameObject.Instantiate(m_PartGameObject) as GameObject;
    }
};

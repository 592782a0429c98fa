/*
 * Shows a PVP opponent's summary in a panel. Name, rank and pet count go through a text mapping
 * keyed by the private StrID values, and the levels of two heroes can optionally be shown as digit
 * sprites. Init binds the panel and must come first. ShowTargetInfo fills the panel and remembers
 * the role, which the detail button then passes to the role view together with the owning
 * function.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class cUIPVPTargetInfo 
{

    private enum StrID
    {
         Name              =    0 ,          
         Rank              =    1 ,          
         PetCount          =    2 ,          
    }

	GameObject m_Root;
    bool m_bWithHeroInfo;

    NGUIButton m_DetailBtn;
    List<NGUISprite> m_Hero1LvSprites = new List<NGUISprite>();
    List<NGUISprite> m_Hero2LvSprites = new List<NGUISprite>();

    protected C_TextMapping m_TextMapping = new C_TextMapping(); 

    S_RolePVPQueryData m_TargetRoleData;
    ENUM_Function m_emParentUI;

	public GameObject GetGameObject()
	{
		return m_Root;	
	}	

    //***** Init member...*****
	public void Init( GameObject BaseGUI , int TitleStrID , bool bWithHeroInfo , ENUM_Function emParentUI )
	{
		m_Root = BaseGUI;
        m_emParentUI = emParentUI;

        NGUICustomTools.SetLabel( BaseGUI , "TitleLab" , TitleStrID );

        m_TextMapping.Release();
        m_TextMapping.Register_Label( BaseGUI , (int)StrID.Name , "TargetNameLab" );
        m_TextMapping.Register_Label( BaseGUI , (int)StrID.Rank , "RankLab" );
        m_TextMapping.Register_Label( BaseGUI , (int)StrID.PetCount, "PetCountLab" );

        // The detail button is created on every panel, whether or not hero info is used;
        // SetDetailBtnVisible only hides or shows it.
        m_DetailBtn = NGUICustomTools.SetButton( BaseGUI , "DetailBtn" , OnDetailBtn_Click , null , 892 , "sound002" );

        m_bWithHeroInfo = bWithHeroInfo;
        // Without hero info the hero number lists stay empty, so ResetUI and ShowTargetInfo test
        // m_bWithHeroInfo before touching them.
        if( m_bWithHeroInfo == false )
        {
            return;
        }

        GameObject LevelTmp = NGUICustomTools.GetGameObject( BaseGUI, "Hero1Info", true );
        UITools.InitNumberSprite( LevelTmp, "Number", "Sprite", m_Hero1LvSprites, 3 );
        LevelTmp = NGUICustomTools.GetGameObject( BaseGUI, "Hero2Info", true );
        UITools.InitNumberSprite( LevelTmp, "Number", "Sprite", m_Hero2LvSprites, 3 );

	}

    public void Release()
    {
        m_Hero1LvSprites.Clear();
        m_Hero2LvSprites.Clear();
        m_TargetRoleData = null;
        m_Root = null;
    }

    public void ResetUI()
    {
        // m_Root is null before Init and after Release, and then there is nothing to reset.
        if( m_Root == null )
        {
            return;
        }

        m_TextMapping.ClearAllText();

        if( m_bWithHeroInfo )
        {
            UITools.ShowNumberSprite( -1, m_Hero1LvSprites, UINumberType.No8, UINumberSide.Left );
            UITools.ShowNumberSprite( -1, m_Hero2LvSprites, UINumberType.No8, UINumberSide.Left );
        }
    }

    public void ShowTargetInfo( S_RolePVPQueryData pRoleData )
    {
        // A null role only clears the texts and hero digits; m_TargetRoleData keeps the last role
        // shown.
        if( pRoleData == null )
        {
            ResetUI();
            return;
        }

        m_TargetRoleData = pRoleData;

        m_TextMapping.ShowText( (int)StrID.Name, pRoleData.RoleName, true );

        string RankStr = string.Empty;
        // A rank of 0 or below fills the rank format with "-"; a rank of 12 fills it with 12.
        if( pRoleData.Rank <= 0 )
        {
            RankStr = string.Format( GameDataDB.StrID( (int)(Prototype.StringTable.ID.Temp_No613) ), "-" );
        }
        else
        {
            RankStr = string.Format( GameDataDB.StrID( (int)(Prototype.StringTable.ID.Temp_No613) ), pRoleData.Rank );
        }
        
        m_TextMapping.ShowText( (int)StrID.Rank, RankStr, true );
        m_TextMapping.ShowText( (int)StrID.PetCount, string.Format( GameDataDB.StrID( (int)(Prototype.StringTable.ID.Temp_No616) ), pRoleData.PetCount ), true );

        if( m_bWithHeroInfo == false )
        {
            return;
        }

        UITools.ShowNumberSprite( pRoleData.Hero1Lv, m_Hero1LvSprites, UINumberType.No8, UINumberSide.Left );
        UITools.ShowNumberSprite( pRoleData.Hero2Lv, m_Hero2LvSprites, UINumberType.No8, UINumberSide.Left );

    }

    public void SetDetailBtnVisible( bool bValue )
    {
        m_DetailBtn.SetVisible( bValue );
    }




    void OnDetailBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Before any role has been shown, the detail button does nothing.
        if( m_TargetRoleData == null )
        {
            return;
        }

        UI_PVPRoleView.Instance.QueryRole( m_TargetRoleData.WorldID, m_TargetRoleData.RoleDBID, m_emParentUI );
    }
}

/*
 * Shows a PVP pet team summary for either the player's own team or another role's. Title, power,
 * rank, win count and average pet level go through a text mapping keyed by the private StrID
 * values. Init fixes which side the panel is for. That choice decides the button offered (edit for
 * the own team, query for others) and whether attack or defence figures are shown. ShowTargetInfo
 * stores the role that the query button then opens in the pet team view.
 */
using System;
using UnityEngine;
using GameFramework;

public class cUIPVPTargetPetInfo
{

    private enum StrID
    {
         Title             =    0 ,          
         Power             =    1 ,          
         Rank              =    2 ,          
         Win               =    3 ,          
         PetLvAvg          =    4 ,          
    }

	GameObject m_Root;
    bool m_bSelfPetInfo;


    NGUIButton m_EditBtn;
    NGUIButton m_QueryBtn;
    protected C_TextMapping m_TextMapping = new C_TextMapping(); 

    S_RolePVPQueryData m_TargetRoleData;
    ENUM_Function m_emParentUI;
    int m_TitleStrID;

	public GameObject GetGameObject()
	{
		return m_Root;	
	}	

    //***** Init member...*****
	public void Init( GameObject BaseGUI , int TitleStrID , bool bSelfPetInfo  , ENUM_Function emParentUI )
	{
		m_Root = BaseGUI;
        m_emParentUI = emParentUI;
        m_TitleStrID  = TitleStrID;

        // The static caption labels are set here. Of these, only TitleLab is also registered in
        // the mapping, so the title can later be replaced by a role name.
        NGUICustomTools.SetLabel( BaseGUI , "TitleLab" , TitleStrID );
        NGUICustomTools.SetLabel( BaseGUI , "PowerLab" , (int)(Prototype.StringTable.ID.Temp_No1304) );
        NGUICustomTools.SetLabel( BaseGUI , "RankLab" , (int)(Prototype.StringTable.ID.Temp_No619) );
        NGUICustomTools.SetLabel( BaseGUI , "WinLab" , (int)(Prototype.StringTable.ID.Temp_No1305) );
        NGUICustomTools.SetLabel( BaseGUI , "PetLvAvgLab" , (int)(Prototype.StringTable.ID.Temp_No1306) );


        m_TextMapping.Release();
        m_TextMapping.Register_Label( BaseGUI , (int)StrID.Title , "TitleLab" );
        m_TextMapping.Register_Label( BaseGUI , (int)StrID.Power , "PowerValueLab" );
        m_TextMapping.Register_Label( BaseGUI , (int)StrID.Rank , "RankValueLab" );
        m_TextMapping.Register_Label( BaseGUI , (int)StrID.Win , "WinValueLab" );
        m_TextMapping.Register_Label( BaseGUI , (int)StrID.PetLvAvg , "PetLvAvgValueLab" );

        m_EditBtn = NGUICustomTools.SetButton( BaseGUI , "EditBtn" , OnEditBtn_Click , null , 1307 , "sound002" );
        m_EditBtn.SetVisible( false );
        
        m_QueryBtn = NGUICustomTools.GetChild<NGUIButton>( BaseGUI , "QueryBtn" );
        m_QueryBtn.SetClickSound( "sound002" );
        // The query button is wired directly on its click callback rather than through SetButton.
        // Both buttons start hidden until the side is known.
        m_QueryBtn.OnClickCallBack += new NGUIEventCallBack( OnQueryBtn_Click );
        m_QueryBtn.SetVisible( false );

        m_bSelfPetInfo = bSelfPetInfo;
        if( m_bSelfPetInfo )
        {
            m_EditBtn.SetVisible( true );
        }
        else
        {
            m_QueryBtn.SetVisible( true );
        }

	}

    public void Release()
    {
        m_Root = null;
    }

    public void ResetUI()
    {
        if( m_Root == null )
        {
            return;
        }

        m_TextMapping.ClearAllText();
        // Clearing the stored role makes the query button do nothing until another role is shown.
        m_TargetRoleData = null;

        if( m_bSelfPetInfo )
        {

        }
    }

    public void ShowTargetInfo( S_RolePVPQueryData pRoleData )
    {
        if( pRoleData == null )
        {
            ResetUI();
            return;
        }

        m_TargetRoleData = pRoleData;

        //target team data...

        if( m_TitleStrID != (int)(Prototype.StringTable.ID.Temp_No648) )
        {
            // The role name replaces the title, except when the panel was created with the
            // Temp_No648 title, which then keeps its caption.
            m_TextMapping.ShowText( (int)StrID.Title, m_TargetRoleData.RoleName, true );
        }

        m_TextMapping.ShowText( (int)StrID.Rank,      m_TargetRoleData.PetPVPRank.ToString(),  true );
        m_TextMapping.ShowText( (int)StrID.Win,       m_TargetRoleData.PetPVPTotalWinCount.ToString(),  true );

        // The own team shows attack power and attack level average; another role shows defence
        // power and defence level average. Rank and wins are shown for both.
        if( m_bSelfPetInfo )
        {
            m_TextMapping.ShowText( (int)StrID.Power,     m_TargetRoleData.PetPVPAttackVal.ToString()  ,  true );
            m_TextMapping.ShowText( (int)StrID.PetLvAvg,  m_TargetRoleData.PetPVPAttackLvAvg.ToString(),  true );
        }
        else
        {
            m_TextMapping.ShowText( (int)StrID.Power,     m_TargetRoleData.PetPVPDefendVal.ToString()  ,  true );
            m_TextMapping.ShowText( (int)StrID.PetLvAvg,  m_TargetRoleData.PetPVPDefendLvAvg.ToString(),  true );
        }
    }

    public void SetEditBtnVisible( bool bValue )
    {
        m_EditBtn.SetVisible( bValue );
    }

    public void SetQueryBtnVisible( bool bValue )
    {
        m_QueryBtn.SetVisible( bValue );
    }



    void OnEditBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Edit always opens the player's own team, whatever role is stored.
        UI_PVPPetTeam.Instance.SetShowPVPPetTeam(ENUM_TargetType.Self, m_emParentUI);
    }

    void OnQueryBtn_Click(NGUIElement Element, System.Object UserData)
    {
        QueryTarget( m_TargetRoleData );
    }

    /// <summary>
    /// This is also reachable from outside. The button path passes the stored role with
    /// IsDoPVPPetEnter at its default of false, and a null role is ignored.
    /// </summary>
    public void QueryTarget( S_RolePVPQueryData pTargetRoleData , bool IsDoPVPPetEnter = false )
    {
        if( pTargetRoleData == null )
        {
            return;
        }

        // Queried roles are opened as Friend targets in the pet team view, with their world and
        // role IDs and the owning function.
        UI_PVPPetTeam.Instance.QueryRole( ENUM_TargetType.Friend, pTargetRoleData.WorldID, pTargetRoleData.RoleDBID, m_emParentUI, IsDoPVPPetEnter );
    }

}

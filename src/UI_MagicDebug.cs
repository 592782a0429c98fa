/*
 * Provides a debug window that lists either the current hero's attributes or weapon and magic
 * information, tied to the C_MagicDebugMgr recorder. ForceUpdate shows or hides the window
 * according to the HUD debug setting ShowRoleAttr. Showing enables the recorder and draws the
 * current tab; hiding disables the recorder and clears all of its records. Two buttons pass 0 or 1
 * as user data to choose the tab, and ShowInfo maps that number to a drawing method.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

//-------------------------
public class UI_MagicDebug : NGUIChild
{
    const string GUI_PREFAB_PATH = "Characters/NGUI/MagicDebugGUI";
    static UI_MagicDebug _instance = null;
    public static UI_MagicDebug Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_MagicDebug();
            }
            return _instance;
        }
    }    
    NGUITextList m_MsgText;
    /// <summary>
    /// Selected tab, 0 for role attributes and 1 for magic info; it is kept across hide and show.
    /// </summary>
    int m_NowShowType = 0;

    private UI_MagicDebug()
        : base(GUI_PREFAB_PATH)
    {
    }
    //-----------------------------------------------
    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();
        m_MsgText = NGUICustomTools.GetChild<NGUITextList>(m_BaseGUI, "MsgText");
        m_MsgText.Clear();
                        
        // The last argument becomes the click user data, which OnShowTypeBtn_Click casts to int.
        NGUICustomTools.SetButton(m_BaseGUI, "RoleAttrBtn", OnShowTypeBtn_Click,0);
        NGUICustomTools.SetButton(m_BaseGUI, "MagicInfoBtn", OnShowTypeBtn_Click,1);
        Hide();
    }
    //-----------------------------------------------
    public override void ForceUpdate()
    {
        base.ForceUpdate();      

        if (Project1App.instance.GetDebugSetting().HudSetting.ShowRoleAttr == false)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }
    //-----------------------------------------------
    public override void Show()
    {
        if (IsVisible())
            return;

        base.Show();
        // Records exist only while the window is visible, because Hide disables the recorder and
        // clears all records.
        C_MagicDebugMgr.Instance.SetEnable(true);
        ShowInfo(m_NowShowType);
    }
    //-----------------------------------------------
    public override void Hide()
    {
        if (IsVisible() == false)
            return;

        base.Hide();
        C_MagicDebugMgr.Instance.SetEnable(false);
        C_MagicDebugMgr.Instance.ClearAllRecord();
    }

    void ShowInfo(int ShowType)
    {
        // Any value other than 0 or 1 draws nothing and leaves the text list unchanged.
        switch (ShowType)
        {
            case 0: ShowInfo_RoleAttr(); break;
            case 1: ShowInfo_MagicInfo(); break;            
        }
    }

	void ShowInfo_RoleAttr()
	{
        // The list is cleared first, so when there is no hero it stays empty.
        m_MsgText.Clear();
        //-------------
        S_HeroData RoleData = Project1App.RoleSys().GetNowHeroData();
        if (RoleData == null)
        {
            return;
        }
        S_RoleAttr LocalRoleAttr = RoleData.sRoleAttr;	
        
        m_MsgText.Add(LocalRoleAttr.GetInfo_ForRole());
	}
    //--------------------------------------	
	public void ShowInfo_MagicInfo()
	{        
        // Because the method is public, it checks visibility itself and does nothing while the
        // window is hidden.
        if (IsVisible() == false)
        {
            return;
        }
        m_MsgText.Clear();
        
        // This heading is added before the hero check, so it remains even when no hero exists.
        m_MsgText.Add("-----目前武器-----"); 

        S_HeroData RoleData = Project1App.RoleSys().GetNowHeroData();
        if (RoleData == null)
        {
            return;
        }
        string WeaponInfoData = cUIShowInfo.GetItemInfo(RoleData.WeaponItemData,"\n",-1,true);
        m_MsgText.Add(WeaponInfoData);
        m_MsgText.Add("\n-----法術資訊-----");
        //-------------------------
        int PlayerGameObjID = Project1App.RoleSys().GetPlayerGameObjID();
        MagicDebugInfo DebugInfo = C_MagicDebugMgr.Instance.GetDebugInfo(PlayerGameObjID);
        // Without a record for the player's object, the list ends after the weapon section.
        if (DebugInfo == null)
        {
            return;
        }      
        
        List<string> InfoData = new List<string>();
        DebugInfo.GetDebugInfo(InfoData);
        foreach (string Tex in InfoData)
        {
            m_MsgText.Add(Tex);
        } 
	}
    //---------------------------
    private void OnShowTypeBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // The unboxing relies on the user data being an int, as the two SetButton calls in
        // Initialize set it.
        m_NowShowType = (int)UserData;
        ShowInfo(m_NowShowType);
    }
}

/*
 * Shows a dungeon name label, a description label and a detail button that toggles an inner
 * description panel. UI_DungeonEnter attaches this singleton under its own screen and fills both
 * labels through SetDungeonInfo, for dungeons and for PVP opponents alike. Every fill collapses
 * the panel, and each click on the button flips the panel based on the button's current selected
 * state.
 */
using UnityEngine;
using GameFramework;

/// <summary>
/// 關卡資訊
/// 包含底下的副本描述和"魔獸"按鈕
/// 可以參考UI_PackageTitle
/// </summary>
public class UI_DungeonInfo : NGUIChild
{
    const string GUI_PREFAB_PATH = "DungeonInfoGUI";
    static UI_DungeonInfo _instance;

    GameObject m_DungeonDescUI;                 //內部的副本描述的UI
    NGUIButton m_DetailBtn;                     //詳細資訊按鈕
    NGUILabel m_DungeonNameLab;                 //副本名稱
    NGUILabel m_DungeonDescLab;                 //副本描述

    UI_DungeonInfo() :
        base( GUI_PREFAB_PATH )
    {
    }

    public static UI_DungeonInfo Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = new UI_DungeonInfo();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        if ( IsInitialize() )
        {
            return;
        }
        base.Initialize();

        m_DungeonDescUI = NGUICustomTools.GetGameObject( m_BaseGUI, "DungeonDesc", true );

        #region 下面的資訊介面
        m_DetailBtn = NGUICustomTools.SetButton( m_BaseGUI, "DetailBtn", OnDetailInfoBtn_Click, 1, 102, "sound002" );   //詳細資訊
        m_DungeonNameLab = NGUICustomTools.GetChild<NGUILabel>( m_BaseGUI, "DungeonNameLab" );
        m_DungeonDescLab = NGUICustomTools.GetChild<NGUILabel>( m_BaseGUI, "DungeonDescLab" );
        #endregion

        NGUICustomTools.SetLabel( m_BaseGUI, "DungeonTitleLab", 346 );
    }

    public void Release()
    {

    }

    public void SetDungeonInfo( string Name, string Desc )
    {
        // The labels are looked up in Initialize, so this must run after initialization; empty
        // strings blank them, as ShowPVPDungeonInfo does.
        m_DungeonNameLab.Text = Name;
        m_DungeonDescLab.Text = Desc;
        // Collapses the detail panel and deselects the button, so new content always starts
        // folded.
        ShowDetail( false );
    }

    void ShowDetail( bool bValue )
    {
        //選取按鈕的顯示
        m_DetailBtn.OnSelected( bValue );

        //內部的說明區
        NGUIFade.ScaleIn( m_DungeonDescUI );
        m_DungeonDescUI.SetActive( bValue );
    }

    #region override
    public override bool OnDeviceReturnBtnPress()
    {
        return false;
    }
    #endregion

    void OnDetailInfoBtn_Click( NGUIElement Element, object UserData )
    {
        // The selected state is read and its inverse is applied, so clicks alternate the panel
        // open and closed.
        ShowDetail( !m_DetailBtn.OnSelected() );
    }
}

/*
 * Drives the shared part of a data view slot: name, description and info labels, a swappable icon,
 * and a button that opens more detail for the slot's data item. Init must run first, since it
 * finds the child widgets and records where icons go and at what scale. SetGameData stores the
 * item that the button later opens. ShowIcon places each icon using the placement that Init
 * recorded.
 */
using UnityEngine;
using Prototype;
using GameFramework;

public class cUIDataViewNewSlot_Common
{

    //***** UI Module common member... *****
    GameObject m_RootGameObject = null;
    NGUILabel m_NameLab = null;
    NGUILabel m_DescLab = null;
    NGUILabel m_InfoLab = null;
    NGUIButton m_QueryInfoBtn = null;
    
    GameObject m_IconPosGameObject = null;
    GameObject m_IconGameObject = null;

    I_GameData m_TargetGameData = null;
    Vector3 m_IconPos            = Vector3.zero;
    Vector3 m_IconSize            = Vector3.zero;


    public void Init( GameObject pTmpObj )
    {
        m_RootGameObject = pTmpObj;
        m_NameLab        = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObject,"NameLab");
        m_DescLab        = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObject,"DescLab");
        m_InfoLab        = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObject,"InfoLab");
        m_InfoLab.Text   = GameDataDB.StrID( ( int )Prototype.StringTable.ID.Temp_No1263 );
        m_IconPosGameObject  = NGUICustomTools.GetGameObject( m_RootGameObject, "IconPos" , true );

        // The IconPos object is only a marker. It is hidden, and its local position and scale are
        // copied so that ShowIcon can place each icon there.
        m_IconPosGameObject.SetActive( false );

        m_IconPos            = m_IconPosGameObject.transform.localPosition;
        m_IconSize            = m_IconPosGameObject.transform.localScale;
        m_QueryInfoBtn   = NGUICustomTools.SetButton( m_RootGameObject, "QueryInfoBtn", OnQueryInfoBtn_Cllick, null, 0, "sound001" );//查询详细信息
        
    }

    public void Release()
    {
        m_RootGameObject = null;
    }

    public void SetVisible( bool bValue )
    {
        m_RootGameObject.SetActive( bValue );
    }

    public void SetGameData( I_GameData pGameData )
    {
        m_TargetGameData = pGameData;
    }

    public GameObject GetGameObject()
    {
        return m_RootGameObject;
    }

    public GameObject GetIconGameObject()
    {
        return m_IconPosGameObject;
    }

    public void ShowInfo( string Name )
    {
        m_NameLab.Text = Name;
        m_DescLab.Text = string.Empty;

        // Both ShowInfo overloads turn the query button back on. A caller that wants it hidden
        // must call ShowQueryIcon(false) afterwards, as the dungeon and friend parts do.
        ShowQueryIcon( true );

    }

    public void ShowInfo( string Name, string Desc )
    {
        m_NameLab.Text = Name;
        m_DescLab.Text = Desc;

        ShowQueryIcon( true );
    }

    public string GetName()
    {
        return m_NameLab.Text;
    }

    public void SetName( string Name )
    {
        m_NameLab.Text = Name;
    }

    public void ShowQueryIcon( bool bValue )
    {
        m_QueryInfoBtn.SetVisible( bValue );
    }

    public void ShowIcon( GameObject IconGameObject )
    {
        // The previous icon is destroyed at once before the new one is attached, so the slot holds
        // at most one icon.
        DestoryIcon();
        m_IconGameObject = IconGameObject;
        NGUICustomTools.AddGameObject( m_RootGameObject, m_IconGameObject, m_IconPos );
        m_IconGameObject.transform.localScale = m_IconSize;
    }

    public void DestoryIcon()
    {
        if( m_IconGameObject != null )
        {
            GameObject.DestroyImmediate( m_IconGameObject );
            m_IconGameObject = null;
        }
    }

    void OnQueryInfoBtn_Cllick(NGUIElement Element, System.Object UserData)
    {
        // SetGameData is the only source of this item; without it, a click just logs a warning.
        if (m_TargetGameData == null)
        {
            Debug.LogWarning( "OnQueryInfoBtn_Cllick:沒有可以顯示的資訊存在" );

            return;
        }
        UI_PackageView.ShowMoreInfo(m_TargetGameData);
    }
}

/*
 * Shows a standalone bar whose single Enter button asks UI_DungeonEnter for the entry
 * confirmation. UI_DungeonEnter shows the bar instead of its title-bar next button for practice,
 * or when the FriendAssist function is closed, and hides it in its own Hide.
 */
using GameFramework;
using UnityEngine;

public class UI_DungeonEnterBar : NGUIChild
{
    const string GUI_PREFAB_PATH = "DungeonEnterBarGUI";
    static UI_DungeonEnterBar _instance;

    UI_DungeonEnterBar()
        : base( GUI_PREFAB_PATH )
    {
    }

    public static UI_DungeonEnterBar Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = new UI_DungeonEnterBar();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if ( IsInitialize() )
        {
            return;
        }
        base.Initialize();

        //綁定下一頁的按鈕
        NGUICustomTools.SetButton( m_BaseGUI, "EnterBtn", OnEnterBtn_Click, null, 0, "sound002" );
        EnalbeFadeEffect( true );
        SetFadeInType_NextPage();
    }

    public override bool OnDeviceReturnBtnPress()
    {
        return false;
    }

    void OnEnterBtn_Click( NGUIElement Element, object UserData )
    {
        UI_DungeonEnter.Instance.AskEnterDungeon();
    }
}

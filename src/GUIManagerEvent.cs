using GameFramework;

/// <summary>
/// GUIManagerEvent
/// GUI管理系統事件
/// </summary>
public class GUIManagerEvent
{
    /// <summary>
    /// Both handlers are empty, so UI and non-UI clicks currently cause no action.
    /// </summary>
    public GUIManagerEvent()
    {
    }

    //UI點擊事件
    public static void MouseClickOnUI(IChildGUI TargetUI)
    {
    }

    //Client端非UI的螢幕點擊事件
    public static void MouseClickNotOnUI()
    {
    }
}

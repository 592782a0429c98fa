/*
 * Wraps one GM command slot. Init finds the ItemButton under the parent, finds that button's Label
 * child and attaches user data to the button. The command is held only as the label text, so
 * SetGMCommand and GetGMCommand share it, and Init must run first.
 */
using UnityEngine;
using GameFramework;

//一個Slot會是GM指令編號+GM指令名稱
public class cUIGMToolSlot
{
    public NGUIButton Button;
    public NGUILabel Label;

    public cUIGMToolSlot()
    {
    }

    public void Init(GameObject GameObjectParent, object UserData)
    {
        //取得2個控制項
        Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent, "ItemButton");
        Label = NGUICustomTools.GetChild<NGUILabel>(Button.GetGameObject(), "Label");

        Button.SetUserData(UserData);
    }

    /// <summary>
    /// 設定這個Slot所代表的GM指令
    /// </summary>
    public void SetGMCommand(string Command)
    {
        Label.Text = Command;
    }    
    
    /// <summary>
    /// 傳回這個Slot所代表的GM指令
    /// </summary>
    public string GetGMCommand()
    {
        return Label.Text;
    }
}

/*
 * Defines the data for one story list row and the row widget that shows and plays it. SetGameData
 * stores the row data. The ENUM_StoryType.Informations ID gets fixed strings 570 and 571; any
 * other ID gets the name and note of its dialogue template, and the row is hidden when no template
 * exists. The play button reads m_StoryInfo: the Informations entry switches the app to the story
 * state with a return to the lobby, and any other ID opens its dialogue.
 */
using System;
using UnityEngine;
using GameFramework;

/// <summary>
/// 故事清單的單格曾起的清單
/// </summary>
public class S_StorySlotInfo : I_GameData
{
    /// <summary>
    /// -1 marks an empty slot, and IsEmpty treats any value at or below -1 as empty.
    /// </summary>
    public int StoryDBFID = -1;

    /// <summary>
    /// 建構子
    /// </summary>
    public S_StorySlotInfo(int StoryDBFID)
    {
        this.StoryDBFID = StoryDBFID;
    }

    public override bool IsEmpty()
    {
        return (StoryDBFID <= -1);
    }
}

/// <summary>
/// 故事清單的單格
/// </summary>
public class cUIStoryListSlot : cUISlotBase
{
    #region IDDefine

    /// <summary>
    /// Keys for the two labels that Init registers in m_TextMapping.
    /// </summary>
    private enum StrID
    {
        StoryName = 0,                                      // 任務名稱
        StoryDesc = 1,                                      // 任務描述
    }

    #endregion

    S_StorySlotInfo m_StoryInfo;                            // 任務資訊 

    public NGUIButton Button;                               // 按鈕
    
    NGUISprite m_IconSprite;                                // 任務類型圖
    C_TextMapping m_TextMapping = new C_TextMapping();      // 用來管控文字
   
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="GameObjectParent">上層</param>
    /// <param name="SlotPos">格子位置指定</param>
    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_SlotPos = SlotPos;
        m_RootGameObj = GameObjectParent;
        Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        m_IconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "IconSprite");
        // The click handler reads m_StoryInfo, so it only logs until SetGameData has stored data;
        // 569 is passed to SetButton unchanged.
        NGUICustomTools.SetButton(GameObjectParent, "PlayStoryBtn", OnPlayStoryBtn_Click, null, 569);

        m_TextMapping.Release();
        m_TextMapping.Register_Label(Button.GetGameObject(), (int)StrID.StoryName, "NameLab");
        m_TextMapping.Register_Label(Button.GetGameObject(), (int)StrID.StoryDesc, "DescLab");
    }

    #region 實作父類別的功能

    /// <summary>
    /// 要求顯示的資料
    /// </summary>
    /// <param name="pGameData"></param>
    public override void SetGameData(I_GameData pGameData)
    {
        SetStoryInfo( pGameData as S_StorySlotInfo);
    }

    /// <summary>
    /// 取得所顯示的資訊
    /// </summary>
    /// <returns></returns>
    public override I_GameData GetGameData()
    {
        return m_StoryInfo;
    }

    #endregion

    private void SetStoryInfo(S_StorySlotInfo pStorySlotInfo)
    {
        // A null input returns before anything is cleared, so the previous text, icon and
        // m_StoryInfo stay as they were.
        if ( pStorySlotInfo == null )
        {
            Debug.LogWarning("要設定的S_StorySlotInfo是空的");
            return;
        }

        m_TextMapping.ClearAllText();
        m_IconSprite.SetSpriteName(string.Empty);
        m_StoryInfo = pStorySlotInfo;


        // 遊戲結尾 , 在這個做結尾
        if ( m_StoryInfo.StoryDBFID == (int)FakeDictionary.ENUM_StoryType.Informations )
        {
            SetVisible(true);
            // Informations is matched by value against StoryDBFID and shown straight from string
            // IDs, with no dialogue lookup.
            m_TextMapping.ShowText((int)StrID.StoryName, 570, true);
            m_TextMapping.ShowText((int)StrID.StoryDesc, 571, true);
            return;
        }

        S_Dialogue_Tmp DialogueTpl = GameDataDB.DialogueDB.GetData(m_StoryInfo.StoryDBFID);
        if ( DialogueTpl == null )
        {
            SetVisible(false);
            Debug.LogWarning("SetStoryInfo:設定的StoryDBID[" + m_StoryInfo.StoryDBFID + "]沒有樣版資料");
            return;
        }

        //顯示
        SetVisible(true);
        m_TextMapping.ShowText((int)StrID.StoryName, DialogueTpl.Name);
        m_TextMapping.ShowText((int)StrID.StoryDesc, DialogueTpl.Note);
    }
    
    #region UI Event
    
    private void OnPlayStoryBtn_Click(NGUIElement Element , System.Object UserData)
    {
        if ( m_StoryInfo == null )
        {
            Debug.LogWarning("OnPlayStoryBtn_Click:故事資訊為空無法播放 ");
            return;
        }

        // 遊戲結局
        if ( m_StoryInfo.StoryDBFID == (int)FakeDictionary.ENUM_StoryType.Informations )
        {
            // The wait overlay and the return-to-lobby flag are set before the state change, which
            // is started through the loading path.
            UI_WaitRespone.Instance.Show();                         // 重獲等待畫面
            UI_StoryBeing.Instance.SetReturnToLobby(true);          // 劇情播完要回到Lobby
            Project1App.instance.ChangeStateByLoading("StoryState");
        }
        else
        {
            // Any other ID opens the dialogue with that StoryDBFID, with true as the second
            // argument.
            UI_Dialogue.Instance.ShowDialogue(m_StoryInfo.StoryDBFID ,  true);
        }
        
    }

    private void PlayStoryScene()
    {
       
    }

    #endregion
}

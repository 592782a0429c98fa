/*
 * Plays the opening story as timed captions read from OpeningStringDB by consecutive ID, starting
 * at 1. Update runs a four-stage cycle for each entry: Start looks the entry up and waits
 * BeginTime, WaitPlaying fades the text into one of three labels, Playing holds it for ShowTime
 * and then fades it out, and End waits half a second before moving to the next ID. The cycle ends
 * when the next ID has no entry, or when the close or device-back button is pressed. Either way
 * the panel hides and the app loads the lobby or login state, chosen by the flag from
 * SetReturnToLobby. Show resets the cycle to the first entry, and a saved flag records whether the
 * story has been seen.
 */
using System.Collections.Generic;
using UnityEngine;

using GameFramework;

//-----------------------------------------------------------
//  UI_StoryBeing.cs
//  開場劇情
//-----------------------------------------------------------
public class UI_StoryBeing : NGUIChild
{
    private const string GUI_PREFAB_PATH = "OpeningGUI"; //檔名:OpeningGUI.prefab

    /// <summary>
    /// Created on first access to Instance and reused after that.
    /// </summary>
    private static UI_StoryBeing _instance = null;

    public enum ENUM_OpeningState
    {
        Null            = 0,
        Start           = 1,   //開始
        WaitPlaying     = 2,    
        Playing         = 3,   //播出中
        End             = 4,    //結束
    }

    /// <summary>
    /// The enum default is Null, which has no case in Update's switch, so nothing plays until Show
    /// sets Start.
    /// </summary>
    private ENUM_OpeningState m_emState;
    /// <summary>
    /// Seconds left in the current stage, counted down by Time.deltaTime on each Update.
    /// </summary>
    private float m_WaitTimer;
    /// <summary>
    /// Holds Label1, Label2 and Label3 in that order, so a story Position of 1 to 3 maps to index
    /// Position - 1.
    /// </summary>
    private List<NGUILabel> m_Labels = new List<NGUILabel>();    
    /// <summary>
    /// The label last filled by ShowStory; HideStory fades this one out.
    /// </summary>
    private NGUILabel m_TargetLabel;
    /// <summary>
    /// Used as the key into OpeningStringDB; the sequence stops at the first ID with no entry.
    /// </summary>
    private int m_NowShowID = 1;    //現在要做什麼動畫
    private bool m_ReturnToLobby; //跳離按鈕是否返回大廳
    #region Constructor & Destructor

    /// <summary>
    /// Private, so instances come only from Instance.
    /// </summary>
    private UI_StoryBeing() : base(GUI_PREFAB_PATH)
    {        
    }

    public static UI_StoryBeing Instance
    {
        get
        {
            if (UI_StoryBeing._instance == null)
            {
                UI_StoryBeing._instance = new UI_StoryBeing();
            }
            return _instance;            
        }
    }
    #endregion
    //=====================================================================
    // Public
    //===================================================================== 

    //-----------------------------------------------------------
    public override void Initialize()
    {
        // Without this guard a second call would look up the labels again and bind the close
        // button a second time.
        if (this.IsInitialize())
        {
            return;
        }
        
        base.Initialize();

        //--- Init Labels
        m_Labels.Clear();
        // The prefab must contain children named Label1 to Label3; a missing one would put a null
        // into m_Labels.
        for (int i = 0; i < 3; ++i)
        {
            NGUILabel label = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, string.Format("Label{0}", i + 1));
            label.Text = string.Empty;
            m_Labels.Add(label);
        }

        //--- Init Close
        NGUICustomTools.SetButton(m_BaseGUI, "CloseBtn", OnCloseBtn_Click, null, 0, "sound002");
    }

    //-----------------------------------------------------------
    public override void ReleaseUI()
    {
        // Drops the label references before the base class releases the GUI they belong to.
        m_Labels.Clear();
        base.ReleaseUI();
    }

    //-----------------------------------------------------------
    public override void Show()
    {
        base.Show();
        
        // Each Show restarts from the first entry, even if an earlier run was cut short.
        m_emState = ENUM_OpeningState.Start;
        m_NowShowID = 1;

        float fBGMVolume = Project1App.instance.GetBGMusicVolume();
        // Music is started only when the player's BGM volume is above zero.
        if (fBGMVolume > 0.0f)
        {
            UI_Opening.PlayMusicOnMainCamera(fBGMVolume);
        }

        UI_WaitRespone.Instance.Hide();
    }

    //-----------------------------------------------------------
    public override bool OnDeviceReturnBtnPress()
    {
        // Skipping hides the panel and changes state at once, with no fade; returning true marks
        // the back press as handled.
        Hide();
        ChageState();

        return true;
    }

    //=====================================================================
    // Public
    //=====================================================================

    public void SetReturnToLobby(bool bValue)
    {
        // Only read when the sequence ends or is skipped, so it must be set before then.
        m_ReturnToLobby = bValue;
    }
    //-----------------------------------------------------------
    public override void Update()
    {
        base.Update();

        // Every stage returns early while its timer is still positive, so at most one stage change
        // happens per frame.
        switch (m_emState)
        {
            case ENUM_OpeningState.Start:
                {
                    //------------------------------
                    // 開始播放劇情
                    //------------------------------
                    S_OpeningString_Tmp tmp = GameDataDB.OpeningStringDB.GetData(m_NowShowID);
                    // With no entry at Start, the state drops to Null and Update stops moving; the
                    // panel stays shown until it is closed.
                    if (tmp == null)
                    {
                        Debug.LogWarning("無法取得開場劇情字串[" + m_NowShowID + "]");
                        m_emState = ENUM_OpeningState.Null;
                        return;
                    }

                    // Example: BeginTime 1.5 leaves a gap of about 1.5 s before the text starts to
                    // fade in.
                    m_WaitTimer = tmp.BeginTime;
                    m_emState = ENUM_OpeningState.WaitPlaying;
                }
                break;

            case ENUM_OpeningState.WaitPlaying:
                {
                    //------------------------------
                    // 開始播放劇情
                    //------------------------------
                    m_WaitTimer -= Time.deltaTime;
                    if (m_WaitTimer > 0.0f)
                    {
                        return;
                    }

                    S_OpeningString_Tmp tmp = GameDataDB.OpeningStringDB.GetData(m_NowShowID);
                    // If the entry is missing here, the state stays WaitPlaying and the lookup is
                    // retried every frame.
                    if (tmp == null)
                    {
                        return;
                    }

                    // Example: ShowTime 3 keeps the text up about 3 s, counted from the start of
                    // its 0.5 s fade-in.
                    m_WaitTimer = tmp.ShowTime;
                    m_emState = ENUM_OpeningState.Playing;

                    ShowStory(tmp);
                }
                break;

            case ENUM_OpeningState.Playing:
                {
                    m_WaitTimer -= Time.deltaTime;
                    if (m_WaitTimer > 0.0f)
                    {
                        //切動畫時間還沒到.等下一次UPDATE
                        return;
                    }

                    HideStory();
                    // Matches the 0.5 s fade-out in HideStory, so the next caption does not start
                    // until this one is gone.
                    m_WaitTimer = 0.5f;
                    m_emState = ENUM_OpeningState.End;
                }
                break;

            case ENUM_OpeningState.End:
                {
                    m_WaitTimer -= Time.deltaTime;
                    if (m_WaitTimer > 0.0f)
                    {
                        //切動畫時間還沒到.等下一次UPDATE
                        return;
                    }

                    // This lookup only decides whether to go on; the Start stage fetches the same
                    // entry again.
                    m_NowShowID++;
                    S_OpeningString_Tmp tmp = GameDataDB.OpeningStringDB.GetData(m_NowShowID);
                    if (tmp != null)
                    {
                        m_emState = ENUM_OpeningState.Start;                        
                    }
                    else
                    {
                        Hide();
                        ChageState();
                    }                    
                }
                break;
        }
    }

    private void ChageState()
    {
        // True loads LobbyState and false loads LoginState, each through the loading screen.
        if (m_ReturnToLobby == true)
            Project1App.instance.ChangeStateByLoading("LobbyState");
        else
            Project1App.instance.ChangeStateByLoading("LoginState");
    }

    //-----------------------------------------------------------
    private void ShowStory(S_OpeningString_Tmp pTmp)
    {        
        //--- 隱藏label
        foreach (NGUILabel label in m_Labels)
        {
            // All three labels are blanked so only the target shows text.
            label.Text = string.Empty;            
        }

        // A Position outside 1 to 3 is logged and replaced with 1, so the text falls back to the
        // first label.
        if (pTmp.Position < 1 || pTmp.Position > 3)
        {
            Debug.LogWarning("開場故事樣版[" + pTmp.GUID + "]中,故事出現的位置設定錯誤[" + pTmp.Position + "]");
            pTmp.Position = 1;
        }

        m_TargetLabel = m_Labels[pTmp.Position - 1];
        if (m_TargetLabel == null)
        {
            Debug.LogWarning("ShowStory無法取得要顯示的Label");
            return;
        }

        m_TargetLabel.Text = pTmp.Story;
        // The alpha starts at 0 and tweens to 1 over 0.5 s.
        m_TargetLabel.SetAlpha(0.0f);

        TweenAlpha.Begin(m_TargetLabel.GetGameObject(), 0.5f, 1.0f);
    }

    //-----------------------------------------------------------
    public void HideStory()
    {
        // The target stays null until ShowStory has run once.
        if (m_TargetLabel == null)
        {
            return;
        }

        // Only the alpha fades to 0 over 0.5 s; the text stays until the next ShowStory clears it.
        TweenAlpha.Begin(m_TargetLabel.GetGameObject(), 0.5f, 0.0f);
    }

    //-----------------------------------------------------------
    public bool HavePlayedBefore()
    {
        // With no system data, the story counts as not yet played.
        GameSystemData data = Project1App.GetGameSystemData();
        if (data == null)
        {
            return false;
        }

        return data.StoryBegin_Played;
    }

    //-----------------------------------------------------------
    public void SetHavePlayed()
    {
        GameSystemData data = Project1App.GetGameSystemData();
        if (data == null)
        {
            return;
        }

        // The flag is set and the app is asked to save its data.
        data.StoryBegin_Played = true;

        Project1App.SaveData();
    }

    #region Event
    //-----------------------------------------------------------
    void OnCloseBtn_Click(NGUIElement Element, object UserData)
    {
        // The close button uses the same path as the device back button.
        Debug.Log("跳過開場");
        OnDeviceReturnBtnPress();
    }

    #endregion

}

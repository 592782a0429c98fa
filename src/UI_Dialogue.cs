/*
 * Plays a chain of dialogue lines from DialogueDB on a singleton NGUI panel. ShowDialogue hides
 * the current screen's UI and calls PlayDialogue, which picks the left, right or middle widgets by
 * the line's Position, queues portrait, effect and text tweens on m_Effect1, and starts them. A
 * line ends when its WaitTime countdown in Update runs out or Next is clicked. EndDialogue then
 * either moves on at once or plays a portrait exit whose callback, EndDialogueEffect, starts the
 * line named by NextID. A NextID of zero or less, a missing template, Skip or the back key all
 * lead to CloseDialogue, which restores the earlier UI and resets the session state.
 */
using UnityEngine;
using GameFramework;

public class UI_Dialogue : NGUIChild
{
    private const string GUI_PREFAB_PATH = "DialogueGUI";

    private static UI_Dialogue _instance;
    /// <summary>
    /// Created lazily through the private constructor on first access, so every caller shares one
    /// panel and its dialogue state.
    /// </summary>
    public static UI_Dialogue Instance
    {
        get
        {

            if (_instance == null)
            {
                _instance = new UI_Dialogue();
            }

            return _instance;
        }
    }

    NGUITexture m_Background;
    NGUISprite m_SharkSprite;
    NGUISprite m_ImageIconLeft;
    NGUISprite m_ImageIconRight;
    NGUISprite m_BackgroundLeft;
    NGUISprite m_BackgroundRight;
    NGUISprite m_BackgroundMiddle;
    NGUISprite m_ClickHereLeft;
    NGUISprite m_ClickHereRight;
    NGUISprite m_ClickHereMiddle;
    NGUILabel m_DialogLeft;
    NGUILabel m_DialogRight;
    NGUILabel m_DialogMiddle;
    NGUILabel m_NameLeft;
    NGUILabel m_NameRight;
    NGUIButton m_NextBtn;
    NGUIButton m_SkipBtn;
    /// <summary>
    /// Curves taken from the left portrait's tweens in Initialize and reused by SetDialogueEffect
    /// for the shake and color effects; they stay null if those tweens are absent.
    /// </summary>
    AnimationCurve m_OrgImageColorAnimtionCurve;
    AnimationCurve m_OrgImagePositionAnimtionCurve;
    /// <summary>
    /// Auto-advance countdown in seconds. Zero or less means idle.
    /// </summary>
    float m_EndTimer;
    /// <summary>
    /// True while a line's exit effect is running; PlayDialogue and EndDialogue return early while
    /// it is set, and EndDialogueEffect and CloseDialogue clear it.
    /// </summary>
    bool m_bWaithFinish;
    /// <summary>
    /// Set by ShowDialogue; when leaving outside a dungeon, CloseDialogue uses it to reopen the
    /// function bar for the story list.
    /// </summary>
    bool m_bCallByStoryList;
    /// <summary>
    /// Widgets of the current line, chosen by Position in PlayDialogue and read later by
    /// CB_ShowFinish; for a middle line the icon and name stay null.
    /// </summary>
    NGUISprite m_pTargetImageIcon;
    NGUILabel m_pDialogueLabel;
    NGUILabel m_pNameLabel;
    NGUISprite m_pBackground;
    NGUISprite m_pClickHere;
    /// <summary>
    /// Template of the line on screen; EndDialogue reads its NextID and ShowName to decide how to
    /// leave it.
    /// </summary>
    S_Dialogue_Tmp m_pDialogueTmp;
    string m_OrgBackGroundSpriteName = string.Empty;
    /// <summary>
    /// Portrait positions saved in Initialize. They are restored before each exit and on every
    /// widget reset, so move effects start from the same place.
    /// </summary>
    Vector3 m_OrgImageLeftPos = Vector3.zero;
    Vector3 m_OrgImageRightPos = Vector3.zero;
    /// <summary>
    /// One effect queue shared by every line; it is cleared at the start and end of each line and
    /// on close, so no tweens carry over.
    /// </summary>
    NGUISlideEffect m_Effect1 = new NGUISlideEffect();
    /// <summary>
    /// Id of the line on screen. It is -1 until the first line plays, and the Next button ignores
    /// clicks until then; EndDialogue and EndDialogueEffect re-read the template by this id.
    /// </summary>
    int m_NowDialogueID = -1;
    /// <summary>
    /// Debounce for the Next button: each PlayDialogue resets it to 0.5 seconds and every Update
    /// counts it down, so a click within half a second of a line starting is ignored.
    /// </summary>
    float m_NextDialogueTimer = 0.5f;
    /// <summary>
    /// Speaker of the previous line. It is set to null on close, so the first line of a session always
    /// resets the widgets.
    /// </summary>
    string m_lastShowName = null;

    //建構式
    UI_Dialogue() :
        base(GUI_PREFAB_PATH)
    {
    }
    //初始化
    public override void Initialize()
    {
        // Guard so repeated calls keep the existing widget references.
        if (IsInitialize())
        {
            return;
        }

        base.Initialize();

        #region 初始化一些NGUI元件

        m_Background = m_BaseGUI.GetChild<NGUITexture>("DialogueBG");
        m_SharkSprite = m_BaseGUI.GetChild<NGUISprite>("SharkSprite");

        m_ImageIconLeft = m_BaseGUI.GetChild<NGUISprite>("ImageIconLeft");
        m_ImageIconRight = m_BaseGUI.GetChild<NGUISprite>("ImageIconRight");

        m_BackgroundLeft = m_BaseGUI.GetChild<NGUISprite>("DialogueLeftBG");
        m_BackgroundRight = m_BaseGUI.GetChild<NGUISprite>("DialogueRightBG");
        m_BackgroundMiddle = m_BaseGUI.GetChild<NGUISprite>("DialogueMiddleBG");

        m_ClickHereLeft = m_BaseGUI.GetChild<NGUISprite>("ClickHereLeft");
        m_ClickHereRight = m_BaseGUI.GetChild<NGUISprite>("ClickHereRight");
        m_ClickHereMiddle = m_BaseGUI.GetChild<NGUISprite>("ClickHereMiddle");

        m_DialogLeft = m_BaseGUI.GetChild<NGUILabel>("DialogueLeftLab");
        m_DialogRight = m_BaseGUI.GetChild<NGUILabel>("DialogueRightLab");
        m_DialogMiddle = m_BaseGUI.GetChild<NGUILabel>("DialogueMiddleLab");
        m_NameLeft = m_BaseGUI.GetChild<NGUILabel>("NameLeftLab");
        m_NameRight = m_BaseGUI.GetChild<NGUILabel>("NameRightLab");

        // The full-screen color overlay stays hidden until a Screen_Color effect shows it.
        m_SharkSprite.SetVisible(false);

        // Next advances the line; Skip closes the whole dialogue whatever line is showing.
        m_NextBtn = m_BaseGUI.SetButton("NextBtn", OnNextBtn_Click, null, 91, "sound002");
        m_SkipBtn = m_BaseGUI.SetButton("SkipBtn", OnSkipFinishBtn_Click, null, 92, "sound002");
        m_BaseGUI.SetButton("DebugBtn", OnDebugBtn_Click, null, 0, string.Empty);

        #endregion

        // Read before any move effect runs; resets and exits move the portraits back to these
        // positions.
        m_OrgImageLeftPos = m_ImageIconLeft.transform.position;
        m_OrgImageRightPos = m_ImageIconRight.transform.position;
        TweenColor tColor = m_ImageIconLeft.GetComponent<TweenColor>();
        if (tColor == null)
        {
            Debug.LogWarning("[" + m_ImageIconLeft.name + "]上沒有TweenColor元件");
        }
        else
        {
            // Only the curve is kept and the component is removed; SetDialogueEffect applies the
            // curve to the color effects.
            this.m_OrgImageColorAnimtionCurve = tColor.animationCurve;
            Object.Destroy(tColor);
        }

        TweenPosition tPosi = m_ImageIconLeft.GetComponent<TweenPosition>();
        if (tPosi == null)
        {
            Debug.LogWarning("[" + m_ImageIconLeft.name + "]上沒有TweenPosition元件");
        }
        else
        {
            this.m_OrgImagePositionAnimtionCurve = tPosi.animationCurve;
            // The position tween is disabled, not removed; its curve drives the portrait shake.
            tPosi.enabled = false;
        }

        // With no app instance, a loader for config and dialogue data is attached so the panel can
        // play lines; with the app, the debug button is removed.
        if (Project1App.instance == null)
        {
            m_BaseGUI.AddComponent<M_LoadDataForDialogueUnitTest>();
        }
        else
        {
            GameObject tObj = m_BaseGUI.GetGameObject("DebugBtn", true);
            GameObject.DestroyImmediate(tObj);
        }
    }
    //釋放
    public override void ReleaseUI()
    {
        base.ReleaseUI();
    }
    //更新
    public override void Update()
    {
        base.Update();

        // Counts down every frame, even while idle, so the Next debounce keeps expiring.
        m_NextDialogueTimer -= Time.deltaTime;
        // While idle the auto-advance timer does not count down.
        if (m_EndTimer <= 0)
        {
            return;
        }

        // Example: a line with WaitTime 3 ends itself about 3 seconds after PlayDialogue unless
        // Next or Skip acts first; EndDialogue then sets the timer back to 0.
        m_EndTimer -= Time.deltaTime;
        if (m_EndTimer <= 0)
        {
            EndDialogue();
        }


    }
    #region 外部呼叫

    //-----------------------------------------------------------------------
    /// <summary>
    /// 顯示對話(外部呼叫)
    /// </summary>
    /// <param name="ID">對話與ID</param>
    /// <param name="bCallByStoryList">判斷對話結束後要回幕間還是關卡</param>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    public void ShowDialogue(int ID, bool bCallByStoryList = false)
    {
        // Inside a dungeon only the dungeon UI is closed; elsewhere every GUI is hidden.
        // CloseDialogue reopens the matching UI.
        if (Project1App.instance.GetCurrentGameState().name == "DungeonState")
        {
            DungeonState.CloseDungeonStateUI(false);
        }
        else
        {
            Project1App.instance.guiManager.HideAllGUI();
        }

        m_bCallByStoryList = bCallByStoryList;
        Show();
        PlayDialogue(ID);
    }

    #endregion

    //-----------------------------------------------------------------------
    /// <summary>
    /// 關掉對話GUI
    /// </summary>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void CloseDialogue()
    {
        // Mirrors ShowDialogue: inside a dungeon the dungeon UI is reopened; elsewhere the lobby
        // UI is, plus the function bar when the dialogue came from the story list.
        if (Project1App.instance.GetCurrentGameState().name == "DungeonState")
        {
            DungeonState.OpenDungeonStateUI(false);
        }
        else
        {
            LobbyState.OpenLobbyStateUI();
            if (m_bCallByStoryList)
            {
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_StoryList.Instance.GetFunction(), true);
            }
        }

        Hide();

        // Effects, the exit flag and the auto-advance timer are reset so the next session starts
        // idle; m_NowDialogueID keeps its value.
        m_Effect1.Clear();
        m_bWaithFinish = false;
        m_EndTimer = 0;

        // Set to null so the next ShowDialogue treats its first speaker as new and resets every
        // widget.
        m_lastShowName = null;
    }

    ///--------------------------------------------------
    /// 當手機後退鍵按下
    ///--------------------------------------------------
    public override bool OnDeviceReturnBtnPress()
    {
        // The back key closes the whole dialogue at once, and true is returned to the caller.
        CloseDialogue();
        return true;
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 開始進行對話處理
    /// </summary>
    /// <param name="ID">對話ID</param>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void PlayDialogue(int ID)
    {
        bool bSpeakSamePerson = false;

        // A new line cannot start while the previous line's exit effect runs; the exit callback
        // starts the next line itself.
        if (m_bWaithFinish)
        {
            Debug.LogWarning("上一段劇情還未結束");
            return;
        }

        m_pDialogueTmp = GameDataDB.DialogueDB.GetData(ID);
        // A missing template ends the session instead of leaving an empty panel.
        if (m_pDialogueTmp == null)
        {
            Debug.LogWarning("PlayDialogue:找不到劇情[" + ID + "]的樣版");
            CloseDialogue();
            return;
        }
        //上次和這次的發話人是不是同一個人
        if (m_pDialogueTmp.ShowName.Equals(m_lastShowName))
        {
            bSpeakSamePerson = true;
        }
        // Both are reset here so the Next debounce restarts and EndDialogue and the Next button
        // look up this line.
        m_NextDialogueTimer = 0.5f;
        m_NowDialogueID = ID;
        //非同一人講話需要重置GUI
        if (!bSpeakSamePerson)
        {
            ResetNGUIElement();
        }

        // State 1 sets the Skip caption; for the last line, the end of this method switches it to
        // state 0.
        SetFuncBtn(1);

        // Tweens left from the previous line are dropped before this line's tweens are queued.
        m_Effect1.Clear();

        //顯示對話背景
        SetBackground(m_pDialogueTmp);

        //顯示對話框
        ENUM_MoveType emMoveType = ENUM_MoveType.Null;

        // Cleared each line so CB_ShowFinish never sees the previous line's widgets; a middle line
        // (Position 2) keeps the portrait and name null.
        m_pTargetImageIcon = null;
        m_pDialogueLabel = null;
        m_pNameLabel = null;
        m_pBackground = null;
        m_pClickHere = null;
        switch (m_pDialogueTmp.Position)
        {
            case 0:
                m_pTargetImageIcon = m_ImageIconLeft;
                m_pDialogueLabel = m_DialogLeft;
                m_pNameLabel = m_NameLeft;
                m_pBackground = m_BackgroundLeft;
                m_pClickHere = m_ClickHereLeft;
                // The left speaker's portrait enters moving left to right and the right speaker's
                // moves right to left; EndDialogue uses the opposite directions for the exit.
                emMoveType = ENUM_MoveType.LtoR;
                break;
            case 1:
                m_pTargetImageIcon = m_ImageIconRight;
                m_pDialogueLabel = m_DialogRight;
                m_pNameLabel = m_NameRight;
                m_pBackground = m_BackgroundRight;
                m_pClickHere = m_ClickHereRight;
                emMoveType = ENUM_MoveType.RtoL;
                break;
            case 2:
                m_pDialogueLabel = m_DialogMiddle;
                m_pBackground = m_BackgroundMiddle;
                m_pClickHere = m_ClickHereMiddle;
                m_pNameLabel = null;
                break;
        }

        #region 處理圖像與氣泡訊息,分成四個部分來顯示 
        //1.顯示說話人的大頭像
        SetImageIcon(m_pTargetImageIcon, m_pDialogueTmp.HeadImage);
        //紀錄目前的Effect群組ID
        int nNowEffectGUID = 1;
        //2.顯示說話人的大頭像的淡入效果
        SetImageIconFadeInEffect(m_pTargetImageIcon, m_pDialogueTmp, emMoveType, ref nNowEffectGUID);
        //3.顯示說話人講話內容及語音
        SetDialogueEffect(m_pTargetImageIcon, m_pDialogueTmp, ref nNowEffectGUID);
        //4.顯示說話人的名字、說話內容和背景淡入效果
        SetNameAndContend(m_pNameLabel, m_pDialogueLabel, m_pBackground, m_pClickHere, m_pDialogueTmp, ref nNowEffectGUID, bSpeakSamePerson);
        // The helpers number group ids upward from 2. Example: a Move entrance with
        // ImageIcon_Shark gives 2 to the portrait, 3 to the shake, and 4 to the name, text,
        // background and click-here. With no effect on a left or right line, the text group is 3.
        // All queued effects start here.
        m_Effect1.RunSlideEffectAll(true);
        #endregion

        #region 處理對白語音

        //播放語音
        if (m_pDialogueTmp.SoundEffect != null && m_pDialogueTmp.SoundEffect.Length > 0)
        {
            // Voice plays only when the template names a sound.
            SoundEffect.PlaySoundEffect(m_pDialogueTmp.SoundEffect, 0f);
        }

        // Starts the auto-advance countdown; a WaitTime of zero or less leaves the line waiting
        // for a click.
        m_EndTimer = m_pDialogueTmp.WaitTime;
        #endregion

        //如果播放完這段劇情後,沒有任何劇情了,需把Skip轉成Finish
        if (m_pDialogueTmp.NextID <= 0)
        {
            // For the last line, the Skip button gets its finishing caption (state 0); Next on
            // this line also closes the dialogue.
            SetFuncBtn(0);
        }
    }
    //-----------------------------------------------------------------------
    /// <summary>
    /// 結束目前對話準備切換下一個對話
    /// </summary>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void EndDialogue()
    {
        // The current line is re-read by id; if it is gone, the dialogue closes.
        S_Dialogue_Tmp NowDialogueTmp = GameDataDB.DialogueDB.GetData(m_NowDialogueID);
        if (NowDialogueTmp == null)
        {
            Debug.LogWarning("EndDialogue:找不到劇情[" + m_NowDialogueID + "]的樣版");
            CloseDialogue();
            return;
        }

        S_Dialogue_Tmp NextDialogueTmp = null;
        // The next template is needed only to compare speakers; an id below 1 means there is no
        // next line.
        if (m_pDialogueTmp.NextID >= 1)
        {
            NextDialogueTmp = GameDataDB.DialogueDB.GetData(m_pDialogueTmp.NextID);
        }

        // Ignores a second end request, from the timer or a click, while an exit is already
        // running.
        if (m_bWaithFinish == true)
        {
            return;
        }

        m_bWaithFinish = true;

        m_Effect1.Clear();

        // Stops the auto-advance so Update cannot call EndDialogue again during the exit.
        m_EndTimer = 0;

        // Before the exit, portraits go back to their saved positions and to white, undoing any
        // shake or color effect of the line.
        m_ImageIconLeft.transform.position = m_OrgImageLeftPos;
        m_ImageIconRight.transform.position = m_OrgImageRightPos;
        m_ImageIconLeft.SetColor(Color.white);
        m_ImageIconRight.SetColor(Color.white);

        NGUISprite pTargetSprite = null;
        NGUILabel pLabel = null;
        NGUILabel pNameLabel = null;
        ENUM_MoveType emMoveType = ENUM_MoveType.Null;
        switch (NowDialogueTmp.Position)
        {
            case 0:
                pTargetSprite = m_ImageIconLeft;
                pLabel = m_DialogLeft;
                pNameLabel = m_NameLeft;
                // Exit directions are the reverse of the entrance directions in PlayDialogue.
                emMoveType = ENUM_MoveType.RtoL;
                break;
            case 1:
                pTargetSprite = m_ImageIconRight;
                pLabel = m_DialogRight;
                pNameLabel = m_NameRight;
                emMoveType = ENUM_MoveType.LtoR;
                break;
            case 2:
                pLabel = m_DialogMiddle;
                pNameLabel = null;
                break;
        }
        if (pNameLabel != null)
        {
            pNameLabel.Text = string.Empty;
        }
        // Name and text are emptied at once; only the portrait gets an exit effect.
        pLabel.Text = string.Empty;

        // If the next line has the same speaker, there is no exit and the next line is chained
        // right away. Otherwise a portrait exit is queued with EndDialogueEffect as its callback.
        // A middle line (no portrait) or an exit type of none chains at once.
        if (NextDialogueTmp != null && m_pDialogueTmp.ShowName.Equals(NextDialogueTmp.ShowName))
        {
            EndDialogueEffect(0);
        }
        else
        {
            //紀錄目前的Effect群組ID
            int NowEffectGUID = 1;
            //顯示說話人的大頭像的淡出效果
            if (!SetImageIconFadeOutEffect(pTargetSprite, NowDialogueTmp, emMoveType, ref NowEffectGUID))
            {
                EndDialogueEffect(0);
            }
            else
            {
                m_Effect1.RunSlideEffectAll(true);
            }
        }
    }
    void EndDialogueEffect(int ID)
    {
        // Reached either directly from EndDialogue or as the callback of the portrait exit queued
        // there.
        S_Dialogue_Tmp NowDialogueTmp = GameDataDB.DialogueDB.GetData(m_NowDialogueID);
        if (NowDialogueTmp == null)
        {
            Debug.LogWarning("EndDialogueEffect:找不到劇情[" + m_NowDialogueID + "]的樣版");
            CloseDialogue();
            return;
        }

        // Must be cleared before PlayDialogue below, which refuses to start while the flag is set.
        m_bWaithFinish = false;



        //NowDialogueTmp已經是最後一個了要離開對話劇情
        if (NowDialogueTmp.NextID <= 0)
        {
            CloseDialogue();
            return;
        }


        // Recorded so PlayDialogue can tell whether the next line keeps the same speaker.
        m_lastShowName = NowDialogueTmp.ShowName;
        PlayDialogue(NowDialogueTmp.NextID);
    }
    //-----------------------------------------------------------------------
    /// <summary>
    /// 根據指定的樣本設置背景
    /// </summary>
    /// <param name="pDialogueTmp">對話的樣本</param>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void SetBackground(S_Dialogue_Tmp pDialogueTmp)
    {
        if (pDialogueTmp == null)
        {
            Debug.LogWarning("傳入空的樣版");
            return;
        }

        string SpriteName = string.Empty;
        // An empty or missing BGImage falls back to DialogueBG00, and textures load from Resources
        // under DialogueTexture/. Example: BGImage Forest loads DialogueTexture/Forest.
        if (pDialogueTmp.BGImage == null || pDialogueTmp.BGImage.Length == 0)
        {
            SpriteName = "DialogueBG00";
        }
        else
        {
            SpriteName = pDialogueTmp.BGImage;
        }

        string strText = "DialogueTexture/" + SpriteName;
        Texture tTexture = Resources.Load(strText) as Texture;
        // If loading fails, the previous background stays on screen.
        if (tTexture == null)
        {
            Debug.LogWarning("無法載入指定的背景圖[" + strText + "]");
            return;
        }

        m_Background.SetTexture(tTexture);
    }

    void HideAllImageIcon()
    {

    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 顯示對應的大頭照圖示,支援動態玩家圖
    /// </summary>
    /// <param name="ImageIcon">顯示圖示的NGUI元件(Sprite)</param>
    /// <param name="SpriteName">圖示的Sprite名稱</param>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void SetImageIcon(NGUISprite ImageIcon, string SpriteName)
    {
        // With no widget (a middle line) or no image name, the portrait stays as ResetNGUIElement
        // or the previous line left it.
        if (ImageIcon == null || SpriteName == null || SpriteName.Length == 0)
        {
            return;
        }

        string SetSpriteName = string.Empty;
        // player, in any letter case, maps to a hero portrait: dialogueicon1_001 when there is no
        // app instance or the hero id is 1, otherwise dialogueicon1_002.
        if (SpriteName.ToLower() == "player")
        {
            SetSpriteName = "dialogueicon1_001";
            if (Project1App.instance != null)
            {
                int herounitID = Project1App.RoleSys().GetNowHeroID();
                if (herounitID == 1)
                {
                    SetSpriteName = "dialogueicon1_001";
                }
                else
                {
                    SetSpriteName = "dialogueicon1_002";
                }
            }
        }
        else
        {
            SetSpriteName = SpriteName;
        }

        // The atlas prefab is named after the sprite, and the sprite inside it carries an org
        // suffix. Example: Boss loads DialogueTexture/Boss and shows sprite Bossorg.
        UIAtlas tAtlas = this.GetUIAtlas(SetSpriteName);
        if (tAtlas == null)
        {
            Debug.LogWarning("[" + SetSpriteName + "]的Altas不存在");
            return;
        }

        // The portrait is made visible only after the atlas loads; on failure it keeps its earlier
        // state.
        ImageIcon.SetVisible(true);
        ImageIcon.SetImage(tAtlas, SetSpriteName + "org");
    }

    /// <summary>
    /// Loads DialogueTexture/ plus the name as a GameObject from Resources and returns its UIAtlas
    /// component, or null with a warning when nothing loads.
    /// </summary>
    UIAtlas GetUIAtlas(string SetSpriteName)
    {
        string strText = "DialogueTexture/" + SetSpriteName;
        GameObject tObj = Resources.Load(strText) as GameObject;
        if (tObj == null)
        {
            Debug.LogWarning("無法載入資源[" + strText + "]");
            return null;
        }
        return tObj.GetComponent<UIAtlas>();
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 根據淡入效果,來開始顯示說話人的大頭照
    /// </summary>
    /// <param name="pTargetSprite">對話獲得大頭照的NGUI元件(Sprite)</param>
    /// <param name="pDialogueTmp">對話的樣本</param>
    /// <param name="emMoveType">縮放動畫的類型(大頭貼從左到右淡入)</param>
    /// <param name="NowID">傳出的動畫開始中第幾個效果ID</param>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void SetImageIconFadeInEffect(NGUISprite pTargetSprite, S_Dialogue_Tmp pDialogueTmp, ENUM_MoveType emMoveType, ref int NowID)
    {
        // Middle lines pass a null sprite, so they get no portrait entrance and NowID is not
        // advanced.
        if (pTargetSprite == null || pDialogueTmp == null)
        {
            return;
        }

        switch (pDialogueTmp.emHeadImageFadeInType)
        {
            //大頭照的進場方式是縮放
            case ENUM_FadeInType.Move:
                m_Effect1.AddMoveIn(++NowID, m_BaseGUI, pTargetSprite.name, emMoveType, 1000f, pDialogueTmp.FadeInParam,
                    0f, true, UITweener.Method.EaseInOut, string.Empty);
                break;
            //大頭照的進場方式是淡入
            case ENUM_FadeInType.Fade:
                m_Effect1.AddAlpha(++NowID, m_BaseGUI, pTargetSprite.name, 0.0f, 1f, pDialogueTmp.FadeInParam,
                    0f, true, UITweener.Method.EaseInOut, string.Empty);
                break;
            //大頭照的進場方式是無
            default:
                // With no entrance type, an alpha tween from 1 to 1 over 0.01 seconds is still
                // queued; the portrait stays fully opaque and the tween still takes a group id.
                m_Effect1.AddAlpha(++NowID, m_BaseGUI, pTargetSprite.name, 1.0f, 1f, 0.01f,
                    0f, true, UITweener.Method.EaseInOut, string.Empty);
                break;
        }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 根據淡出效果,來設置說話人的大頭照的淡出方式
    /// </summary>
    /// <param name="pTargetSprite">對話獲得大頭照的NGUI元件(Sprite)</param>
    /// <param name="pDialogueTmp">對話的樣本</param>
    /// <param name="emMoveType">縮放動畫的類型(大頭貼從左到右淡出)</param>
    /// <param name="NowID">傳出的動畫開始中第幾個效果ID</param>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    bool SetImageIconFadeOutEffect(NGUISprite pTargetSprite, S_Dialogue_Tmp pDialogueTmp, ENUM_MoveType emMoveType, ref int NowID)
    {
        // The result tells EndDialogue whether a callback will chain the next line. It is true
        // only when a Move or Fade exit was queued with EndDialogueEffect as its callback; with no
        // exit type, the portrait is hidden at once and false makes the caller chain directly.
        if (pTargetSprite == null || pDialogueTmp == null)
        {
            return false;
        }

        switch (pDialogueTmp.emHeadImageFadeOutType)
        {
            //大頭照的退場方式是縮放
            case ENUM_FadeInType.Move:
                m_Effect1.AddMoveOut(++NowID, m_BaseGUI, pTargetSprite.name, emMoveType, 1000f, pDialogueTmp.FadeOutParam, 0f, true,
                    @UITweener.Method.EaseInOut, string.Empty, EndDialogueEffect);
                return true;
            //大頭照的退場方式是淡出
            case ENUM_FadeInType.Fade:
                m_Effect1.AddAlpha(++NowID, m_BaseGUI, pTargetSprite.name, 1.0f, 0f, pDialogueTmp.FadeOutParam, 0f, true,
                    @UITweener.Method.EaseInOut, string.Empty, EndDialogueEffect);
                return true;
            //大頭照的退場方式是無
            default:
                pTargetSprite.SetVisible(false);
                return false;
        }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 根據指定的論述特效類型,來播放對應特效
    /// </summary>
    /// <param name="pTargetSprite">對話獲得大頭照的NGUI元件(Sprite)</param>
    /// <param name="pDialogueTmp">對話的樣本</param>
    /// <param name="NowID">傳出的動畫開始中第幾個效果ID</param>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void SetDialogueEffect(NGUISprite pTargetSprite, S_Dialogue_Tmp pDialogueTmp, ref int NowID)
    {
        if (pDialogueTmp == null)
        {
            return;
        }

        // The first pass adjusts data: a shake with no duration gets 1 written into the template's
        // own fEffectParam_Time, and the color cases need nothing.
        switch (pDialogueTmp.emEffectType)
        {
            case ENUM_DialogueEffect.ImageIcon_Shark:
            case ENUM_DialogueEffect.Screen_Shark:
                if (pDialogueTmp.fEffectParam_Time <= 0)
                {
                    Debug.LogWarning("SetDialogueEffect:劇情[" + pDialogueTmp.GUID + "]設定特效為震動方式,但沒有指定震動的時間");
                    pDialogueTmp.fEffectParam_Time = 1f;
                }
                break;
            case ENUM_DialogueEffect.ImageIcon_Color:
            case ENUM_DialogueEffect.Screen_Color:
                break;
        }

        switch (pDialogueTmp.emEffectType)
        {
            //對話者的大頭圖片震動
            case ENUM_DialogueEffect.ImageIcon_Shark:
                // Portrait effects are skipped for middle lines, which have no portrait; NowID is
                // then left unchanged.
                if (pTargetSprite == null)
                {
                    break;
                }
                m_Effect1.AddMoveIn(++NowID, m_BaseGUI, pTargetSprite.name, ENUM_MoveType.LtoR, 10, pDialogueTmp.fEffectParam_Time,
                    0f, true, UITweener.Method.EaseInOut, string.Empty);
                // SetAnimationCurve uses NowID, which the Add call just advanced, so it targets
                // the effect queued on the line above.
                m_Effect1.SetAnimationCurve(NowID, m_OrgImagePositionAnimtionCurve);
                break;
            //對話者的大頭圖片變色
            case ENUM_DialogueEffect.ImageIcon_Color:
                if (pTargetSprite == null)
                {
                    break;
                }
                m_Effect1.AddColor(++NowID, m_BaseGUI, pTargetSprite.name, Color.white, pDialogueTmp.fEffectParam_Color, 0.4f,
                    0f, true, UITweener.Method.EaseInOut, string.Empty);
                m_Effect1.SetAnimationCurve(NowID, m_OrgImageColorAnimtionCurve);
                break;
            //Screen震動
            case ENUM_DialogueEffect.Screen_Shark:
                m_Effect1.AddShake(++NowID, m_BaseGUI, m_BaseGUI.name, new Vector3(0.05f, 0.05f, 0f), pDialogueTmp.fEffectParam_Time,
                    0f, true, UITweener.Method.EaseInOut, string.Empty);
                break;
            //FullScreen變色
            case ENUM_DialogueEffect.Screen_Color:
                // The overlay is made visible here and hidden again by CB_EndFullScreenShark. The
                // tween runs between the configured color at alpha 0.5 and the same color at alpha
                // 0, and the 0.5 alpha is written back into the template.
                m_SharkSprite.SetVisible(true);
                Color EndColor = pDialogueTmp.fEffectParam_Color;
                EndColor.a = 0;
                pDialogueTmp.fEffectParam_Color.a = 0.5f;
                m_Effect1.AddColor(++NowID, m_BaseGUI, m_SharkSprite.name, EndColor, pDialogueTmp.fEffectParam_Color, 0.4f,
                    0f, true, UITweener.Method.EaseInOut, string.Empty, CB_EndFullScreenShark);
                m_Effect1.SetAnimationCurve(NowID, m_OrgImageColorAnimtionCurve);
                break;
            //無特效
            case ENUM_DialogueEffect.Null:
                // With no effect, only a middle line queues anything: a 0.1-second linear move on
                // the root GUI.
                if (pDialogueTmp.Position == 2)
                {
                    m_Effect1.AddMoveIn(++NowID, m_BaseGUI, m_BaseGUI.name, ENUM_MoveType.DtoU, 0f, 0.1f,
                        0f, true, UITweener.Method.Linear, string.Empty);
                }
                break;
        }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 根據指定的對話樣本來設置說話人的名字和說話內容,並開始執行出現動畫
    /// </summary>
    /// <param name="pNameLabel">顯示說話者名字的NGUI(Label)</param>
    /// <param name="pDialogueLabel">用來顯示說話內容的NGUI(Label)</param>
    /// <param name="pBackground">說話人的背景NGUI,當UnitTest時需啟動這個來判斷</param>
    /// <param name="pDialogueTmp">對話的樣本</param>
    /// <param name="NowID">傳出的動畫開始中第幾個效果ID</param>
    /// <param name="samePerson">判斷是否為連續講話</param>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    public void SetNameAndContend(NGUILabel pNameLabel, NGUILabel pDialogueLabel, NGUISprite pBackground, NGUISprite pClickHere, S_Dialogue_Tmp pDialogueTmp,
        ref int NowID, bool samePerson)
    {
        // One id is shared by the name text, the speech text, the background fade and the
        // click-here fade, so they form one group numbered after the portrait and dialogue
        // effects.
        NowID++;

        if (pNameLabel != null)
        {
            pNameLabel.Text = pDialogueTmp.ShowName;
            // A continuing speaker keeps the name, background and click-here already on screen;
            // the name label's text is still updated, and only the speech text is queued again.
            if (!samePerson)
            {
                pNameLabel.SetVisible(true);
                m_Effect1.AddText(NowID, m_BaseGUI, pNameLabel.name, pDialogueTmp.ShowName, 1f, 0f, false, string.Empty);
            }
        }

        pDialogueLabel.SetVisible(true);
        m_Effect1.AddText(NowID, m_BaseGUI, pDialogueLabel.name, pDialogueTmp.SpeechContent, 1f, 0f, false, string.Empty);
        // After its text effect is queued, the label is renamed to its parent's name plus
        // Label_GUID_ and the line's GUID. Example: parent DialogueLeft and GUID 12 give
        // DialogueLeftLabel_GUID_12.
        pDialogueLabel.name = string.Format("{0}Label_GUID_{1}", pDialogueLabel.transform.parent.name, pDialogueTmp.GUID);

        //設置顯示對話框的背景效果
        if (!samePerson)
        {
            // Made visible only while the fade is queued, then hidden; CB_ShowFinish, the callback
            // of the click-here fade, forces the background visible again.
            pBackground.SetVisible(true);
            m_Effect1.AddAlpha(NowID, m_BaseGUI, pBackground.name, 0.0f, 1f, 0.2f, 0.0f, false, UITweener.Method.Linear, string.Empty);
            pBackground.SetVisible(false);
        }

        if (!samePerson)
        {
            pClickHere.SetVisible(true);
            m_Effect1.AddAlpha(NowID, m_BaseGUI, pClickHere.name, 0f, 1f, 0.2f, 0.0f, false, UITweener.Method.Linear, string.Empty, CB_ShowFinish);
            pClickHere.SetVisible(false);
        }

    }

    void CB_ShowFinish(int ID)
    {
        // Callback of the click-here fade in SetNameAndContend, which is queued only for a new
        // speaker; it uses the widgets PlayDialogue picked for the current line.
        if (m_pBackground == null)
        {
            return;
        }

        //需要強制顯示對話框背景
        if (!m_pBackground.GetVisible())
        {
            m_pBackground.SetVisible(true);
        }

        if (m_pDialogueLabel == null)
        {
            return;
        }

        //需要強制顯示對話框
        if (!m_pDialogueLabel.GetVisible())
        {
            Debug.LogWarning("沒有正確出現對話");
            m_pDialogueLabel.SetVisible(true);
        }
        //與需要強制設置對話框內容
        if (m_pDialogueLabel.Text.Length == 0)
        {
            // An empty label is filled directly with the template's speech content, so the text
            // shows even if its text effect did not set it.
            Debug.LogWarning("沒有正確出現對話內容");
            m_pDialogueLabel.Text = m_pDialogueTmp.SpeechContent;
        }
    }


    public void CB_EndFullScreenShark(int ID)
    {
        // Callback of the Screen_Color flash; hides the overlay again.
        m_SharkSprite.SetVisible(false);
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 重置Dialogue所有NGUI的屬性
    /// </summary>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void ResetNGUIElement()
    {
        // Called by PlayDialogue only when the speaker changes. Everything goes back to hidden,
        // white and empty, with portraits at their saved positions; the effects queued for the
        // line show backgrounds and labels again.
        m_ImageIconLeft.transform.position = m_OrgImageLeftPos;
        m_ImageIconRight.transform.position = m_OrgImageRightPos;
        m_ImageIconLeft.SetVisible(false);
        m_ImageIconRight.SetVisible(false);

        m_BackgroundLeft.SetVisible(false);
        m_BackgroundRight.SetVisible(false);
        m_BackgroundMiddle.SetVisible(false);

        m_ClickHereLeft.SetVisible(false);
        m_ClickHereRight.SetVisible(false);
        m_ClickHereMiddle.SetVisible(false);

        m_ImageIconLeft.SetColor(Color.white);
        m_ImageIconRight.SetColor(Color.white);

        m_SharkSprite.SetColor(Color.white);
        m_SharkSprite.SetVisible(false);

        m_DialogLeft.Text = string.Empty;
        m_DialogRight.Text = string.Empty;
        m_DialogMiddle.Text = string.Empty;

        m_NameLeft.Text = string.Empty;
        m_NameRight.Text = string.Empty;
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 設定功能按鈕的狀態
    /// </summary>
    /// <param name="State">狀態</param>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void SetFuncBtn(int State)
    {
        // Both buttons are shown in either state. State 0 sets the Skip text to string id 90 and
        // state 1 to string id 92; any other value keeps the current text.
        m_NextBtn.SetVisible(true);
        m_SkipBtn.SetVisible(true);

        switch (State)
        {
            case 0:
                m_SkipBtn.Text = GameDataDB.StrID(90);
                break;

            case 1:
                m_SkipBtn.Text = GameDataDB.StrID(92);
                break;
        }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 點到跳過按鈕後觸發
    /// </summary>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void OnSkipFinishBtn_Click(NGUIElement Element, object UserData)
    {
        // Skip and Finish share this handler; both close the dialogue at once.
        CloseDialogue();
    }

    void OnNextBtn_Click(NGUIElement Element, object UserData)
    {
        // No line has played yet (the id starts at -1), so clicks do nothing.
        if (m_NowDialogueID <= 0)
        {
            return;
        }

        S_Dialogue_Tmp tSample = GameDataDB.DialogueDB.GetData(m_NowDialogueID);
        if (tSample == null)
        {
            CloseDialogue();
            return;
        }

        // On the last line, Next closes the dialogue at once, with no exit effect.
        if (tSample.NextID <= 0)
        {
            CloseDialogue();
            return;
        }

        // Clicks within 0.5 seconds of a line starting are dropped. Example: a click 0.3 seconds
        // in leaves the timer at 0.2, so it is ignored.
        if (m_NextDialogueTimer <= 0)
        {
            EndDialogue();
        }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 按下測試用的按鈕後觸發
    /// </summary>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    void OnDebugBtn_Click(NGUIElement Element, object UserData)
    {
        Debug.Log("OnDebugBtn_Click");
        Show();
        PlayDialogue(3);
    }

}

/*
 * Plays the opening screen. A lazily created singleton panel is built from the OpeningGUI prefab,
 * and on first initialization it strips three labels and a board background. On show it plays the
 * main camera's clip and hides the other logos. Each Update counts a 16-second timer down. When
 * the timer runs out, or the close or device return button is pressed, EndOpening hides the panel
 * and switches the app state: to the story state on the first run, and to the login state after
 * that.
 */
using UnityEngine;

using GameFramework;

public class UI_Opening : NGUIChild
{
    private const string GUI_PREFAB_PATH = "OpeningGUI";
    private const float MAX_TIMER = 16f;
    //-------------------------------------

    private static UI_Opening _instance;
    private float m_Timer = MAX_TIMER;
    //-------------------------------------

    private UI_Opening()
        : base(GUI_PREFAB_PATH)
    { }

    //-------------------------------------

    public static UI_Opening Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_Opening();
            }
            return _instance;
        }
    }
    //=====================================

    public override void Initialize()
    {
        // Initialize can be called more than once, but this guard means the destroy calls below
        // run only once per panel instance.
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();


        // i + 1 gives the 1-based child names Label1, Label2 and Label3. DestroyImmediate removes
        // them, and the board below, at once rather than at the end of the frame.
        for (int i = 0; i < 3; ++i)
        {
            NGUILabel pLab = m_BaseGUI.GetChild<NGUILabel>(string.Format("Label{0}", i + 1));
            GameObject.DestroyImmediate(pLab.GetGameObject());
        }

        GameObject pBoard = m_BaseGUI.GetGameObject("BoardBackground", true);
        GameObject.DestroyImmediate(pBoard);


        // Both the close button and the device return button end the opening early through
        // OnDeviceReturnBtnPress.
        m_BaseGUI.SetButton("CloseBtn", OnCloseBtn_Click, null, 0, "sound002");        
    }

    /// <summary>
    /// 播放開場
    /// </summary>
    public override void Show()
    {
        base.Show();
        // Resetting here lets each showing play the full 16 seconds again, even after an earlier
        // run has driven the timer to zero.
        m_Timer = MAX_TIMER;

        float Volume = Project1App.instance.GetBGMusicVolume();
        // A volume of 0 (muted) skips playback entirely, including the camera lookup.
        if (Volume > 0)
        {
            PlayMusicOnMainCamera(Volume);
        }


        // This runs after base.Show. GameObject.Find only returns active objects, so the logos are
        // searched while the panel is showing.
        CheckOpeningLogo();
    }

    private void CheckOpeningLogo()
    {
        // Every logo except the one named by the packing info is hidden. GameObject.Find returns
        // only active objects, so a logo already hidden by an earlier showing is skipped.
        string[] GUINames = {"opening_logo_tw", "opening_logo_cn", "opening_logo_en"};

        S_PackingInfo sPackingInfo = PackingInfoMgr.GetNowPackingInfo();


        int Count = GUINames.Length;
        for (int i = 0; i < Count; ++i)
        {
            //目前的語言, 不需要隱藏
            if(sPackingInfo.OpeningLogo == GUINames[i])
            {
                continue;
            }

            //找到廠商標誌, 將其隱藏
            GameObject pOpeningGUI = GameObject.Find(GUINames[i]);
            if (pOpeningGUI != null)
            {
                pOpeningGUI.SetActive(false);
            }
        }
    }

    public override bool OnDeviceReturnBtnPress()
    {
        EndOpening();
        // The opening ends immediately, whatever time is left, and the method always returns true.
        return true;
    }
    //-------------------------------------

    public static void PlayMusicOnMainCamera(float Volume)
    {
        // Plays the clip assigned to the main camera's AudioSource through SoundEffect at the
        // given volume, rather than calling Play on that source. A missing camera, AudioSource or
        // clip logs a warning and plays nothing.
        Camera pCamera = Camera.main;
        if (pCamera == null)
        {
            Debug.LogWarning("PlayMusicOnMainCamera:捉不到Cameras");
            return;
        }


        AudioSource pMusicSource = pCamera.GetComponent<AudioSource>();
        if (pMusicSource == null)
        {
            Debug.LogWarning("PlayMusicOnMainCamera:Camera上面沒有AudioSource");
            return;
        }


        AudioClip pOpeningClip = pMusicSource.clip;
        if (pOpeningClip == null)
        {
            Debug.LogWarning("PlayMusicOnMainCamera:AudioSource上面沒有Clip");
            return;
        }


        SoundEffect.PlaySoundClip(pOpeningClip, Volume);
    }

    /// <summary>
    /// 更新開場
    /// </summary>
    public override void Update()
    {
        base.Update();

        // Once the timer reaches zero it stays there, so EndOpening fires only once per showing.
        // At 60 fps (deltaTime about 0.0167) that is roughly 960 frames.
        if (m_Timer <= 0)
        {
            return;
        }

        m_Timer -= Time.deltaTime;
        if (m_Timer <= 0)
        {
            EndOpening();
        }
    }

    //-------------------------------------

    private void EndOpening()
    {
        this.Hide();

        // SetHavePlayed runs before the state change, so the story state is chosen only the first
        // time. Every later opening goes to the login state.
        if (!UI_StoryBeing.Instance.HavePlayedBefore())
        {
            UI_StoryBeing.Instance.SetHavePlayed();

            //首次: 先播放故事
            Project1App.instance.ChangeStateByLoading("StoryState");
        }
        else
        {
            //非首次: 進入登入畫面
            Project1App.instance.ChangeStateByLoading("LoginState");
        }
    }
    //-------------------------------------

    private void OnCloseBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }
    //-------------------------------------
}

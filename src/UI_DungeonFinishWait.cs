using UnityEngine;
using GameFramework;

/// <summary>
/// Cover shown when a dungeon or a pet PVP match is over, while the client waits for the server's
/// result. It blocks the device back button and the pause screen, and closes itself when the
/// dungeon score screen opens; a scene change releases it otherwise.
/// </summary>
public class UI_DungeonFinishWait : NGUIChild
{
    private const string GUI_PREFAB_PATH = "DungeonFinishWaitGUI";

    private static UI_DungeonFinishWait _instance = null;

    private NGUILabel m_WaitLab = null;
    private bool m_bWaitDungeonScore = false;

    private UI_DungeonFinishWait() : base(GUI_PREFAB_PATH) { }

    public static UI_DungeonFinishWait Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_DungeonFinishWait();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize()) { return; }

        base.Initialize();

        m_WaitLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "WaitLab");
        Hide();
    }

    /// <summary>
    /// bWaitDungeonScore: a dungeon was cleared, the score screen follows.
    /// bWaitPetPVP: a pet PVP match ended; the server's result leaves the dungeon scene.
    /// </summary>
    public void ShowWaitFinish(bool bWaitDungeonScore, bool bWaitPetPVP)
    {
        m_bWaitDungeonScore = bWaitDungeonScore;

        Show();

        m_WaitLab.Text = GameDataDB.StrID(76);
    }

    public override void Hide()
    {
        m_bWaitDungeonScore = false;

        base.Hide();
    }

    public override bool OnDeviceReturnBtnPress()
    {
        return IsVisible();
    }

    public override void Update()
    {
        if (!IsInitialize() || !IsVisible()) { return; }

        if (m_bWaitDungeonScore && UI_DungeonScore.Instance.IsVisible())
        {
            Hide();
        }
    }
}

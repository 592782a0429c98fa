/*
 * Shows the friend menu board and opens the matching friend screen for each tile.
 * CreateBoardSlotData adds up to four tiles, and the social-friend tile is left out when the
 * operator type contains any of three substrings. Tiles that open UI_FriendList first check
 * whether that screen is initialized. If not, a wait indicator is shown and the request runs
 * through a short-delay coroutine; otherwise it runs at once. On both paths the callback hides the
 * indicator.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_FriendMain : UI_IBoardView
{
    private const string GUI_PREFAB_PATH = "";
    private static UI_FriendMain _instance = null;

    private UI_FriendMain() :
        base(string.Empty)
    { }

    public static UI_FriendMain Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_FriendMain();
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();
    }

    protected override void CreateBoardSlotData()
    {
        // Tiles are added in the order social, game, ID search, applications. That makes the
        // applications tile index 3 when the social tile exists and index 2 when it does not.
        if (C_ResourceControl.NowOperatorType.IndexOf("QH") < 0 &&
            C_ResourceControl.NowOperatorType.IndexOf("4399") < 0 &&
            C_ResourceControl.NowOperatorType.IndexOf("9U") < 0)
            CreateSlotData(813, 817,
                "BoardBase_Icon25",
                OnSocialFriend_Click, null);

        CreateSlotData(814, 818,
                "BoardBase_Icon26",
                OnGameFriend_Click, null);

        CreateSlotData(815, 819,
            "BoardBase_Icon27",
            OnIDSearch_Click, null);

        CreateSlotData(816, 820,
            "BoardBase_Icon28",
            OnApplyViewer_Click, null);
    }


    public override void Show()
    {
        base.Show();

        // When friend applications are pending, the applications tile gets the new-item icon; the
        // same operator check as CreateBoardSlotData picks its index.
        if (Project1App.instance.FriendSys.GetApplyFriendCount() > 0)
        {
            bool socialShown = C_ResourceControl.NowOperatorType.IndexOf("QH") < 0 &&
                C_ResourceControl.NowOperatorType.IndexOf("4399") < 0 &&
                C_ResourceControl.NowOperatorType.IndexOf("9U") < 0;
            m_BoardView.SetSlot_NewIconName(socialShown ? 3 : 2, "BoardBase_IconNew");
        }
    }

    private void OnSocialFriend_Click(NGUIElement Element, object UserData)
    {
        if (!UI_FriendList.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            // The callback runs after a 0.01-second delay; the empty argument list is not read by
            // the callback.
            Project1App.instance.StartCoroutineForCommon(
                ForCB_SocialFriend_Click, new List<object>(), 0.01f);
        }
        else
        {
            ForCB_SocialFriend_Click(new List<object>());
        }
    }

    private void ForCB_SocialFriend_Click(List<object> parms)
    {
        UI_FriendList.Instance.SetShowFrienList(ENUM_FriendListType.SocialFriend,
            GetFunction());
        // Hiding here also covers the immediate path, where the indicator was never shown.
        UI_WaitRespone.Instance.Hide();
    }

    private void OnGameFriend_Click(NGUIElement Element, object UserData)
    {
        if (!UI_FriendList.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(
              ForCB_GameFriend_Click, new List<object>(), 0.01f);
        }
        else
        {
            ForCB_GameFriend_Click(new List<object>());
        }
    }

    private void ForCB_GameFriend_Click(List<object> parms)
    {
        UI_FriendList.Instance.SetShowFrienList(ENUM_FriendListType.Game, GetFunction());
        UI_WaitRespone.Instance.Hide();
    }

    private void OnIDSearch_Click(NGUIElement Element, object UserData)
    {
        // ID search does not go through UI_FriendList, so it needs no initialization check.
        UI_FriendQuery.Instance.SetShowFriendQuery();
    }

    private void OnApplyViewer_Click(NGUIElement Element, object UserData)
    {
        if (!UI_FriendList.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(
              ForCB_ApplyViewer_Click, new List<object>(), 0.01f);
        }
        else
        {
            ForCB_ApplyViewer_Click(new List<object>());
        }
    }

    private void ForCB_ApplyViewer_Click(List<object> parms)
    {
        UI_FriendList.Instance.SetShowFrienList(ENUM_FriendListType.ApplyToFriend,
            GetFunction());
        UI_WaitRespone.Instance.Hide();
    }

}

/*
 * Shows a singleton popup with one role's details and an OK button that sends a friend
 * application, stepping through a queue of candidates. AskAddFriend_AfterDungeonFinish gathers the
 * dungeon helper and PVP opponent who aren't yet friends. SetShowFriendsInfo shows the first of
 * them and keeps the rest in m_pRoleDatas. Cancel, or closing the "already a friend" notice, calls
 * CheckNext, which shows the next candidate or hides the box. Once the queue is empty in
 * DungeonState, CheckNext lets the dungeon reward flow continue. Show locks buttons globally and
 * Hide releases the lock.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;
using DG.Tweening;

public class UI_FriendInfo : NGUIChild
{
    private const string GUI_PREFAB_PATH = "FriendInfoBoxGUI";

    /// <summary>
    /// Created lazily by Instance through the private constructor, so one popup is shared by every
    /// caller.
    /// </summary>
    private static UI_FriendInfo _instance = null;

    private UI_FriendInfo()
        : base(GUI_PREFAB_PATH)
    {
    }

    public static UI_FriendInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_FriendInfo();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        // Returns early so child lookups, button bindings and the cloned data view slot aren't set
        // up a second time.
        if (IsInitialize())
            return;

        base.Initialize();

        m_FriendName = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "FriendNameLab");

        NGUICustomTools.SetLabel(m_BaseGUI, "TitleLab", 837);

        // Show calls NGUIButton.SetLockButton(true), so both buttons are registered with the
        // ignore-lock variant.
        NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "OkBtn", OnOkBtn_Click, null, 50, "sound002");
        NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "CancelBtn", OnCancelBtn_Click, null, 51, "sound002");

        m_GameDataViewSlot = UI_GameDataView.Instance.CloneGameDataViewSlot(m_BaseGUI, new Vector3(6.35f, 44.16f, 0f));

        EnalbeFadeEffect(true);
        SetFadeInType(ENUM_UIFadeType.ScaleIn);
    }

    public override void Show()
    {
        base.Show();

        // Paired with the unlock in Hide; the lock stays on for as long as the box is visible.
        NGUIButton.SetLockButton(true);
        SoundEffect.PlaySoundEffect("sound004", 0f);

        Project1App.instance.PetWeaponSys.ClearPetGameObjectSprite();
    }

    public override void Hide()
    {
        base.Hide();

        NGUIButton.SetLockButton(false);
    }

    public void SetShowFriendInfo(S_RolePVPQueryData pRoleData)
    {
        m_pRoleData = pRoleData;

        // The null is still stored first, so a later OK click on this state returns without
        // acting.
        if (m_pRoleData == null)
        {
            Debug.LogWarning("SetShowFriendInfo:顯示的角色資訊為空");
            return;
        }

        Show();

        m_FriendName.Text = m_pRoleData.RoleName;

        ShowRoleInfoInGameDataView();
    }

    public void SetShowFriendsInfo(List<S_RolePVPQueryData> pRoleDatas)
    {
        // The list must not be null. With one entry, m_pRoleDatas is left untouched, so any
        // earlier queue survives.
        if (pRoleDatas.Count == 0)
        {
            Debug.LogWarning("SetShowFriendsInfo:顯示的角色資訊為空");
            return;
        }
        else if (pRoleDatas.Count == 1)
        {
            SetShowFriendInfo(pRoleDatas[0]);
        }
        else
        {
            SetShowFriendInfo(pRoleDatas[0]);
            // The caller's list becomes the queue by reference and is shortened in place. For
            // example, [A,B,C] shows A and leaves [B,C].
            pRoleDatas.RemoveAt(0);
            m_pRoleDatas = pRoleDatas;
        }
    }

    public bool CheckNext()
    {
        // An empty queue ends the sequence. In DungeonState the reward UI is told to move to its
        // next step.
        if (m_pRoleDatas.Count == 0)
        {
            Hide();

            if (Project1App.instance.GetCurrentGameState().name == "DungeonState")
                UI_DungeonReward.Instance.CheckNextStep();

            return false;
        }
        else
        {
            SetShowFriendInfo(m_pRoleDatas[0]);
            m_pRoleDatas.RemoveAt(0);
            return true;
        }
    }

    private void ShowRoleInfoInGameDataView()
    {
        S_FriendData FriendData = new S_FriendData();

        FriendData.SetGameFriend(m_pRoleData.AccountName);
        FriendData.SetRolePVPQueryData(m_pRoleData);
        FriendData.bShowOnFriendQueryUI = true;
        // Only marked this way while the current game state is DungeonState.
        if (Project1App.instance.GetCurrentGameState().name == "DungeonState")
            FriendData.bHideOnFinishDungeon = true;

        cUIGameDataViewSlotParam DataViewSlotParam = new cUIGameDataViewSlotParam();
        DataViewSlotParam.GameData = FriendData;

        m_GameDataViewSlot.ShowGameDataByParam(DataViewSlotParam);
        // 隱藏背景
        m_GameDataViewSlot.SetBGType(-1);
    }

    public void ResetAskAddFreend_AfterDungeonFinish()
    {
        // Must be called before the next dungeon ends, or AskAddFriend_AfterDungeonFinish keeps
        // returning false.
        m_AskFriendDone = false;
    }

    // 詢問是否加好有(在地下城結束)
    public bool AskAddFriend_AfterDungeonFinish()
    {
        // 跳過檢查
        if (m_AskFriendDone)
            return false;

        // Set before any candidates are gathered, so later calls return false even when this call
        // finds nobody.
        m_AskFriendDone = true;

        // 詢問加入好有的對象
        List<S_RolePVPQueryData> pRoleDatas = new List<S_RolePVPQueryData>();


        // 詢問加入助戰為好有
        S_FriendData HelperFriData = Project1App.instance.LobbySystem.GetFriendData();
        S_FriendData HelperFriData_withFriendSys = null;
        if (HelperFriData != null && HelperFriData.GetFriendType() == ENUM_FriendType.Helper)
        {
            // The helper is only offered when FriendSys has no entry for that account name.
            HelperFriData_withFriendSys = Project1App.instance.FriendSys.GetFriendData_ByAccountName(HelperFriData.GetAccountName(), false);
            if (HelperFriData_withFriendSys == null)
                pRoleDatas.Add(HelperFriData.GetRolePVPQueryData());
        }

        // 詢問加入對手為好友
        S_RolePVPQueryData OppoenentData = UI_DungeonEnter.Instance.GetPVPTarget();
        // The opponent is skipped when its RoleDBID matches the local role.
        if (OppoenentData != null && OppoenentData.RoleDBID != Project1App.RoleSys().GetRoleDBID())
        {
            HelperFriData_withFriendSys = Project1App.instance.FriendSys.GetFriendData_ByAccountName(OppoenentData.AccountName, true);
            if (HelperFriData_withFriendSys == null)
                pRoleDatas.Add(OppoenentData);
        }

        // 檢查資料為空，無詢問地下城對象
        if (pRoleDatas.Count > 0)
        {
            SetShowFriendsInfo(pRoleDatas);
            return true;
        }

        return false;
    }

    private void OnOkBtn_Click(NGUIElement element, System.Object userData)
    {
        if (m_pRoleData == null)
            return;

        // An existing friend gets a notice whose callback advances the queue. Otherwise an
        // application is sent and the box just hides.
        S_FriendData friendData = Project1App.instance.FriendSys.GetFriendData_ByAccountName(m_pRoleData.AccountName, false);

        if (friendData != null)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(832), 50, CB_NotifyFriendExist, null);
        }
        else
        {
            Project1App.instance.FriendSys.ApplyToBeAFriend(m_pRoleData.AccountName);
        }

        Hide();
    }

    private void OnCancelBtn_Click(NGUIElement element, System.Object userData)
    {
        CheckNext();
    }

    private void CB_NotifyFriendExist(NGUIButton btn)
    {
        CheckNext();
    }

    private NGUILabel m_FriendName;
    private S_RolePVPQueryData m_pRoleData;
    /// <summary>
    /// Starts empty so CheckNext can read Count before any queue has been set.
    /// </summary>
    private List<S_RolePVPQueryData> m_pRoleDatas = new List<S_RolePVPQueryData>();
    private cUIGameDataViewSlot m_GameDataViewSlot;
    private bool m_AskFriendDone;
}

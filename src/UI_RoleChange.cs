/*
 * Runs the hero selection panel. Refresh ticks the checkbox of the hero in use, then shows only
 * the heroes allowed by m_LimitChooseHeroID, where an empty list means no restriction. Arrow and
 * drag changes pass that list to the role system, and every change path is blocked when exactly
 * one hero is allowed. The list is cleared on hide.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using GameFramework;

//角色更換 UI
public class UI_RoleChange : UI_IRoleChange
{
    private static UI_RoleChange _instance;

    // Helper class
    //Singleton:
    public UI_RoleChange()
    {
    }

    public static UI_RoleChange Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_RoleChange();
            }

            return _instance;
        }
    }

    // Functions
    //override:GameCharacter

    //override:NGUIChild
    //隱藏
    public override void Hide()
    {
        if (IsVisible() == false)
        {
            return;
        }

        // Restrictions last for one showing of the panel, so callers must add them again before
        // the next Show.
        m_LimitChooseHeroID.Clear();

        base.Hide();
    }

    //更新UI裡的內容(若當前UI已為開啟)
    public void Refresh()
    {
        if (IsInitialize() == false)
        {
            // Initializes lazily so Refresh can be called before the panel was ever shown.
            Initialize();
        }

        //Check CheckBox
        int HeroID = Project1App.RoleSys().GetNowHeroID();
        foreach (NGUICheckBox item in this.m_HeroCheckBoxs)
        {
            // Each checkbox's user data holds a hero ID, and only the first match gets checked.
            if ((int)item.GetUserData() == HeroID)
            {
                item.SetChecked(true);
                break;
            }
        }

        //根據角色狀態調整角色選單
        RefreshHeroState();
    }

    //根據角色狀態調整角色選單
    public void RefreshHeroState()
    {
        //預設顯示換角色的按鈕，讓玩家得知可以切換角色
        m_ArrowLeftBtn.SetVisible(true);
        m_ArrowRightBtn.SetVisible(true);

        //只剩一個角色可選擇時，換角色按鈕消失
        if (m_LimitChooseHeroID.Count == 1)
        {
            // With exactly one allowed hero there is nothing to switch to, so both arrows are
            // hidden.
            m_ArrowLeftBtn.SetVisible(false);
            m_ArrowRightBtn.SetVisible(false);
        }

        //停用不能選的角色
        //先全部啟用
        foreach (NGUICheckBox item in this.m_HeroCheckBoxs)
        {
            // All checkboxes are shown first, so heroes hidden by an earlier restriction reappear.
            item.SetVisible(true);
        }

        //設定無法選取時，只顯示可用角色
        if (m_LimitChooseHeroID.Count != 0)
        {
            //停用不能選的角色
            foreach (NGUICheckBox item in this.m_HeroCheckBoxs)
            {
                Int32 HeroID = (Int32)item.GetUserData();

                int Idx = m_LimitChooseHeroID.IndexOf(HeroID);
                // Heroes whose ID is not in the list are hidden: with allowed IDs 2 and 5, only
                // the checkboxes for 2 and 5 stay visible.
                if (Idx == -1)
                {       
                    item.SetVisible(false);
                }
            }
        }
    }

    //增加 限制可以選取的HeroID
    public void AddLimitChooseHeroID(int HeroID)
    {
        // IDs of zero or below are ignored; duplicates are not filtered here.
        if (HeroID <= 0)
        {
            return;
        }

        m_LimitChooseHeroID.Add(HeroID);
    }

    //增加 限制可以選取的HeroID
    public void AddLimitChooseHeroID(List<int> HeroIDs)
    {
        if (HeroIDs.Count == 0)
        {
            return;
        }

        foreach (int HeroID in HeroIDs)
        {
            // Duplicates are skipped, including repeats within HeroIDs itself, since each ID is
            // added as soon as it is seen.
            int Idx = m_LimitChooseHeroID.IndexOf(HeroID);
            if (Idx != -1)
            {
                continue;
            }

            m_LimitChooseHeroID.Add(HeroID);
        }
    }


    //selet role按鈕的按下回呼
    public override void OnSelectRoleBtn_Click(NGUIElement Element, object UserData)
    {
        int HeroID = (int)UserData;

        // Sends the chosen hero ID as the selected hero.
        JsonSlot_RoleSync.ClientSetSelectedHeroID(HeroID);
    }

    //換角色
    public override void ChangeRoleCB(float DiffValue)
    {
        //只剩一個角色可選擇時，不能換角色
        if (m_LimitChooseHeroID.Count == 1)
        {
            return;
        }

        // The drag change passes true and the button change passes false, both along with the
        // current allowed list.
        Project1App.instance.roleSystem.ChangeHeroByUIEvent(m_LimitChooseHeroID, true);
    }

    //旋轉角色
    public override void RotateRoleCB(float DiffValue)
    {
        // The drag amount is negated before being applied as the lobby role's Y rotation.
        float RotateValue = -DiffValue;

        Project1App.instance.LobbySystem.SetLobbyRoleRotateY(RotateValue);
    }

    //換角色按鈕的按下回呼
    public override void OnChangeHeroBtn_Click(NGUIElement Element, object UserData)
    {
        //只剩一個角色可選擇時，不能換角色
        if (m_LimitChooseHeroID.Count == 1)
        {
            return;
        }

        Project1App.instance.roleSystem.ChangeHeroByUIEvent(m_LimitChooseHeroID, false);
    }
} //end of class UI_RoleChange

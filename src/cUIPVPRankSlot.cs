/*
 * PVP role ranking row: it shows the role's positive Rank and, on query, opens the PVP target
 * screen for that role.
 */
using System;
using UnityEngine;
using GameFramework;

public class cUIPVPRankSlot : cUIPVPRankBaseSlot
{
    //
    // Override Function
    //
    protected override void SetRankLab()
    {
        // A zero or negative rank keeps the blank label and hidden query button left by ClearInfo.
        if (m_pRolePVPData.Rank > 0)
        {
            m_RankLab.Text = m_pRolePVPData.Rank.ToString();
            QueryBtn.SetVisible(true);
        }
    }

    public override void OnQueryBtn_Click(NGUIElement Element, System.Object UserData)
    {
        if (m_pRolePVPData == null)
        {
            GameDebug.LogWarning("OnQueryBtn_Click:沒有角色可以顯示");
            return;
        }

        UI_PVPTarget.Instance.SetShowPVPTarget(m_pRolePVPData, UI_PVPRank.Instance.GetFunction());
    }
}

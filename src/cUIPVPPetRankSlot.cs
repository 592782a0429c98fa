/*
 * Pet PVP ranking row: it shows the role's PetPVPRank and, on query, opens that role's pet team in
 * the PVP pet team screen.
 */
using System;
using UnityEngine;
using GameFramework;

public class cUIPVPPetRankSlot : cUIPVPRankBaseSlot
{
    //
    // Override Function
    //
    protected override void SetRankLab()
    {
        // A zero or negative pet rank keeps the blank label and hidden query button left by
        // ClearInfo.
        if (m_pRolePVPData.PetPVPRank > 0)
        {
            m_RankLab.Text = m_pRolePVPData.PetPVPRank.ToString();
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

        // Passing Friend rather than Self makes the team slots show the strength-comparison icon
        // instead of edit buttons.
        UI_PVPPetTeam.Instance.QueryRole(ENUM_TargetType.Friend, m_pRolePVPData.WorldID, m_pRolePVPData.RoleDBID, ENUM_Function.PVP_PetRank );
    }

}

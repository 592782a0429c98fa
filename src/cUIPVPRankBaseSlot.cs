/*
 * Base list row for PVP rankings. Init binds the row button, query button and rank and name
 * labels. SetGameData clears the row, stores the role data, fills the name and then calls
 * SetRankLab, which subclasses override to show a rank and reveal the query button.
 */
using System;
using UnityEngine;
using GameFramework;

public class cUIPVPRankBaseSlot : cUISlotBase
{
    //
    // Protected Field
    //
    public NGUIButton Button;
    public NGUIButton QueryBtn;
    protected NGUILabel m_RankLab;
    NGUILabel m_NameLab;
    protected int m_Rank;

    protected S_RolePVPQueryData m_pRolePVPData;

    //
    // Override Function
    //
    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_SlotPos = SlotPos;
        m_RootGameObj = GameObjectParent;

        Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        QueryBtn = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent,"QueryBtn");

        m_RankLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent,"RankLab");
        m_NameLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent,"NameLab");

        // OnQueryBtn_Click is virtual, so subclass overrides receive the click.
        QueryBtn.OnClickCallBack = OnQueryBtn_Click;
    }

    public override void SetGameData(I_GameData pGameData)
    {
        SetRankInfo(pGameData as S_RolePVPQueryData);
    }

    public override I_GameData GetGameData()
    {
        return m_pRolePVPData;
    }

    void SetRankInfo(S_RolePVPQueryData pRoleData)
    {
        // Clearing first makes a null entry leave a blank row instead of the previous role's text.
        ClearInfo();
        m_pRolePVPData = pRoleData;

        if (m_pRolePVPData == null)
        {
            GameDebug.LogWarning("SetRankInfo:傳入的資料是空的");
            return;
        }

        m_NameLab.Text = m_pRolePVPData.RoleName;
        SetRankLab();

        // Highlights the row when it holds the player's own entry.
        Button.OnSelected(m_pRolePVPData.bMainPlayer);
    }

    /// <summary>
    /// Empty here; without an override the rank label stays blank and the query button stays
    /// hidden.
    /// </summary>
    protected virtual void SetRankLab()
    {
    }

    //
    // Public Function
    //
    public void ClearInfo()
    {
        m_RankLab.Text = string.Empty;
        m_NameLab.Text = string.Empty;
        // Hidden by default; the subclasses show it only for a positive rank.
        QueryBtn.SetVisible(false);
    }

    public int GetRank()
    {
        return m_Rank;
    }

    public void SetOnSelected(bool bValue)
    {
        Button.OnSelected(bValue);
    }

    public virtual void OnQueryBtn_Click(NGUIElement Element, System.Object UserData)
    {
        GameDebug.Log("OnQueryBtn_Click()");
    }

}

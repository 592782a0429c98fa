/*
 * Shared slot for PVP reward rows. Init stores the slot position and root, then finds the button,
 * the rank and description labels and the icon under that root. Subclasses fill the labels, after
 * which RefreshIcon chooses the icon from the rank label's text.
 */
#region

using GameFramework;
using UnityEngine;

#endregion

/// <summary>
///     PVP獎勵基底顯示
/// </summary>
public class cUIPVPRewardBaseSlot : cUISlotBase
{
    public NGUIButton m_Button;

    public NGUILabel m_DescLab;

    public NGUISprite m_Icon;
    public NGUILabel m_RankLab;

    #region 初始化

    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        // Every child lookup searches under GameObjectParent, so the slot prefab needs children
        // named RankLab, RewardDescLab and RankIcon.
        m_SlotPos = SlotPos;
        m_RootGameObj = GameObjectParent;

        // 取得元件
        m_Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        m_RankLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "RankLab");
        m_DescLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "RewardDescLab");
        m_Icon = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "RankIcon");
    }

    #endregion

    #region 顯示&刷新

    /// <summary>
    ///     顯示&刷新圖示
    /// </summary>
    public void RefreshIcon()
    {
        // If the text fails to parse, Rank stays 0. For example, "2" gives "pvp_reward_icon2" and
        // hides the label, while "4-10" or "" gives "pvp_reward_icon4" and leaves the label's
        // visibility unchanged.
        int Rank = 0;
        int.TryParse(m_RankLab.Text, out Rank);
        if (Rank >= 1 && Rank <= 3)
        {
            m_Icon.SetSpriteName(string.Format("pvp_reward_icon{0}", Rank));
            m_RankLab.SetVisible(false);
        }
        else
        {
            m_Icon.SetSpriteName("pvp_reward_icon4");
        }

        // Resizes the sprite after the name change, because the icons may differ in size.
        m_Icon.MakePixelPerfect();
    }

    #endregion

    #region 被選擇

    /// <summary>
    ///     設定被選取
    /// </summary>
    /// <param name="bValue"></param>
    public void SetOnSelected(bool bValue)
    {
        m_Button.OnSelected(bValue);
    }

    #endregion
}

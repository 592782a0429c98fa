/*
 * Reward slot for the regular PVP ranking list. It takes an S_PVPRewardData, shows its name and
 * description, sets the selection flag, then lets the base class choose the icon from the rank
 * text.
 */
#region

using GameFramework;
using UnityEngine;

#endregion

public class cUIPVPRewardSlot : cUIPVPRewardBaseSlot
{
    #region 顯示&刷新

    /// <summary>
    ///     設定資料
    /// </summary>
    /// <param name="pGameData"></param>
    public override void SetGameData(I_GameData pGameData)
    {
        // A different data type casts to null, so SetInfo logs a warning and changes nothing.
        SetInfo(pGameData as S_PVPRewardData);
    }

    /// <summary>
    ///     設定資訊資料
    /// </summary>
    /// <param name="pRewardData"></param>
    private void SetInfo(S_PVPRewardData pRewardData)
    {
        if (pRewardData == null)
        {
            Debug.LogWarning("傳入的S_PVPRewardData是空的");
            return;
        }

        m_RankLab.Text = pRewardData.RewardTmp.Name;
        m_DescLab.Text = pRewardData.RewardTmp.Desc;
        SetOnSelected(pRewardData.OnSelect);

        // This runs last because RefreshIcon reads the rank label text set just above.
        RefreshIcon();
    }

    #endregion
}

/*
 * Reward slot for the pet PVP list. It takes an S_PVPRewardPetData, writes its name and
 * description into the base slot's labels, applies the selection flag, then lets the base class
 * pick the icon from the rank text.
 */
#region

using GameFramework;
using UnityEngine;

#endregion

public class cUIPVPPetReweadSlot : cUIPVPRewardBaseSlot
{
    #region 顯示&刷新

    /// <summary>
    ///     設定資料
    /// </summary>
    /// <param name="pGameData"></param>
    public override void SetGameData(I_GameData pGameData)
    {
        // The `as` cast yields null for any other data type, and SetInfo then warns and leaves the
        // slot as it was.
        SetInfo(pGameData as S_PVPRewardPetData);
    }

    /// <summary>
    ///     設定資訊資料
    /// </summary>
    /// <param name="pRewardData"></param>
    private void SetInfo(S_PVPRewardPetData pRewardData)
    {
        if (pRewardData == null)
        {
            Debug.LogWarning("傳入的S_PVPRewardPetData是空的");
            return;
        }

        m_RankLab.Text = pRewardData.RewardTmp.Name;
        m_DescLab.Text = pRewardData.RewardTmp.Desc;
        SetOnSelected(pRewardData.OnSelect);


        // This must come after the rank label is filled, because RefreshIcon parses that label's
        // text.
        RefreshIcon();
    }

    #endregion
}

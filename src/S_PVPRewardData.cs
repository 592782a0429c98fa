/*
 * Holds one PVP reward template and a selection flag for list display.
 */
using GameFramework;

public class S_PVPRewardData : I_GameData
{
    public S_PVPReward_Tmp RewardTmp;
    public bool OnSelect;

    public override void ClearUIData()
    {
        
    }
    public override bool IsEmpty()
    {
        return true;
    }
}

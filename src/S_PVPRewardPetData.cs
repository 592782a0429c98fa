/*
 * Holds one PVP pet reward template and a selection flag for list display.
 */
using GameFramework;

public class S_PVPRewardPetData : I_GameData
{
    public S_PVPRewardPet_Tmp RewardTmp;
    public bool OnSelect;

    public override void ClearUIData()
    {
        
    }
    public override bool IsEmpty()
    {
        return true;
    }
}

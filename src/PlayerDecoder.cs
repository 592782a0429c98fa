using UnityEngine;

public class S_RolePVPQueryData : I_GameData
{
    public int Rank = 0;
    public int FriendID = 0;
    public int WorldID = 0;
    public int RoleDBID = 0;
    public string RoleName = string.Empty;
    public string AccountName = string.Empty;
    public int PVPScore = 0;
    public int Hero1Lv = 0;
    public int Hero2Lv = 0;
    public int PetCount = 0;
    public S_PetData pPetData = null;
    public int PetPVPAttackVal = 0;
    public int PetPVPDefendVal = 0; 
    public int PetPVPAttackLvAvg = 0; 
    public int PetPVPDefendLvAvg = 0; 
    public int PetPVPTotalWinCount = 0;
    public int PetPVPRank = 0; 
    public bool bMainPlayer = false; 
    public string Talk = string.Empty; 
    /// <summary>
    /// Clears the user interface data.
    /// </summary>
    public override void ClearUIData()
    {
        // Only the main-player flag is cleared. Rank, score and pet data stay as they were.
        bMainPlayer = false;
    }

    /// <summary>
    /// Determines whether this instance is empty.
    /// </summary>
    /// <returns><c>true</c> if this instance is empty; otherwise, <c>false</c>.</returns>
    public override bool IsEmpty()
    {
        // An entry counts as empty whenever FriendID is 0 or negative, whatever its Rank or
        // RoleDBID hold.
        return this.FriendID <= 0;
    }
}

public class S_SkillData : I_GameData
{
    public int iSkillID = 0;

    public S_SkillData(int SkillID)
    {
        iSkillID = SkillID;
    }

    /// <summary>
    /// Clears the user interface data.
    /// </summary>
    public override void ClearUIData()
    {
    }

    /// <summary>
    /// Gets the weapon skill template of this skill.
    /// </summary>
    public S_WeaponSkill_Tmp GetWeaponSillTmp()
    {
        // An empty skill (ID 0 or less) returns null without touching the template DB.
        if (IsEmpty()) { return null; }
        return GameDataDB.WeaponSkillDB.GetData(iSkillID);
    }

    /// <summary>
    /// Determines whether this instance is empty.
    /// </summary>
    public override bool IsEmpty()
    {
        return this.iSkillID <= 0;
    }
}

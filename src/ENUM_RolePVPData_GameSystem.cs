/// <summary>
/// PVP data lookup modes 0 to 7; the default is PickupPVPTarget, None -1.
/// </summary>
public enum ENUM_RolePVPData_GameSystem 
{
	PickupPVPTarget = 0,
    PVPRank,
    QueryByAccountName,
    QueryByFriendID,
    HelpRole,
    Self,
    PetPVPRank,
    PickupPetPVPTarget,
    ENUM_RolePVPData_GameSystem_None = -1
}

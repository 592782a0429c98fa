/// <summary>
/// Premium currency uses, QueryItemMallMoney 0 and RefreshPVPChallengeCount 1. The rest run
/// implicitly from UnlockItemBody 2 to RefreshPetPVPChallengeCount 9.
/// </summary>
public enum ENUM_UseMoney 
{
    QueryItemMallMoney = 0,
    RefreshPVPChallengeCount = 1,
    UnlockItemBody ,
    UnlockWeaponCard ,
    UnlockPetPackage ,
    UnlockFriend ,
    PetUpdateAttrBase ,
    BuyAP ,
    BuyMoney ,
    RefreshPetPVPChallengeCount
}

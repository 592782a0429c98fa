/// <summary>
/// UI screen identifiers with explicit values 1 to 5 and 8 to 18. The values 0, 6 and 7 have no
/// name, and the default value 0 matches no member.
/// </summary>
public enum ENUM_UI
{
    ENUM_UI_WeaponBag = 1,
    ENUM_UI_ItemBank = 2,
    ENUM_UI_Social = 3,
    ENUM_UI_NoUsed = 4,
    ENUM_UI_Strengthen = 5,
    ENUM_UI_RoleAttrCardSouce = 8,
    ENUM_UI_AttrCardBag = 9,
    ENUM_UI_Practice = 10,
    ENUM_UI_Explore = 11,
    ENUM_UI_Elite = 12,
    ENUM_UI_Guild = 13,
    ENUM_UI_MysteryStore = 14,
    ENUM_UI_Product = 15,
    ENUM_UI_DailyQuest = 16,
    ENUM_UI_PVP = 17,
    ENUM_UI_FinalDungeon = 18
}

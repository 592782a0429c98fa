/// <summary>
/// Role update events: Login 0 and Lv 2; value 1 is unnamed.
/// </summary>
public enum ENUM_RoleUpdateEvent
{
	ENUM_RoleUpdateEvent_Login,
    ENUM_RoleUpdateEvent_Lv = 2,
}

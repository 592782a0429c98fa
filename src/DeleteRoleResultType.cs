/// <summary>
/// Role-deletion results: Null 0, Success 1, four other results 2 to 5, and Max 6.
/// </summary>
public enum DeleteRoleResultType
{
	Null,
	Success,
	AccountFail,
	RoleFail,
	PasswordError,
	RoleDelFail,
	Max
}

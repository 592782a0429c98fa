/// <summary>
/// Role-creation results: NULL is 0, Success 1, six other results 2 to 7, and Max 8.
/// </summary>
public enum CreateRoleResult
{
	NULL,
	Success,
	AccountFail,
	RoleNameExist,
	RoleFull,
	RoleParamError,
	DBInsertRoleError,
	ReadRoleError,
	Max
}

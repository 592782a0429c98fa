/// <summary>
/// Account-creation results: NULL is 0, Success 1, six failure kinds follow, and Max is 8.
/// </summary>
public enum CreateAccount_Result
{
	NULL,
	Success,
	AccountError,
	AccountExist,
	PasswordError,
	ServerShutdown,
	QueryError,
	CreateError,
	Max
}

/// <summary>
/// OpenID binding results: Null 0, Success 1, and three other results numbered 2 to 4.
/// </summary>
public enum ENUM_BindOpenIDResult
{
	Null,
	Success,
	AccountHasBinded,
	OpenIDHasBinded,
	BindedError
}

/// <summary>
/// Load steps numbered 1 to 4, Max 5; no member equals 0.
/// </summary>
public enum ENUM_ResourceStep
{
	DownLoadDBF = 1,
	InitDBF,
	LoadUpdateResource,
	UIEffect,
	Max
}

/// <summary>
/// Quality tiers 0 to 4, souls 101 to 103, plus three alias names.
/// </summary>
public enum ENUM_Quality
{
	Null = -1,
	Normal = 0,
	Green,
	Blue,
	Purple,
	Orange,
	Soul_1 = 101,
	Soul_2 = 102,
	Soul_3 = 103,
	NEGATIVE = Null,
	Fine = Green,
	LEGEND = Orange
}

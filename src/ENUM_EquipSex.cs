/// <summary>
/// Equipment sex values: Null is -1, Girl 0, and Boy 1, so the default zero is Girl.
/// </summary>
public enum ENUM_EquipSex
{
	Null = -1,
	Girl,
	Boy
}

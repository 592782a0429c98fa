/// <summary>
/// Slot kinds Normal through Active are numbered 0 to 4, and Invalid is set explicitly to -1.
/// </summary>
public enum ENUM_DungeonSlotType
{
	Normal,
	Root,
	Elite,
	Achievement,
	Active,
	Invalid = -1
}

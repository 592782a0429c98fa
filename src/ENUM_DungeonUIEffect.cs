/// <summary>
/// Ten UI effect values numbered 0 to 9, with no Null member, so Warning is the default.
/// </summary>
public enum ENUM_DungeonUIEffect
{
	Warning,
	Victory,
	Failed,
	Starge1,
	Starge2,
	Starge3,
	PetPVPStageWin,
	PetPVPStageLose,
	PetPVPFinialWin,
	PetPVPFinialLose
}

/// <summary>
/// Dungeon states numbered 0 to 12 in declaration order, Null first; the last four are PetPVP
/// phases.
/// </summary>
public enum ENUM_DungeonState
{
	Null,
	CreateDungeon,
	Stage,
	Finish,
	BeginDialogue,
	WarningEffect,
	BossDialogue,
	VictoryEffect,
	EndDialogoue,
	PetPVPStageBeginEffect,
	PetPVPStageEndEffect,
	PetPVPEndEffect,
	PetPVPWaitReturnServer
}

/// <summary>
/// Pet training slot states numbered 1 to 5, Null as 0.
/// </summary>
public enum ENUM_PetTrainingState
{
	Null = 0,
	Training,
	Rest,
	SettingPet,
	WaitFinish,
	Lock
}

/// <summary>
/// Pet training operations numbered 1 to 5, with Null as 0.
/// </summary>
public enum ENUM_PetTrainingOp
{
	Null = 0,
	StarTraining,
	RefindPath,
    GetStepReward,
    FinishRightNow,
    UnlockPetSlot
}

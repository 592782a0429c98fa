/// <summary>
/// Shared constants. A pet-training slot holds a pet position, or one of these markers.
/// </summary>
public static class Config
{
    public const int c_TrainingPetSlotNone = -1;
    public const int c_TrainingPetSlotNotOpen = -2;
}

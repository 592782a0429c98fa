/// <summary>
/// Pet operations numbered 1 to 4, with Null as 0.
/// </summary>
public enum ENUM_PetOp
{
	Null = 0,
    Merger,
    Strength,
    Equip,
    SetAsset
}

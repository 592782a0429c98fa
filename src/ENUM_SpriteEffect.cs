/// <summary>
/// Sprite effect kinds; only MP_Charge, 0, which is also the default.
/// </summary>
public enum ENUM_SpriteEffect
{
	MP_Charge = 0
}

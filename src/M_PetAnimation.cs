/// <summary>
/// Animation of pets; pet models follow the same clip naming as monsters.
/// </summary>
public class M_PetAnimation : M_MobAnimation
{
}

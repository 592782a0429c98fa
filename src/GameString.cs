/// <summary>
/// Named numeric constants.
/// </summary>
public static class GameString
{
    public const int ZERO = 0;
    public const int FIVE = 5;
    public const float F_POINT_01 = 0.01f;
}

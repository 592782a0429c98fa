/// <summary>
/// Shared constants for the AI system: a single-precision value of pi, a seek distance, and several
/// timer lengths.
/// </summary>
public static class AISysDef
{
	public const float AISYS_PI = 3.14159274f;

	public const float AISYS_SEEKDIST = 0.5f;

	public const int FOOLAROUND_TIME = 10000;

	public const int UNDERATTACK_TIMER = 2000;

	public const int NORMALATK_TIME = 1000;

	public const int COUNTERATK_TIME = 1000;

	public const int HPATK_TIME = 1000;

	public const int SUMMON_TIME = 1000;
}

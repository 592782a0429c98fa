/// <summary>
/// Levels run from eAll, which is 0, up to eOff, which is 6, in steps of one.
/// </summary>
public enum KGFeDebugLevel
{
    eAll = 0,
    eDebug = 1,
    eInfo = 2,
    eWarning = 3,
    eError = 4,
    eFatal = 5,
    eOff = 6
}

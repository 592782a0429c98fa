/// <summary>
/// Fixed integer result and status codes, where SUCCESS is 0 in one enum and 1 in the other.
/// </summary>
public enum QHPayResultCode : int
{
    SUCCESS = 0,
    FAIL = -1,
    PAYING = -2,
    ACCESS_TOKEN_FAIL = 4010201,
    QT_FAIL = 4009911,
}

public enum QHStatusCode : int
{
    SUCCESS = 1,
    FAIL = -2,
}

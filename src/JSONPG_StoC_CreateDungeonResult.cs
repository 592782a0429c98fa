/// <summary>
/// S->C 開始副本
/// </summary>
public class JSONPG_StoC_CreateDungeonResult
{
    /// <summary>
    /// PKID 401; the reply has no other fields.
    /// </summary>
    public int PKID = 401;
}

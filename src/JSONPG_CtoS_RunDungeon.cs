/// <summary>
/// C->S 開始Run副本
/// </summary>
public class JSONPG_CtoS_RunDungeon
{
    /// <summary>
    /// PKID 402; the request has no other fields.
    /// </summary>
    public int PKID = 402;
}

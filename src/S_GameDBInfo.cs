/// <summary>
/// One data file queued by GameDataDB.AddGameDB: the table it feeds, and whether loading it
/// clears that table first.
/// </summary>
public class S_GameDBInfo
{
    public I_GameDB pDB;
    public string FileName;
    public bool ClearData;
}

/// <summary>
/// Packet 1053 payload whose PickUpResult the handler casts to ENUM_PickUpItemResult.
/// </summary>
public class JSONPG_StoC_PickUpItemResult
{
    public int PKID = 1053;

    public int PickUpResult;
}

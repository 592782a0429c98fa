/// <summary>
/// Packet 1051 payload naming the drop object the client deletes.
/// </summary>
public class JSONPG_StoC_DeleteDropItem
{
    public int PKID = 1051;

    public int DropItemObjID;
}

/// <summary>
/// Packet 1050 payload; the client ignores PosY and treats any nonzero DropFromBoss as true.
/// </summary>
public class JSONPG_StoC_CreateDropItem
{
    public int PKID = 1050;

    public int emType;

    public int DropItemObjID;

    public int ItemDBFID;

    public float PosX;
    public float PosY;
    public float PosZ;

    public int DropFromBoss;
}

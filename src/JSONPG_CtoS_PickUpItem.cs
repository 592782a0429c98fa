/// <summary>
/// Packet 1052 request to pick up a drop object, naming the drop object and a PetID.
/// </summary>
public class JSONPG_CtoS_PickUpItem
{
    public int PKID = 1052;

    public int DropItemObjID;
    public int PetID;
}

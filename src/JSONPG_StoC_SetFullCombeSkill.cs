/// <summary>
/// Packet 1055 payload; its arrival alone sets the dungeon UI to full combo.
/// </summary>
public class JSONPG_StoC_SetFullCombeSkill
{
    public int PKID = 1055;
    public int TargetWorldID;
    public int TargetRoleDBID;
}

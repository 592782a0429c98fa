
/// <summary>
/// Pairs a role template ID with a game object ID as two public integers.
/// </summary>
public class SummonGameObjData
{
    public int iRoleTemplateID;
    public int iGameObjID;
}

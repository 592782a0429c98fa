/// <summary>
/// Records a Target and PetPos integer pair under a PKID preset to 463.
/// </summary>
public class JSONPG_CtoS_PetPVP_PetDead
{
    public int Target;
    public int PetPos;
    public int PKID = 463;
}

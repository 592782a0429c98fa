/// <summary>
/// Carries a game object ID, a float ControlRate and PosX/PosZ floats, with PKID 460.
/// </summary>
public class JSONPG_CtoS_StoryMode_DelGameObjID
{
    public int GameObjID;
    public float ControlRate;
    public float PosX;
    public float PosZ;
    public int PKID = 460;
}

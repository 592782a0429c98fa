/// <summary>
/// Four stage states numbered 0 to 3: Null, Ready, Fighting and Finished.
/// </summary>
public enum ENUM_DungeonStageState
{
	Null,
	Ready,
	Fighting,
	Finished
}

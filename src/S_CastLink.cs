/// <summary>
/// 技能連結資料
/// </summary>
public class S_CastLink
{
	public int CastRate;
	public int CastSkillID;
	public int CastLv;
}

/// <summary>
/// PVP賽用NPC
/// </summary>
public class S_PvpNpc_Tmp : I_BaseDBF
{
	public int GUID;
	public string Name;
	public string Name_EN;
	public string Icon;

	public S_PvpNpc_Tmp()
	{ }

	#region I_BaseDBF
	public int GetGUID()
	{
		return this.GUID;
	}

	/// <summary>
	/// 解析Json資料
	/// </summary>
	/// <param name="JsonString"></param>
	/// <param name="Record"></param>
	public void ParseJson(string JsonString, I_BaseDBF Record)
	{
		if (!(Record is S_PvpNpc_Tmp))
		{
			return;
		}
		// Name becomes what TransStringByLanguageType returns for the Name and Name_EN pair. Rows
		// of another type return above with their raw Name.
		this.Name = GameDataDB.TransStringByLanguageType(Name, this.Name_EN);
	}
	#endregion
}

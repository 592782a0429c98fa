/*
 * Hero template record. ParseJson only replaces Name with the result of
 * GameDataDB.TransStringByLanguageType on Name and Name_EN, and GetHeroName reads that stored name
 * back through GameDataDB.HeroDB.
 */
using System.Text;
using LitJson;

public class S_Hero_Tmp : I_BaseDBF
{
	public int		GUID;	// 編號(非DB).
	
	public string	Name;				// 名子.
	public string	Name_EN;
	public string	IconSmall;
	public string	IconBig;
	public string	AvatarID;
	public int		Sex;
	public ENUM_WeaponType	WeaponType;
	

	public int GetGUID()
	{
		return GUID;
	}
	
	public void ParseJson( string JsonString, I_BaseDBF Record )
	{
		Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
	}

	public static string GetHeroName(int HeroID)
	{
		S_Hero_Tmp TmpData = GameDataDB.HeroDB.GetData(HeroID);
		// For an unknown ID this returns a fixed not-found text instead of null, so callers can
		// show the result directly.
		if( TmpData == null )
			return "Hero不存在";
		
		return TmpData.Name;
	}
	
	public override string ToString()
	{
		StringBuilder Info = new StringBuilder("GUID:" + GUID);
		Info.Append("\n Name:" + Name );
		Info.Append("\n IconSmall:" + IconSmall );
		Info.Append("\n IconBig:" + IconBig );
		Info.Append("\n AvatarID:" + AvatarID );
		Info.Append("\n Sex:" + Sex );
		
		return Info.ToString();
	}
	
}

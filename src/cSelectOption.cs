/*
 * A named entry for a choice list that carries a sort rule and any user data. Every Create
 * overload ends in the string one, which leaves DefaultOption false; the list overload does
 * nothing when given a null list.
 */
using System.Collections.Generic;

public class cSelectOption:I_GameData{
	public string Name;

	public I_GameDataSortRule SortRule;
	public bool DefaultOption;
	public object UserData;


	public static cSelectOption Create(int NameStrID, I_GameDataSortRule SortRule, object UserData=null){
		
		return cSelectOption.Create(GameDataDB.StrID(NameStrID), SortRule, UserData);
	}

	public static void Create(List<cSelectOption> Container, string NameStr, object UserData){
		if(Container==null){
			return;
		}
		
		// Options added this way carry no sort rule.
		Container.Add(cSelectOption.Create(NameStr,null, UserData));
	}

	public static cSelectOption Create(string NameStr, I_GameDataSortRule SortRule, object UserData=null){
		
		cSelectOption R=new cSelectOption();
		
		R.Name=NameStr;
		
		R.DefaultOption=false;

		R.SortRule=SortRule;
		
		R.UserData=UserData;
		
		return R;
	}

}

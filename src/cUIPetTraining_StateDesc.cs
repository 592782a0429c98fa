/*
 * Sets up a pet training slot panel in its description state. Init fills the DescLab label from
 * string table entry 1152, and each SetVisible(true) sets a 500 normal-money cost, the RefindPath
 * operation and a command button caption from entry 1158.
 */
using UnityEngine;



/// <summary>
/// 說明按鈕為Visible時,該視窗顯示的功能
/// </summary>
public class cUIPetTraining_StateDesc : cUIPetTraining_StateBase
{
	public  cUIPetTraining_StateDesc()
	{ 
	} 

	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init(  int        SlotPos,
		                        GameObject RootObj, 
		                        string     RootName ,
		                        NGUIButton pCmdBtn)
	{ 
		base.Init(SlotPos,RootObj,RootName,pCmdBtn); 

		//設定 NGUI 物件
		GameFramework.NGUICustomTools.SetLabel (RootObj ,  "DescLab" , 1152 );
	} 

	/// <summary>
	/// 設定可視狀態
	/// </summary>
	public override void SetVisible (bool bValue)
	{
		base.SetVisible (bValue);  

		// Hiding leaves the money type, cost and operation as they were.
		if( bValue)
		{ 
			m_emMoneyType              =  ENUM_MoneyType.NormalMoney ; 
			m_MoneyCount               =  500;
			m_emTrainingOp             =  ENUM_PetTrainingOp.RefindPath;
			ShowCmdBtn( GameDataDB.StrID(1158));
		} 
    }
}

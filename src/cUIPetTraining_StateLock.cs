/*
 * Runs a pet training slot panel in its locked state. Init wires the LockInfo button to show VIP
 * level details in the item info window. SetVisible(true) sets a 500 normal-money cost with no
 * training operation, and ShowVIPInfo then rewrites the label, zeroes the cost and hides the
 * command button.
 */
using System;
using UnityEngine;



/// <summary>
/// 欄位上鎖時,該視窗顯示的功能
/// </summary>
public class cUIPetTraining_StateLock : cUIPetTraining_StateBase
{
    //開啟此欄位需要的 Vip
    NGUILabel m_Lab;


	public  cUIPetTraining_StateLock()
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
		// m_Lab is cached here and must exist before ShowVIPInfo writes its Text.
		base.Init(SlotPos,RootObj,RootName,pCmdBtn); 
		
        //設定Lock資訊
        m_Lab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(RootObj, "LockLab");


        //查看 Vip 詳細資料
        GameFramework.NGUICustomTools.SetButton ( RootObj  , "LockInfo" , OnSlot_Click, null, 0 , "sound002" ); 
	}

    /// <summary>
    /// 顯示 Vip 資訊
    /// </summary>
    public void ShowVIPInfo(int VIPLv)
    {
        //顯示VIP資訊
        m_Lab.Text = string.Format(GameDataDB.StrID(1151),VIPLv);

        //不要花任何錢
        m_MoneyCount   =  0;

        //不顯示按鈕
        ShowCmdBtn(string.Empty);	
    }

	/// <summary>
	/// 設定可視狀態
	/// </summary>
	public override void SetVisible (bool bValue)
	{
		base.SetVisible (bValue);  

		if( bValue)
		{ 
			m_emMoneyType              =  ENUM_MoneyType.NormalMoney ; 
			// Calling SetVisible(true) after ShowVIPInfo brings back the 500 cost and the button
			// caption, so ShowVIPInfo has to come after it.
			m_MoneyCount               =  500;
			m_emTrainingOp             =  ENUM_PetTrainingOp.Null;
			ShowCmdBtn( GameDataDB.StrID(1158));
		} 
	}

    //玩家點選 取得Vip資訊    
    private void OnSlot_Click( NGUIElement Element , System.Object UserData  ) 
	{

        //開啟詳細資料
        S_VIPInfoData pData = S_VIPInfoData.GetVIPInfoData(ENUM_VIPType.VIPLevelValue);

        UI_ItemMoreInfo.Instance.SetShowGameData(pData, UI_PetTraining.Instance.GetFunction());
		
	}
}

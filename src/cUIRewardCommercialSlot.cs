/*
 * Shows or hides the commercial button from UI_Commercial's data, and shakes it while the
 * commercial's time-to-end is zero or more. Update runs this check every 10 seconds, and a click
 * opens the commercial view for the current function.
 */
using UnityEngine;
using GameFramework;

public class cUIRewardCommercialSlot : cUIRewardBaseSlot
{
	//==============================================================
	#region 變數宣告
	C_GameUpdateTimer m_CommercialCheckTimer = new C_GameUpdateTimer(10.0f);
	#endregion

	//==============================================================
	#region 函數宣告
	public override void Init(GameObject RootObj, int StrID, NGUIGrid pGrid)
	{
		base.Init(RootObj, StrID, pGrid);
		m_Btn.OnClickCallBack = OnCommercial_Click;
	}
	
	public override void Update()
	{
		// While the store list is open the timer is not advanced, so the 10-second count pauses as
		// well.
		if(UI_StoreList.Instance.IsVisible() == true)
			return;
		
		if(m_CommercialCheckTimer.UpdateTimer(UnityEngine.Time.deltaTime) == true)
		{
			CheckCommercial();
		}
	}
	
	public void CheckCommercial()
	{
		// The button is shown only while UI_Commercial reports at least one commercial.
		m_Btn.SetVisible(UI_Commercial.Instance.GetCommercialInfoCount() > 0);
		
		int nFunction = UI_Commercial.Instance.GetCommericalTimeToEnd();
		if(nFunction >= 0)
			ShakeButton();
	}
	#endregion
	
	#region ==========UI事件==========
	private void OnCommercial_Click(NGUIElement Element, object UserData)
	{
		int nFunction = UI_Commercial.Instance.GetCommericalTimeToEnd();
		UI_Commercial.Instance.SetShowCommercial(UI_FunctionBar.Instance.GetNowFunction(), nFunction);
	}
	#endregion
}

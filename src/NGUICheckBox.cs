/*
 * Wraps an NGUI UIToggle. Init routes the toggle's events to the element's object, where
 * OnActivate forwards each state change with the user data to OnStateChangeCallBack. IsChecked and
 * SetChecked need a successful Init.
 */
using UnityEngine;

public class NGUICheckBox : NGUIElement
{
	private UIToggle m_pCheckbox;

	public NGUIEventCallBack OnStateChangeCallBack;

	public override bool Init(GameObject pGameObject)
    {
        base.Init(pGameObject);

        m_pCheckbox = pGameObject.GetComponent<UIToggle>();
        if (m_pCheckbox == null)
        {
            Debug.LogWarning("NGUIButton.Init : 無法取得UIButton");
            return false;
        }
        
		// Sends the toggle's activation message to this element's object, where OnActivate
		// receives it.
		m_pCheckbox.eventReceiver = base.gameObject;

		
		return true;
    }

    /// <summary>
    /// 取得Toggle是否為打勾(true)狀態
    /// </summary>
    /// <returns></returns>
    public bool IsChecked()
    {
        return m_pCheckbox.isChecked;
    }

    /// <summary>
    /// 設定Toggle為打勾(true)狀態
    /// </summary>
    /// <param name="bValue"></param>
    public void SetChecked(bool bValue)
    {
        m_pCheckbox.isChecked = bValue;
    }



	public void SetRadiobuttonRoot(Transform Root)
	{
		// Only logs a warning; the given root is not used.
		Debug.LogWarning("SetRadiobuttonRoot:要改成設定GroupID");
	}



	private void OnActivate()
	{
		if (OnStateChangeCallBack != null)
			OnStateChangeCallBack(this, m_UserData);
	}
}

/*
 * Slot in a billboard list that shows an S_BillBoardInfo title and opens its detail view when the
 * detail button is pressed. Init must run before SetGameData because it finds the label and wires
 * up the button.
 */
using UnityEngine;

public class cUIBillBoardSlot : cUISlotBase 
{
    S_BillBoardInfo m_BillBoardInfo;

    public NGUIButton Button;
    NGUILabel m_InfoLab;

    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_SlotPos = SlotPos;
        m_RootGameObj = GameObjectParent;
        Button = GameFramework.NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        GameFramework.NGUICustomTools.SetButton(GameObjectParent, "DetailBtn", OnDetailBtn_Click, null, 730, "sound001");
        m_InfoLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "DescLab");
    }

    public override void SetGameData(I_GameData pGameData)
    {
        // The as cast turns a null or wrongly typed argument into null, which is rejected below,
        // so the earlier info is kept.
        SetBillBoardInfo(pGameData as S_BillBoardInfo);
    }

    public override I_GameData GetGameData()
    {
        return m_BillBoardInfo;
    }

    void SetBillBoardInfo(S_BillBoardInfo pBillBoardInfo)
    {
        if (pBillBoardInfo == null)
        {
            Debug.LogWarning("SetBillBoardInfo:傳入的資料是空的");
            return;
        }

        m_BillBoardInfo = pBillBoardInfo;
        m_InfoLab.Text = m_BillBoardInfo.Title;
    }

    void OnDetailBtn_Click(NGUIElement Element, object UserData)
    {
        // Passes the info set most recently, which is null if none has been set yet.
        UI_BillBoardDetail.Instance.SetShowBillBoardDetail(m_BillBoardInfo);
    }
}

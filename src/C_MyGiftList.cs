/*
 * Gift list whose throttled server refresh calls GetMyGiftList with 0.
 */
using UnityEngine;

public class C_MyGiftList : I_GiftList
{
	public C_MyGiftList()
    {
        m_ListName = "C_MyGiftList";
    }
    protected override void CallServerToGetList()
    {
        JsonSlot_Friend.GetMyGiftList(0);
    }
}

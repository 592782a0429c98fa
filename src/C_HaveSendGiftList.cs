/*
 * Gift list whose throttled server refresh calls GetHaveSendGiftList with 0.
 */
using UnityEngine;

public class C_HaveSendGiftList : I_GiftList
{
	public C_HaveSendGiftList()
    {
        m_ListName = "C_HaveSendGiftList";
    }
    protected override void CallServerToGetList()
    {
        JsonSlot_Friend.GetHaveSendGiftList(0);
    }
}

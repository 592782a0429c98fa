/*
 * Builds store slots from the store system's item-ID-to-amount map for emStoreType, asking for the
 * limited-time or the normal list according to bLimitTimeStore. One S_StoreSlotInfo per map entry
 * is then appended to the output list. A shared static buffer is cleared and refilled on each
 * call, so a null map leaves it empty and nothing is added.
 */
using UnityEngine; 
using System.Collections.Generic;

public class FilterRule_StoreList : I_GameDataFilterRule
{
    //------------------------------------------------------------------------------------------
    public bool bLimitTimeStore = false;    //是否為限時的道具
    //------------------------------------------------------------------------------------------
    public ENUM_StoreType emStoreType = ENUM_StoreType.Normal;

    //------------------------------------------------------------------------------------------

    private static List<S_StoreSlotInfo> m_FilterStore = new List<S_StoreSlotInfo>();
    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        FilterStoreList();

        foreach (S_StoreSlotInfo pInfo in m_FilterStore)
        {
            pGameDatas.Add(pInfo);
        }
    }

    private void FilterStoreList()
    {
        m_FilterStore.Clear();

        Dictionary<int, int> IDAndStackMapping = null;

        if (bLimitTimeStore)
        {
            IDAndStackMapping = Project1App.instance.StoreSys.GetStoreItem(emStoreType, true);
        }
        else
        {
            IDAndStackMapping = Project1App.instance.StoreSys.GetStoreItem(emStoreType, false);
        }

        // The warning is logged only when the wait-response UI is hidden.
        if (IDAndStackMapping == null)
        {
            //收到伺服器訊息，但是資料還是null，需先斷定是否正在protocel裡
            if (UI_WaitRespone.Instance.IsVisible() == false)
            {
                Debug.LogWarning("UIItemStore.ShowItemStore:無法取得商店[" + emStoreType + "]的資料");
            }

            return;
        }

        //把資料從Dictionary轉到List
        foreach (int pItemID in IDAndStackMapping.Keys)
        {
            int Amount = IDAndStackMapping[pItemID];
            m_FilterStore.Add(new S_StoreSlotInfo(pItemID, Amount));
        }
    }
}

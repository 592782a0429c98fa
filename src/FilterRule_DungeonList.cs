/*
 * Walks every dungeon template in order and adds one list entry, holding the template's GUID, for
 * each dungeon in chapter ChNo whose type fits the mode. Elite dungeons are kept when bEliteMode
 * is set, and Main dungeons otherwise.
 */
using System.Collections.Generic;
using GameFramework;

public class FilterRule_DungeonList : I_GameDataFilterRule
{
    public int ChNo; // ch.x
    public bool bEliteMode;// 關卡列表

    private static List<S_DungeonListData> m_FilterDungeon = new List<S_DungeonListData>();

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        int iSize = GameDataDB.DungeonDB.GetDataSize();
        // Rewinds the ordered cursor so GetDataByOrder starts at the first entry; the loop then
        // calls it exactly iSize times.
        GameDataDB.DungeonDB.ResetByOrder();

        for (int i = 0; i < iSize; i++) {
            S_Dungeon_Tmp pTmp = GameDataDB.DungeonDB.GetDataByOrder();
            if (null == pTmp)
                continue;

            if (pTmp.ChNo != ChNo)//篩選ChNo
                continue;

            bool bIsRight = false;
            bIsRight = bEliteMode && pTmp.emDungeonType == ENUM_DungeonType.Elite;
            bIsRight |= !bEliteMode && pTmp.emDungeonType == ENUM_DungeonType.Main;

            if (!bIsRight)//如果不是我們要的Dungeon Type就直接濾掉
                continue;

            var pListData = new S_DungeonListData();
            pListData.DungeonDBFID = pTmp.GetGUID();
            pGameDatas.Add(pListData);
        }
    }
}

/*
 * Builds one row of five PVP pet slots and fills them from a pet team. Init clones the "PetItem"
 * child five times into "PetItemGrid" and then destroys the original, so only the clones remain.
 * ShowPVPPet clears every slot before filling them in team order, which leaves slots past the team
 * size empty.
 */
using System.Collections.Generic;
using UnityEngine;


public class cUIPVPPetInfo
{

    // 根GameObject
    GameObject m_RootGameObj;

    public NGUIGrid m_PVPPet_Grid;

    public List<cUIPVPPetInfoSlot> m_PVPPet_Items = new List<cUIPVPPetInfoSlot>();

    public cUIPVPPetInfo()
    {
    }

    public void Release()
    {
        foreach (cUIPVPPetInfoSlot PVPPetInfo in m_PVPPet_Items)
        {
            PVPPetInfo.Release();
        }
        m_RootGameObj = null;
    }

    public void Reset()
    {
        // Before Init, or after Release, m_RootGameObj is null and this does nothing.
        if (m_RootGameObj == null) return;
        foreach (cUIPVPPetInfoSlot cPetInfoEmpty in m_PVPPet_Items)
        {
            cPetInfoEmpty.SetVisible(false);
        }
    }


    public void Init(GameObject BaseObj, int SlotPos)
    {
        m_RootGameObj = BaseObj;
        m_PVPPet_Grid = GameFramework.NGUICustomTools.GetChild<NGUIGrid>(m_RootGameObj, "PetItemGrid");
        GameObject PVPPreSlot = GameFramework.NGUICustomTools.GetGameObject(m_RootGameObj, "PetItem", true);
        for (int i = 0; i < 5; ++i)
        {
            GameObject InstallObject = GameObject.Instantiate(PVPPreSlot) as GameObject;
            m_PVPPet_Grid.AddChild(InstallObject);

            cUIPVPPetInfoSlot NewInfo = new cUIPVPPetInfoSlot();
            // Example: row 2, i 3 gives slot 13, which the slot's click handler decodes as row 13
            // / 5 = 2, cell 13 % 5 = 3.
            NewInfo.Init(InstallObject, SlotPos * 5 + i);
            m_PVPPet_Items.Add(NewInfo);
        }
        GameObject.DestroyImmediate(PVPPreSlot);
        m_PVPPet_Grid.Reposition();
    }

    public void SetVisible(bool bValue)
    {
        m_RootGameObj.SetActive(bValue);
    }

    //顯示玩家PVP 編隊
    public void ShowPVPPet(PetPVPTeam pPetPVPTeam)
    {
        for (int i = 0; i < m_PVPPet_Items.Count; i++)
        {        
            m_PVPPet_Items[i].ClearPVPPetInfo();
        }
  
        int index = 0;
        foreach (S_PetData pPetData in pPetPVPTeam.Pets)
        {        
            if (index >= m_PVPPet_Items.Count)
            {
                Debug.LogWarning("PetPVPTeam有[" + pPetPVPTeam.Pets + "]個寵物,超出界面上可以顯示的寵物數量[" + m_PVPPet_Items.Count + "]");
                break;
            }

			m_PVPPet_Items[index].ShowPVPPetInfo(pPetData);

            index++;
        }

		m_PVPPet_Grid.Reposition();
    }
}

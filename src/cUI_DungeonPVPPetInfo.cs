/*
 * Drives a PVP panel with five pet slots and two win lights. Each slot has an icon, a disabled
 * marker and an HP bar. Init must run first: it clones a template item five times into the grid,
 * destroys the template and finds the lights. ShowPVPPet fills icons from each ID's pet template,
 * and InitPetHP sizes each bar to the pet's max HP. SetPetHP, called again and again, reads live
 * HP, and each slot's m_InitHPFinish flag decides whether a reading sets the bar's range, animates
 * it, or drops it to zero when the pet is gone. In every list method, ID index i maps to slot i.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class cUIDungeonPetPVPInfo
{
    GameObject m_RootGameObj;

    public NGUIGrid m_PVPPet_Grid;
    public List<cUIDungeonPetPVPInfoSlot> m_PVPPet_Items = new List<cUIDungeonPetPVPInfoSlot>();

    /// <summary>
    /// Two lights; SetLightIcon turns on the first WinCount of them.
    /// </summary>
    NGUISprite[] m_LightIconSprite = new NGUISprite[2];//勝利數量星星

    public cUIDungeonPetPVPInfo()
    {
    }

    /// <summary>
    /// Releases every slot and drops the root reference; after this, Reset returns early because
    /// the root is null.
    /// </summary>
    public void Release()
    {
        foreach (cUIDungeonPetPVPInfoSlot pSlot in m_PVPPet_Items)
        {
            pSlot.Release();
        }
        m_RootGameObj = null;
    }

    public void Reset()
    {
        if(m_RootGameObj == null)
        {
            return;
        }
        foreach (cUIDungeonPetPVPInfoSlot pSlot in m_PVPPet_Items)
        {
            pSlot.SetVisible(false);
        }
    }

    public void Init(GameObject BaseObj)
    {
        m_RootGameObj = BaseObj;

        m_PVPPet_Grid = NGUICustomTools.GetChild<NGUIGrid>(m_RootGameObj, "PetItemGrid");

        GameObject petItem = NGUICustomTools.GetGameObject(m_RootGameObj, "PetItem", true);

        // Five copies are made, which fixes the slot count at five; later methods log a warning
        // and stop for IDs past that count.
        for (int i = 0; i < 5; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(petItem) as GameObject;
            m_PVPPet_Grid.AddChild(item);
            cUIDungeonPetPVPInfoSlot slotpet = new cUIDungeonPetPVPInfoSlot();
            slotpet.Init(item);

            m_PVPPet_Items.Add(slotpet);

        }

        // The template itself is destroyed once cloning is done, leaving only the five copies,
        // which Reposition then lays out.
        UnityEngine.Object.DestroyImmediate(petItem);

        m_PVPPet_Grid.Reposition();

        for (int i = 0; i < m_LightIconSprite.Length; i++)
        {
            // Looks up WinItem1 and WinItem2, matching the array length, and starts each light in
            // the off state.
            GameObject parentObj = NGUICustomTools.GetGameObject(m_RootGameObj, string.Format("WinItem{0}", i + 1), true);
            m_LightIconSprite[i] = NGUICustomTools.GetChild<NGUISprite>(parentObj, "LightIconSprite");
            m_LightIconSprite[i].SetSpriteName("fight_light_off");
        }
    }

    //Update Effect
    public void Update()
    {
        // Advances every HP bar each time it is called, so animated SetPetHP changes only progress
        // while the owner keeps calling Update.
        for (int i = 0; i < m_PVPPet_Items.Count; i++)
        {
            m_PVPPet_Items[i].m_PetHPPrg.Update();
        }
    }

    public void SetVisible(bool bValue)
    {
        m_RootGameObj.SetActive(bValue);
    }

    /// <summary>
    /// Setting the flag to false makes the next SetPetHP reading for each slot reset that bar's
    /// range to the pet's current HP.
    /// </summary>
    public void SetSlotInitHPFinish(bool bValue)
    {
        for (int i = 0; i < m_PVPPet_Items.Count; i++)
        {
            m_PVPPet_Items[i].m_InitHPFinish = bValue;
        }
    }

    public void ClearPVPPet()
    {
        for (int i = 0; i < m_PVPPet_Items.Count; i++)
        {
            m_PVPPet_Items[i].ClearPVPPetInfo();
        }
    }

    public void ShowPVPPet(List<int> GameObjIDs)
    {
        // Every slot is cleared first, so slots past the end of the new list end up empty.
        for (int i = 0; i < m_PVPPet_Items.Count; i++)
        {
            m_PVPPet_Items[i].ClearPVPPetInfo();
        }

        // As in InitPetHP, IDs beyond the slot count are logged and not shown.
        for (int i = 0; i < GameObjIDs.Count; i++)
        {
            if (i >= m_PVPPet_Items.Count)
            {
                Debug.LogWarning("PetHPDatas有[" + GameObjIDs.Count + "]個寵物,超出界面上可以顯示的寵物數量[" + m_PVPPet_Items.Count + "]");
                break;
            }

            GameObjectSprite gameObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjIDs[i]);
            // A missing object or template skips only that slot and leaves it cleared; later pets
            // are not shifted forward.
            if (gameObj == null) continue;
            int RoleTempID = gameObj.GetPlayerGraph().iRoleTemplateID;
            S_Pet_Tmp petTmp = GameDataDB.PetDB.GetData(RoleTempID);
            if (petTmp == null)
            {
                Debug.LogWarning("SetPetTeamGameObjID:無法取得寵物[" + RoleTempID + "]的樣版");
                continue;
            }

            m_PVPPet_Items[i].ShowPVPPetInfo(petTmp);
        }

        m_PVPPet_Grid.Reposition();
    }

    public void SetLightIcon(int WinCount)
    {
        for (int i = 0; i < m_LightIconSprite.Length; i++)
        {
            // Example: WinCount 1 lights index 0 only, 0 or less lights none, and 2 or more lights
            // both.
            if (WinCount > i)
            {
                m_LightIconSprite[i].SetSpriteName("fight_light_on");
            }
            else
            {
                m_LightIconSprite[i].SetSpriteName("fight_light_off");
            }
        }
    }

    public void InitPetHP(List<int> GameObjIDs)
    {
        for (int i = 0; i < m_PVPPet_Items.Count; i++)
        {
            // Clearing hides every bar, so a slot whose object is missing stays hidden.
            m_PVPPet_Items[i].ClearPetHPPrg();
        }

        for (int i = 0; i < GameObjIDs.Count; i++)
        {
            if (i >= m_PVPPet_Items.Count)
            {
                Debug.LogWarning("PetHPDatas有[" + GameObjIDs.Count + "]個寵物,超出界面上可以顯示的寵物數量[" + m_PVPPet_Items.Count + "]");
                break;
            }

            GameObjectSprite gameObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjIDs[i]);
            if (gameObj == null) continue;
            m_PVPPet_Items[i].m_PetHPPrg.SetVisible(true);
            m_PVPPet_Items[i].m_PetHPPrg.SetRange(0, gameObj.GetPlayerGraph().iMaxHP); 
            // The bar starts full at its range maximum. Example: max HP 1200 gives range 0..1200
            // with value 1200, and the disabled marker stays hidden.
            m_PVPPet_Items[i].SetPetHPPrgValue(gameObj.GetPlayerGraph().iMaxHP, false);
        }
    }

    public void SetPetHP(List<int> GameObjIDs)
    {
        for (int i = 0; i < GameObjIDs.Count; i++)
        {
            if (i >= m_PVPPet_Items.Count)
            {
                Debug.LogWarning("PetHPDatas有[" + GameObjIDs.Count + "]個寵物,超出界面上可以顯示的寵物數量[" + m_PVPPet_Items.Count + "]");
                break;
            }

            // Live HP comes from the magic system rather than the object sprite used elsewhere. A
            // null result, once the slot's range is set, drops the bar to 0 and shows the disabled
            // marker.
            C_GameObjData PetObj = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(GameObjIDs[i]);
            if (PetObj == null)
            {
                if (m_PVPPet_Items[i].m_InitHPFinish == true)
                {
                    m_PVPPet_Items[i].SetPetHPPrgValue(0, false);
                }
            }
            else
            {
                if (m_PVPPet_Items[i].m_InitHPFinish == false)
                {
                    // On the first reading, the range maximum becomes the current HP, so the bar
                    // starts full. Example: a first reading of 800 gives range 0..800 at 800, and
                    // a later reading of 400 animates the bar to half.
                    m_PVPPet_Items[i].m_PetHPPrg.SetRange(0, PetObj.GetHP());
                    m_PVPPet_Items[i].m_InitHPFinish = true;
                    m_PVPPet_Items[i].SetPetHPPrgValue(PetObj.GetHP(), false);
                }
                else
                {
                    m_PVPPet_Items[i].SetPetHPPrgValue(PetObj.GetHP(), true);
                }
            }
        }
    }
}

public class cUIDungeonPetPVPInfoSlot : cUISlotBase
{
    private NGUISprite m_PetIconSprite;
    private NGUISprite m_PetDisableSprite;

    public NGUIProgressBar m_PetHPPrg;
    /// <summary>
    /// True once the bar's range has been fixed from a live HP reading; SetPetHP reads it to choose
    /// between setting the range and animating the bar.
    /// </summary>
    public bool m_InitHPFinish = false;

    public cUIDungeonPetPVPInfoSlot()
    {

    }

    public void Init(GameObject GameObjectParent)
    {
        m_RootGameObj = GameObjectParent;

        m_PetIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "PetIconSprite");
        m_PetIconSprite.SetVisible(false);

        m_PetDisableSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "PetDisableSprite");
        m_PetDisableSprite.SetVisible(false);

        m_PetHPPrg = NGUICustomTools.GetChild<NGUIProgressBar>(GameObjectParent, "PetHpProgressBar");

        ClearPetHPPrg();
    }

    public void ClearPVPPetInfo()
    {
        m_PetIconSprite.SetSpriteName(string.Empty);
        m_PetIconSprite.SetVisible(false);
        m_PetDisableSprite.SetVisible(false);
        ClearPetHPPrg();
    }

    public void ClearPetHPPrg()
    {
        // Range 0..1 at value 1 is a plain full bar, kept hidden until InitPetHP shows it.
        m_PetHPPrg.SetRange(0, 1);
        m_PetHPPrg.SetValue(1, false);
        m_PetHPPrg.SetVisible(false);
    }

    public void SetPetHPPrgValue(int value, bool bWithEffect)
    {
        if (bWithEffect)
        {
            m_PetHPPrg.SetValue_WithEffect(value);
        }
        else
        {
            m_PetHPPrg.SetValue(value, false);
        }

        // Only exactly 0 shows the disabled sprite; any other value hides it.
        if (value == 0)
        {
            m_PetDisableSprite.SetVisible(true);
        }
        else
        {
            m_PetDisableSprite.SetVisible(false);
        }
    }

    public void ShowPVPPetInfo(S_Pet_Tmp pPetTmp)
    {
        // A null template hides the icon but keeps the previous sprite name.
        if (pPetTmp == null)
        {
            m_PetIconSprite.SetVisible(false);
            return;
        }

        m_PetIconSprite.SetVisible(true);
        m_PetIconSprite.SetSpriteName(pPetTmp.Icon);
    }
}

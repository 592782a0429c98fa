/*
 * Displays one pet of a PVP team row and opens the pet-pickup UI when its button is clicked. Init
 * binds the button, icon, quality, level and star widgets under the given object and hides them;
 * ShowPVPPetInfo fills them, and ClearPVPPetInfo empties and hides them again. The click passes
 * the slot position as user data. If UI_PetPickup is not initialized yet, a wait indicator is
 * shown and the work runs later through a common coroutine; otherwise it runs at once. The handler
 * turns the slot position into a row and a cell, maps the row to a team position for the current
 * PVP team type, and hands that team's pets to the pickup UI.
 */
using System.Collections.Generic;
using UnityEngine;


public class cUIPVPPetInfoSlot : cUISlotBase
{
    private S_PetData m_PetData = null;

    private NGUIButton m_EditTeamBtn = null;

    private NGUISprite m_PetIconSprite = null;
    private NGUISprite m_PetLvIcon = null;

    private NGUISprite m_PetQualitySprite = null;

    private List<NGUISprite> m_PetLvSprites = new List<NGUISprite>();

    private cUIPetEvolutionStar m_PetEvolutionStar = new cUIPetEvolutionStar();


    public cUIPVPPetInfoSlot()
    {
    }

    public override void Release()
    {
        m_PetData = null;
        m_PetLvSprites.Clear();
        m_PetEvolutionStar.Release();

        base.Release();
    }

    public void Init(GameObject GameObjectParent, int SlotPos)
    {
        SetSlotPos(SlotPos);

        m_RootGameObj = GameObjectParent;

        // SlotPos becomes the button's user data, which ForCB_EditTeam_Click later reads back as
        // an int.
        m_EditTeamBtn = GameFramework.NGUICustomTools.SetButton(GameObjectParent, "PetItemBtn", OnEditTeam_Click, SlotPos, 0, "sound001");
        
        m_PetIconSprite = GameFramework.NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "PetIconSprite");
        m_PetIconSprite.SetVisible(false);

        m_PetQualitySprite = GameFramework.NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "PetQualitySprite");
        m_PetQualitySprite.SetVisible(false);

        m_PetLvIcon = GameFramework.NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "PetLvSprite");
        m_PetLvIcon.SetVisible(false);

        UITools.InitNumberSprite(GameObjectParent, "Number", "Sprite", m_PetLvSprites, 3);

        m_PetEvolutionStar.Init(GameObjectParent, "PetStar", UIStarType.No2);
    }

    public void SetEditTeamBtnVisible(bool bVisible)
    {
        m_EditTeamBtn.SetVisible(bVisible);
    }

    public void ClearPVPPetInfo()
    {
        m_PetData = null;

        m_PetIconSprite.SetSpriteName(string.Empty);
        m_PetIconSprite.SetVisible(false);

        m_PetQualitySprite.SetSpriteName(string.Empty);
        m_PetQualitySprite.SetVisible(false);

        UITools.ShowNumberSprite(-1, m_PetLvSprites, UINumberType.No3, UINumberSide.Left);
        m_PetLvIcon.SetVisible(false);

        m_PetEvolutionStar.Reset();
    }

    public void ShowPVPPetInfo(S_PetData pPetData)
    {
        // A null pet only clears m_PetData; the widgets keep what was last drawn, so callers clear
        // first, as cUIPVPPetInfo.ShowPVPPet does.
        if (pPetData == null)
        {
            m_PetData = null;
            return;
        }

        m_PetData = pPetData;

        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();

        // m_PetData is already set here, so a slot whose GetPetTmp returns null still holds the
        // pet but draws nothing.
        if (pPetTmp == null)
        {
            Debug.LogWarning("ShowPetInfo:取得的PetID[" + pPetData.iPetID + "]樣版是空的"); return;
        }

        m_PetIconSprite.SetVisible(true);
        m_PetIconSprite.SetSpriteName(pPetTmp.Icon);

        m_PetQualitySprite.SetVisible(true);
        UITools.ShowQuality(m_PetQualitySprite, pPetTmp.emQuality, UINumberType.No3); // 都顯示最小的圖

        m_PetLvIcon.SetVisible(true);
        UITools.ShowNumberSprite(pPetData.iExpLv, m_PetLvSprites, UINumberType.No3, UINumberSide.Left);

        m_PetEvolutionStar.ShowPetInfo(pPetData);
    }

    public void OnEditTeam_Click(NGUIElement Element, object UserData)
    {
        // Wrapped in a list because the deferred call receives a List<object>.
        List<object> UserDatas = new List<object>() { UserData };
        if (UI_PetPickup.Instance.IsInitialize() == false)
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(ForCB_EditTeam_Click, UserDatas, 0.01f);
        }
        else
        {
            ForCB_EditTeam_Click(UserDatas);
        }

    }

    void ForCB_EditTeam_Click(List<object> parms)
    {
        if (parms.Count == 0) return;

        // 基本清算
        // 列數 = iSlotPos / 5
        // 格子 = iSlotPos % 5

        int iSlotPos = (int)parms[0];
        //取得列數
        int iRow = iSlotPos / 5;
        //取得格子
        int iCell = iSlotPos % 5;

        //顯示挑寵界面
        ENUM_PetPVPTeamType emPetPVPTeamType = UI_PVPPetTeam.Instance.GetPetPVPTeamType();

        // Each team type owns three consecutive team positions, one per row. Example: team type
        // value 2 and row 1 give iType 1 and position 1 + 1 * 3 = 4.
        int iType = (int)emPetPVPTeamType - 1;

        int iTargetPetTeamPos = iRow + iType * 3;

        PetPVPTeam pPetPVPTeam = Project1App.RoleSys().GetPetPVPTeam().GetPetPVPTeamByTeamPos(iTargetPetTeamPos);

        List<S_PetData> pPetDatas = new List<S_PetData>(pPetPVPTeam.Pets);

        S_PetData pPickUpPetData = null;

        // If the cell is within the team, that pet is picked; otherwise the first pet's iPos is
        // used, or -1 if the team has no pets. Example: a team of 2 and cell 4 gives the first
        // pet's iPos.
        if (pPetDatas.Count > iCell)
        {
            pPickUpPetData = pPetDatas[iCell];
        }

        int iPickUpPetPos = -1;

        if (pPickUpPetData != null)
        {
            iPickUpPetPos = pPickUpPetData.iPos;
        }
        else
        {
            foreach (S_PetData pPetData in pPetDatas)
            {
                iPickUpPetPos = pPetData.iPos;
                break;
            }
        }

        UI_PetPickup.Instance.SetShowPickupPet_ForPetPVP(5, iPickUpPetPos, pPetDatas, iTargetPetTeamPos, emPetPVPTeamType, pPetPVPTeam.Pets,UI_PVPPetTeam.Instance.GetFunction());

        // Hiding here covers both paths, including the direct one, which never showed the
        // indicator.
        UI_WaitRespone.Instance.Hide();

    }
}

/*
 * One pet slot in the grid. Init finds the button, the selection frame and the pet icon under the
 * slot object, and puts the slot in the button's UserData so a click handler can get it back.
 * SetGameData accepts any I_GameData, but only an S_PetData with a template makes the icon
 * visible.
 */
using UnityEngine;
using GameFramework;

public class cUIPetViewPackageSlot : cUISlotBase
{
	NGUISprite			m_SelectedFrame;
	NGUISprite 			m_PetIcon;
	public	NGUIButton	Button;

	S_PetData 			m_TargetPet;

	public override void Init (GameObject GameObjectParent, int SlotPos)
	{
		m_RootGameObj 	= GameObjectParent;		
		SetSlotPos(SlotPos);

        Button          = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        // The container's click handler casts this UserData back to cUIPetViewPackageSlot.
        Button.SetUserData(this);
        Button.SetClickSound("sound002");

        m_SelectedFrame = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "SelectedFrame");
		// The frame starts hidden; the container shows it on selection.
		m_SelectedFrame.SetVisible(false);

        m_PetIcon		= NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "PetIconSprite");
	}

    public void SetSelectedFrameVisible(bool bValue)
    {
        m_SelectedFrame.SetVisible(bValue);   
    }

    public override void SetGameData(I_GameData pGameData)
    {
        // Data of any other type arrives as null and hides the icon.
        SetPetData(pGameData as S_PetData);
    }

    public override I_GameData GetGameData()
    {
        return (m_TargetPet);
    }
	
	void SetPetData(S_PetData pPetData)
    {
        // The pet is stored before the checks, so GetGameData and GetPetData return exactly what
        // was passed, even null or empty data.
        m_TargetPet = pPetData;

        if (pPetData == null || pPetData.IsEmpty())
        {
            Debug.LogWarning("cUIPetViewPackageSlot.SetPetDat:傳入的pPetData是空的");
            m_PetIcon.SetVisible(false);
            return;
        }
        S_Pet_Tmp TmpData = pPetData.GetPetTmp();
        if (TmpData == null)
        {
            Debug.LogWarning("cUIPetViewPackageSlot.SetPetDat:無法取得PetID["+pPetData.iPetID+"]的樣版");
            m_PetIcon.SetVisible(false);
            return;
        }
        // The icon is hidden when the data is empty or has no template, so a reused slot
        // does not show the previous icon.
        m_PetIcon.SetVisible(true);
        m_PetIcon.SetSpriteName(TmpData.Icon);
    }

	public S_PetData GetPetData()
	{
		return (m_TargetPet);
	}
}

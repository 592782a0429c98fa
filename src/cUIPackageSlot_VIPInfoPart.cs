/*
 * Carries a VIP type and the role's VIP level as slot data and displays them in a package slot.
 * GetVIPInfoData builds the data from the role system at call time. cUIPackageSlot_VIPInfoPart
 * accepts only that type and fills the common part and the level digits. Its button opens the
 * detail view for the stored data.
 */
using UnityEngine;
using System.Collections.Generic;

public class S_VIPInfoData : I_GameData
{
    public ENUM_VIPType emType;
    public int VIPLevel;


    public S_VIPInfoData()
    {
    
    }


	public static S_VIPInfoData GetVIPInfoData(ENUM_VIPType emType)
	{
        S_VIPInfoData vipInfoData = new S_VIPInfoData();
        
        vipInfoData.emType = emType;
        // The level is copied when the data is built, so the data does not follow later level
        // changes.
        vipInfoData.VIPLevel = Project1App.RoleSys().GetVIPLevel();

        return vipInfoData;
	}
}

public class cUIPackageSlot_VIPInfoPart : cUIPackageSlot_PartBase
{
    protected S_VIPInfoData m_pVIPData;
    NGUIButton m_VIPInfoBtn;

    List<NGUISprite> m_VIPLvSprites = new List<NGUISprite>();

    public cUIPackageSlot_VIPInfoPart()
    {
    }

    public override void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon, int SlotPos)
    {
        InitPartBase(pTmpObj, pCommon, SlotPos);

        m_VIPInfoBtn = GameFramework.NGUICustomTools.SetButton(pTmpObj, "VIPInfoBtn",
            new NGUIEventCallBack(OnVIPInfoBtn_Click), null, 0, "sound002");

        UITools.InitNumberSprite(pTmpObj, "Number", "Sprite", m_VIPLvSprites, 0x2);
    }

    public override void Release()
    {
        m_VIPLvSprites.Clear();

        base.Release();
    }

    public override bool SetGameData(I_GameData pData)
    {
        if (pData == null) { return false; }

        m_pVIPData = pData as S_VIPInfoData;
        // Any other data type returns false, so cUIPackageSlot hides this part.
        if (m_pVIPData == null) { return false; }

        base.SetVisible(true);

        ResetCommonPart();

        // In the new UI the common part is shown with empty text; otherwise it is shown with a
        // text from the string table.
        if (m_bNewUI)
        {
            ShowCommonPart(string.Empty);
        }
        else
        {
            ShowCommonPart(GameDataDB.StrID(1050));
        }

        m_VIPInfoBtn.SetVisible(true);
        //VIPLvLabel
        UITools.ShowNumberSprite(m_pVIPData.VIPLevel, m_VIPLvSprites, UINumberType.No11, UINumberSide.Left);

        return true;
    }

    public override GameObject GetShowIcon()
    {
        if (m_pVIPData == null) { return null; }

        return GameObject.Instantiate(m_PartGameObject) as GameObject;
    }

    void OnVIPInfoBtn_Click(NGUIElement Element, object UserData)
    {
        // Uses whatever m_pVIPData holds at click time, together with the store list's current
        // function.
        UI_ItemMoreInfo.Instance.SetShowGameData( m_pVIPData , UI_StoreList.Instance.GetFunction()); 
    }
}

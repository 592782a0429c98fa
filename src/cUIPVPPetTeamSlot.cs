/*
 * Shows one PVP pet team slot. Init binds the team-number and power labels, an edit button
 * carrying the slot position, and a nested pet info panel. SetGameData then shows the team's power
 * and pets, plus a strength icon that compares the team with the player's own attack team in the
 * same slot. RefreshUI switches between edit mode, when the PVP team screen targets the player,
 * and comparison mode otherwise. Clicking edit may first wait for the pet pickup screen to
 * initialize through a short coroutine, then opens it on the matching team.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class cUIPVPPetTeamSlot : cUISlotBase
{
    //
    // Enum
    //
    enum StrID
    {
        Team = 0,
        Power = 1
    }

    //
    // Private Field
    //
    PetPVPTeam m_PetPVPTeamData;
    cUIPVPPetInfo m_UIPVPPetInfo;

    C_TextMapping m_TextMapping = new C_TextMapping();
    NGUILabel m_TeamNumLab;
    NGUILabel m_PowerLab;
    public NGUIButton m_EditTeamBtn;

    NGUISprite m_TeamIconSprite;
    NGUISprite m_CompareIconSprite;

    //
    // Override Function
    //
    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        SetSlotPos(SlotPos);

        // m_RootGameObj must be set before InitUIPVPPetInfo, which looks up the PetInfo child
        // under it.
        m_RootGameObj = GameObjectParent;
        InitUIPVPPetInfo();

        //設定Title區塊資訊
        NGUICustomTools.SetLabel(GameObjectParent, "PowerTitleLab",                1304);
        m_TextMapping.Release();
        m_TextMapping.Register_Label(GameObjectParent, (int)StrID.Team, "TeamNumLab");
        m_TextMapping.Register_Label(GameObjectParent, (int)StrID.Power, "PowerLab");
        // Slot positions are zero-based, so the shown team number is SlotPos + 1 (slot 0 shows
        // team 1).
        m_TextMapping.ShowText((int)StrID.Team, string.Format(GameDataDB.StrID(1317), SlotPos + 1), true);
        // The slot position is stored as the button's user data; OnEditTeam_Click forwards it and
        // ForCB_EditTeam_Click casts it back to int.
        m_EditTeamBtn = NGUICustomTools.SetButton(GameObjectParent,         "EditTeamBtn",      OnEditTeam_Click, SlotPos ,
                                                                            1307, "sound001");
        m_EditTeamBtn.SetVisible(false);

        m_TeamIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent,"TeamIconSprite");
        m_CompareIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "CompareIconSprite");
        m_CompareIconSprite.SetVisible(false);

        // The slot starts hidden; RefreshUI later decides which buttons and icons appear once data
        // is set.
        SetVisible(false);
    }

    public override void Release()
    {
        // The nested pet panel is created by this slot in Init, so the slot releases it before its
        // own base release.
        m_UIPVPPetInfo.Release();
        base.Release();
    }

    void InitUIPVPPetInfo()
    {
        GameObject UIPVPPetGameObject = NGUICustomTools.GetGameObject(m_RootGameObj, "PetInfo");
        m_UIPVPPetInfo = new cUIPVPPetInfo();
        m_UIPVPPetInfo.Init(UIPVPPetGameObject,m_SlotPos);
    }

    public override void SetGameData(I_GameData pGameData)
    {
        // The as-cast gives null for any other data type; SetPVPPetTeamInfo then logs and returns,
        // and GetGameData returns null.
        m_PetPVPTeamData = pGameData as PetPVPTeam;
        SetPVPPetTeamInfo(pGameData as PetPVPTeam);
    }

    public override I_GameData GetGameData()
    {
        return m_PetPVPTeamData;
    }

    void SetPVPPetTeamInfo( PetPVPTeam pPVPPetTeamData )
    {
        if (pPVPPetTeamData == null)
        {
            GameDebug.LogWarning("SetPVPPetTeamInfo:要設定的PVP寵物隊伍資訊是空的");
            return;
        }

        // The comparison always uses the player's Attack team at the same slot position, whichever
        // team type is being shown.
        PetPVPTeam selfTeam = Project1App.RoleSys().GetPetPVPTeam().GetPetPVPTeamByTeamType( ENUM_PetPVPTeamType.Attack, m_SlotPos );
        int myPower = UI_PVPPetTeam.GetPVPPetTeamPower(selfTeam.Pets);
        int targetPower = UI_PVPPetTeam.GetPVPPetTeamPower(pPVPPetTeamData.Pets);

        m_TextMapping.ShowText((int)StrID.Power, targetPower.ToString() , true);

        m_UIPVPPetInfo.ShowPVPPet(pPVPPetTeamData);

        // The bands sit at ±10% of the player's power. With myPower 1000: target 850 gives
        // strength_1, targets 900 through 1100 give strength_3, and target 1150 gives strength_5.
        if (targetPower < myPower * 0.9f)
        {
            m_CompareIconSprite.SetSpriteName("pvp_enemy_team_strength_1");
        }
        else if (targetPower >= myPower * 0.9f && targetPower <= myPower * 1.1f)
        {
            m_CompareIconSprite.SetSpriteName("pvp_enemy_team_strength_3");
        }
        else if (targetPower > myPower * 1.1f)
        {
            m_CompareIconSprite.SetSpriteName("pvp_enemy_team_strength_5");
        }

        // The compare sprite is set even for the player's own teams, but RefreshUI only makes it
        // visible for other targets.
        RefreshUI();
    }

    void RefreshUI()
    {
        m_EditTeamBtn.SetVisible(false);
        m_CompareIconSprite.SetVisible(false);

        // Self mode shows the team and per-pet edit buttons. Any other target hides them and shows
        // the compare icon instead.
        if (UI_PVPPetTeam.Instance.m_emTargetType == ENUM_TargetType.Self)
        {
            m_EditTeamBtn.SetVisible(true);
            m_TeamIconSprite.SetSpriteName("pvp_team_player");

            foreach (cUIPVPPetInfoSlot Slot in m_UIPVPPetInfo.m_PVPPet_Items)
            {
                Slot.SetEditTeamBtnVisible(true);
            }
        }
        else
        {
            m_CompareIconSprite.SetVisible(true);
            m_TeamIconSprite.SetSpriteName("pvp_team_target");

            foreach (cUIPVPPetInfoSlot Slot in m_UIPVPPetInfo.m_PVPPet_Items)
            {
                Slot.SetEditTeamBtnVisible(false);
            }
        }
    }

    public void OnEditTeam_Click(NGUIElement Element, System.Object UserData)
    {
        var InParams = new List<object>() { UserData};
        // If the pickup screen isn't initialized yet, a wait overlay is shown and the callback is
        // deferred by 0.01s through a coroutine; otherwise the callback runs at once.
        if( UI_PetPickup.Instance.IsInitialize() == false )
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(new CallBackForCommonWithParms(ForCB_EditTeam_Click), InParams , 0.01f);
        }
        else
        {
            ForCB_EditTeam_Click(InParams);
        }
    }

    void ForCB_EditTeam_Click(List<object> parms)
    {
        if( parms.Count == 0 )
        {
            return;
        }


        int pos = (int)parms[0];
        int TeamPos = pos;

        //由玩家目前所在的Container(Attack Defend) 計算隊伍真正的位置
        ENUM_PetPVPTeamType PVPPetTeamType = UI_PVPPetTeam.Instance.GetPetPVPTeamType();
        // Each team type holds three teams. Example: a team type with enum value 2 and TeamPos 1
        // gives an offset of 1 and a RealTeamPos of 1 + 3 = 4.
        int TeamTypeOffset = ((int)PVPPetTeamType - 1);
        int RealTeamPos = TeamPos + TeamTypeOffset * 3;

        PetPVPTeam TargetPVPTeam = Project1App.RoleSys().GetPetPVPTeam().GetPetPVPTeamByTeamPos(RealTeamPos);
        List<S_PetData> SitPetList = new List<S_PetData>(TargetPVPTeam.Pets);

        // Takes the iPos of the team's first pet, or keeps -1 when the team has no pets.
        int SitPetPos = -1;
        foreach (S_PetData petData in SitPetList)
        {
            SitPetPos = petData.iPos;
            break;
        }
                                                                          //將開啟的寵物Container設定為PVP
        UI_PetPickup.Instance.SetShowPickupPet_ForPetPVP( 5, SitPetPos, SitPetList, RealTeamPos, PVPPetTeamType, TargetPVPTeam.Pets,UI_PVPPetTeam.Instance.GetFunction() );

        // Closes the wait overlay opened on the deferred path; on the direct path no overlay was
        // shown.
        UI_WaitRespone.Instance.Hide();

    }
}

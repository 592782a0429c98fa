/*
 * Shows the screen for confirming entry to a normal or campaign dungeon, a PVP fight or a PVP
 * practice, and sends the matching start request once the player agrees. One of the SetShow*
 * methods records the target and the return route in this singleton's fields, then opens the
 * screen through UI_FunctionBar. Show reads those fields to attach the role-change and
 * dungeon-info panels and fill them. The next button, or the separate UI_DungeonEnterBar, goes
 * either through the friend list or straight to AskEnterDungeon. Its confirm box ends in
 * DoDungeonEnter, which sends the start request for the recorded target.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;

/// <summary>
/// 關卡進入畫面(包含關卡主畫面)
/// </summary>
public class UI_DungeonEnter : NGUIChild
{
    const string GUI_PREFAB_PATH = "DungeonEnterGUI";
    /// <summary>
    /// Lazily created by Instance; the constructor is private, so every caller shares this one
    /// object and its recorded dungeon state.
    /// </summary>
    static UI_DungeonEnter _instance;

    cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    UI_RoleChange m_RoleChange;
    UI_DungeonInfo m_DungeonInfo;
    cUIDungeonEnterSelectItem m_SelectItem = new cUIDungeonEnterSelectItem();

    /// <summary>
    /// Selects the branch in Show, AskEnterDungeon, DoDungeonEnter, the back handling and the
    /// enter-bar check; it is written only by the SetShow* methods.
    /// </summary>
    ENUM_EnterDungeonType m_emEnterDungeonType;
    /// <summary>
    /// Set to -1 by the PVP and practice setters; for campaigns it is derived from the campaign
    /// template.
    /// </summary>
    int m_DungeonDBFID = 0;                                 //要進去關卡的DBFID
    S_RolePVPQueryData m_RolePVPQueryData;                  //PVP的目標角色

    int m_CompaignDBFID = 0;                                //關卡活動的DBFID
    ENUM_DungeonCompaignType m_emCompaignType;              //關卡活動的類別
    /// <summary>
    /// Read only for the Normal type, where Map and DungeonList are the handled values.
    /// </summary>
    ENUM_Function m_emReturn;                               //關卡進入在UI上的返回方式
    /// <summary>
    /// Set true by InitPackageSlot and cleared by ReleaseUI, so it tracks whether the item slots
    /// were bound since the last release.
    /// </summary>
    public bool m_bInitPackageSlot = false;

    UI_DungeonEnter() :
        base( GUI_PREFAB_PATH )
    {
    }

    public static UI_DungeonEnter Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = new UI_DungeonEnter();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    public override void Initialize()
    {
        // Guarded so that the repeated calls from InitPackageSlot and ShowEnterDungeon do not
        // rebuild the UI.
        if ( IsInitialize() )
        {
            return;
        }
        base.Initialize();


        // The two panels are shared singletons; Show attaches their GameObjects under this screen,
        // and Hide hands them back.
        m_RoleChange = UI_RoleChange.Instance;
        m_DungeonInfo = UI_DungeonInfo.Instance;
        // The selected-item widget is bound to the "UserItem" child of this screen's prefab;
        // ReleaseUI releases it again.
        m_SelectItem.Init( NGUICustomTools.GetGameObject( m_BaseGUI, "UserItem", true ) );

        InitTitle();
        EnalbeFadeEffect( true );
    }

    /// <summary>
    /// 釋放UI
    /// </summary>
    public override void ReleaseUI()
    {
        m_SelectItem.Release();
        m_bInitPackageSlot = false;
        base.ReleaseUI();
    }

    /// <summary>
    /// 初始化標頭列
    /// </summary>
    void InitTitle()
    {
        // Both title-bar buttons go back into this class: the previous button follows the same
        // route as the device back key, and the next button goes to OnNextBtn_Click.
        m_TitleBar.Init_ByAutoClone( m_BaseGUI, 347 );
        m_TitleBar.SetPreBtn_CB( new NGUIEventCallBack( OnBackBtn_Click ) );
        m_TitleBar.SetNextBtn_CB( new NGUIEventCallBack( OnNextBtn_Click ) );
        m_TitleBar.SetNextBtn_Text( GameDataDB.StrID( 349 ) );
    }

    /// <summary>
    /// 初始化物品欄位
    /// </summary>
    public void InitPackageSlot( GameObject pGameObject )
    {
        // Can be called before the screen was ever shown, so it initializes on demand before
        // binding the slots.
        if ( !IsInitialize() )
        {
            Initialize();
        }
        m_SelectItem.InitPackageSlot( pGameObject );
        m_bInitPackageSlot = true;
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI()
    {
        // m_RoleChange is null until Initialize has run, hence the check; the role info and item
        // panels are refreshed unconditionally.
        if ( m_RoleChange != null )
        {
            m_RoleChange.Refresh();
        }
        UI_RoleInfo.Instance.RefreshUI();
        m_SelectItem.RefreshUI();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI_ForAssetFriend()
    {
    }

    public override void Show()
    {
        // The order matters: the shared panels are attached first, then the lobby state is set,
        // and only then does the content filled by the type switch go into them.
        base.Show();

        #region 先顯示其它物件
        if ( m_RoleChange != null )
        {
            m_RoleChange.SetFightHeroID();
            m_RoleChange.Show();
            
            // For PVP and practice, m_DungeonDBFID is -1; the extra hero unlocks apply only when a
            // dungeon template is found.
            S_Dungeon_Tmp Dungeon = GameDataDB.DungeonDB.GetData( m_DungeonDBFID );
            if ( Dungeon != null )
            {
                switch ( Dungeon.emEnterCheckType )
                {
                    // Weapon-checked dungeons add no limited-time heroes; only Stone, Hero and Pet
                    // checks do.
                    case ENUM_EnterChecktype.ArmonWeapon:
                        break;
                    case ENUM_EnterChecktype.Stone:
                    case ENUM_EnterChecktype.Hero:
                    case ENUM_EnterChecktype.Pet:
                        {
                            //限定期間活動開放的角色要可以直接選取
                            m_RoleChange.AddLimitChooseHeroID( Dungeon.GetLimitTimeCompaignUnlockHeroIDs() );
                        }
                    break;
                }
            }
            // Refreshed after the extra hero IDs were added, so that the list includes them.
            m_RoleChange.Refresh();
            // The panel's GameObject is re-parented under this screen at the local origin; Hide
            // calls JoinUIRoot on it.
            NGUICustomTools.AddGameObject( m_BaseGUI, m_RoleChange.GetGameObject(), Vector3.zero );
        }

        if ( m_DungeonInfo != null )
        {
            m_DungeonInfo.Show();
            NGUICustomTools.AddGameObject( m_BaseGUI, m_DungeonInfo.GetGameObject(), Vector3.zero );
        }
        #endregion
        // Clears any friend-assist pet chosen earlier before this screen marks the lobby as being
        // in the EnterDungeon state.
        Project1App.instance.LobbySystem.ResetFriendAssertPet();
        Project1App.instance.LobbySystem.SetLobbyState( ENUM_LobbyState.EnterDungeon, true );
        // Normal and campaign dungeons show the dungeon text and monster list; the three PVP-like
        // types show the opponent summary instead.
        switch ( m_emEnterDungeonType )
        {
            case ENUM_EnterDungeonType.Normal:      //一般關卡
            case ENUM_EnterDungeonType.Compaign:    //活動關卡
                {
                    ShowEnterDungeon( m_DungeonDBFID );
                }
                break;
            case ENUM_EnterDungeonType.PVP:         //PVP
            case ENUM_EnterDungeonType.Practice_MySelf:
            case ENUM_EnterDungeonType.Practice_Friend:
                {
                    ShowPVPDungeonInfo();
                }
                break;
            default:
                {
                    Debug.LogWarning( "沒有針對[" + m_emEnterDungeonType + "]進行顯示設定" );
                }
                break;
        }

        UI_RoleInfo.Instance.Show();
        m_SelectItem.RefreshUI();

        // Runs last, after the content is set, because it decides between the title-bar next
        // button and the separate enter bar.
        CheckShowDungeonEnterBar();
    }

    /// <summary>
    /// 顯示(反回)
    /// </summary>
    public void Show_ForReturn()
    {
        // Used by the item pickup screen's previous button; it only changes the fade to a back
        // transition and keeps the recorded target.
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }

    /// <summary>
    /// 隱藏
    /// </summary>
    public override void Hide()
    {
        // Returns early when already hidden, so that the child panels are not hidden or re-rooted
        // a second time.
        if ( !IsVisible() )
        {
            return;
        }
        base.Hide();

        if ( m_RoleChange != null && m_RoleChange.IsVisible() )
        {
            m_RoleChange.Hide();
        }

        if ( m_DungeonInfo != null )
        {
            m_DungeonInfo.Hide();
        }

        // The friends' score rank that ShowDungeonInfo put beside it goes with it.
        if ( UI_DungeonScoreRank.Instance.IsVisible() )
        {
            UI_DungeonScoreRank.Instance.Hide();
        }

        // JoinUIRoot is the counterpart of Show attaching the role panel under m_BaseGUI.
        if ( m_RoleChange != null && m_RoleChange.IsInitialize() )
        {
            m_RoleChange.JoinUIRoot();
        }

        if ( m_DungeonInfo != null && m_RoleChange.IsInitialize() )
        {
            m_DungeonInfo.JoinUIRoot();
        }
        // The enter bar is hidden along with the screen, whichever button mode
        // CheckShowDungeonEnterBar chose.
        UI_DungeonEnterBar.Instance.Hide();
    }

    #region UI的顯示/隱藏轉移 (請依功能各自實作)
    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject( true );
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject( false );
    }
    #endregion

    public override bool OnDeviceReturnBtnPress()
    {
        // Sends the player back to the screen they came from: for normal dungeons by m_emReturn,
        // for PVP to the challenge list, for practice to the target list, and for campaigns to the
        // campaign list.
        switch ( m_emEnterDungeonType )
        {
            case ENUM_EnterDungeonType.Normal:      //一般關卡
                {
                    switch ( m_emReturn )
                    {
                        case ENUM_Function.Map:
                            UI_DungeonMap.Instance.SetShowDungeonMap();
                            break;
                        case ENUM_Function.DungeonList:
                            UI_DungeonList.Instance.Show_ForReturn();
                            break;
                        default:
                            {
                                Debug.LogWarning( "沒有針對[" + m_emReturn + "]設定反回方式" );
                            }
                            break;
                    }
                }
                break;
            case ENUM_EnterDungeonType.PVP:         //PVP
                {
                    UI_PVPChallenge.Instance.Show_ForReturn();
                }
                break;
            case ENUM_EnterDungeonType.Practice_MySelf:
            case ENUM_EnterDungeonType.Practice_Friend:
                {
                    UI_PVPTarget.Instance.Show_ForReturn();
                }
                break;
            case ENUM_EnterDungeonType.Compaign:    //活動關卡
                {
                    UI_CompaignList.Instance.Show_ForReturn();
                }
                break;
            default:
                {
                    Debug.LogWarning( "OnBackBtn_Click:沒有針對[" + m_emEnterDungeonType + "]進行實作" );
                }
                break;
        }
        // Reports the key as handled in every case, including the types that only log a warning.
        return true;
    }

    #region 將要顯示的關卡資訊記錄下來                
    public void SetShowEnterdungeon( int DungeonDBFID, ENUM_Function emReturn )
    {
        // If a gate fails, nothing is recorded and the screen is not opened, so the previous
        // target stays in the fields.
        if ( !CheckCanEnter() )
        {
            return;
        }
        m_emEnterDungeonType = ENUM_EnterDungeonType.Normal;
        m_DungeonDBFID = DungeonDBFID;
        // The PVP target is cleared so that a later GetPVPTarget does not return an opponent from
        // an earlier fight.
        m_RolePVPQueryData = null;
        m_emReturn = emReturn;
        SetFadeInType( ENUM_UIFadeType.ScaleIn );
        // The fields are written before the screen is opened, because Show dispatches on them.
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }

    public void SetShowPVPDungeon( S_RolePVPQueryData pTargetRole )
    {
        if ( !CheckCanEnter() )
        {
            return;
        }

        m_emEnterDungeonType = ENUM_EnterDungeonType.PVP;
        // -1 marks that there is no dungeon template; AskEnterDungeon and DoDungeonEnter take the
        // PVP branch, which does not read it.
        m_DungeonDBFID = -1;
        m_RolePVPQueryData = pTargetRole;
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }

    public void SetShowPracticeDungeon_MySelf( S_RolePVPQueryData pTargetRole )
    {
        // The two practice setters do not call CheckCanEnter; they always overwrite the recorded
        // target and open the screen.
        m_emEnterDungeonType = ENUM_EnterDungeonType.Practice_MySelf;
        m_DungeonDBFID = -1;
        m_RolePVPQueryData = pTargetRole;
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }

    public void SetShowPracticeDungeon_WithFriend( S_RolePVPQueryData pTargetRole )
    {
        m_emEnterDungeonType = ENUM_EnterDungeonType.Practice_Friend;
        m_DungeonDBFID = -1;
        m_RolePVPQueryData = pTargetRole;
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }

    public void SetShowCompaignDungeon( ENUM_DungeonCompaignType emCompaignType, int CompaignDBFID )
    {
        if ( !CheckCanEnter() )
        {
            return;
        }

        m_emEnterDungeonType = ENUM_EnterDungeonType.Compaign;
        m_emCompaignType = emCompaignType;
        m_CompaignDBFID = CompaignDBFID;
        // Only the campaign ID and type are sent when entering, but the dungeon ID is still needed
        // for the mob list, hero limit, fruit cost and logs.
        m_DungeonDBFID = S_DungeonCompaign_Tmp.GetDungeonDBFID( CompaignDBFID );
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }

    /// <summary>
    /// 取得關卡種類
    /// </summary>
    public ENUM_EnterDungeonType GetEnterDungeonType()
    {
        return m_emEnterDungeonType;
    }

    /// <summary>
    /// 取得PVP目標
    /// </summary>
    public S_RolePVPQueryData GetPVPTarget()
    {
        return m_RolePVPQueryData;
    }
    #endregion

    /// <summary>
    /// 檢查是否可以進入關卡
    /// </summary>
    bool CheckCanEnter()
    {
        // There are three gates, checked in order, and the first failure shows its prompt and
        // stops the call. A hero without a weapon gets a notify box that leads to the weapon
        // screen. A full item body opens the item-body purchase prompt, and a full weapon-card
        // package opens the weapon-package purchase prompt.
        S_HeroData pHero = Project1App.RoleSys().GetNowHeroData();

        // With no current hero data, the weapon gate is skipped and only the two capacity checks
        // apply.
        if ( pHero != null && pHero.GeWeaponItem() == null )
        {
            UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID( 355 ), 50, CB_EnterDungeonCheckWeapon, null );
            return false;
        }
        if ( Project1App.RoleSys().GetItemBodyEmptyCount() == 0 )
        {
            Project1App.instance.StoreSys.ShowBuyMoreItemBody( GameDataDB.StrID( 393 ) );
            return false;
        }
        if ( Project1App.RoleSys().GetWeaponCardEmptyCount() == 0 )
        {
            Project1App.instance.StoreSys.ShowBuyMoreWeaponPackage( GameDataDB.StrID( 394 ) );
            return false;
        }

        return true;
    }

    void CB_EnterDungeonCheckWeapon( NGUIButton btn )
    {
        // The notify box's callback goes to the role screen with its weapon tab already selected,
        // so a weapon can be equipped.
        UI_Role.Instance.SetSelectType( ENUM_EquipSelect.Weapon );
        UI_FunctionBar.Instance.OpenFunctionBarUI( ENUM_Function.Role, true );
    }

    /// <summary>
    /// 顯示關卡資訊
    /// </summary>
    void ShowEnterDungeon( int DungeonDBFID )
    {
        if ( !IsInitialize() )
        {
            Initialize();
        }

        // A missing template hides the whole screen rather than showing it half-filled.
        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData( DungeonDBFID );
        if ( pDungeonTmp == null )
        {
            Debug.LogWarning( "UI_EnterDungeon:要開啟的副本[" + DungeonDBFID + "]的樣版存在" );
            Hide();
            return;
        }

        // The name label gets two lines: the dungeon name, then its description.
        string strDungeonName = string.Format( "{0}\n{1}", pDungeonTmp.Name, pDungeonTmp.Desc );

        // Every deployment of the dungeon adds its regular mobs and then its boss mobs, and
        // deployments without a template are skipped.
        List<string> MobName = new List<string>();
        for ( int i = 0, max = pDungeonTmp.MobDeployID.Count; i < max; ++i )
        {
            int iMobDeployID = pDungeonTmp.MobDeployID[ i ];
            S_DungeonDeploy_Tmp pMobTmp = GameDataDB.DungeonDeployDB.GetData( iMobDeployID );
            if ( pMobTmp == null )
            {
                Debug.LogWarning( "無法取得佈怪表[" + iMobDeployID + "]的樣版" );
                continue;
            }

            GetMobName( pMobTmp.MobDBFID, MobName );
            GetMobName( pMobTmp.BossDBFID, MobName );
        }
        if ( MobName.Count == 0 )
        {
            MobName.Add( "副本[" + DungeonDBFID + "]沒有設定任何佈怪資訊" );
            return;
        }

        System.Text.StringBuilder strBuilderMobName = new System.Text.StringBuilder();
        foreach ( string strName in MobName )
        {
            // Each name ends with a newline; for example, mobs [A, B] and a boss [A, C] give
            // "A\nB\nC\n", because GetMobName drops the repeated A.
            strBuilderMobName.Append( string.Format( "{0}\n", strName ) );
        }

        if ( m_DungeonInfo != null )
        {
            m_DungeonInfo.SetDungeonInfo( strDungeonName, strBuilderMobName.ToString() );
        }

        // The friends' score ranking for this dungeon is shown next to the info; Hide closes it
        // again.
        UI_DungeonScoreRank.Instance.ShowScoreRank( m_DungeonDBFID );
    }

    void ShowPVPDungeonInfo()
    {
        if ( m_DungeonInfo != null )
        {
            // The labels are cleared first, so that text from an earlier dungeon does not remain
            // when no PVP target is set.
            m_DungeonInfo.SetDungeonInfo( string.Empty, string.Empty );
        }

        if ( m_RolePVPQueryData == null )
        {
            Debug.LogWarning( "沒有設定要進PVP的對像" );
            return;
        }

        // The title line comes from a localized string and is followed by the opponent's role
        // name.
        string roleName = string.Format( "{0}\n{1}", GameDataDB.StrID( 357 ), m_RolePVPQueryData.RoleName );

        System.Text.StringBuilder strDesc = new System.Text.StringBuilder();
        // The three localized templates each take one value: the first hero's level, the second
        // hero's level, and the pet count, one per line.
        strDesc.Append( string.Format( GameDataDB.StrID( 358 ), m_RolePVPQueryData.Hero1Lv ) );
        strDesc.Append( "\n" );
        strDesc.Append( string.Format( GameDataDB.StrID( 359 ), m_RolePVPQueryData.Hero2Lv ) );
        strDesc.Append( "\n" );
        strDesc.Append( string.Format( GameDataDB.StrID( 360 ), m_RolePVPQueryData.PetCount ) );
        strDesc.Append( "\n" );

        if ( m_DungeonInfo != null )
        {
            m_DungeonInfo.SetDungeonInfo( roleName, strDesc.ToString() );
        }
    }

    void GetMobName( List<int> MobList, List<string> MobName )
    {
        // Entries without a mob template are skipped silently, unlike deployments in
        // ShowEnterDungeon, which log a warning.
        for ( int i = 0, max = MobList.Count; i < max; ++i )
        {
            int MobDBFID = MobList[ i ];
            S_Mob_Tmp pMobTmp = GameDataDB.MobDB.GetData( MobDBFID );
            if ( pMobTmp == null )
            {
                continue;
            }

            // A linear Contains check keeps the first occurrence of each name, so the order
            // follows the first appearance.
            if ( !MobName.Contains( pMobTmp.Name ) )
            {
                MobName.Add( pMobTmp.Name );
            }
        }
    }

    /// <summary>
    /// 取得角色目前使用的寵物等級
    /// </summary>
    public void SetHeroPetLv( int HeroPetLv )
    {
    }

    /// <summary>
    /// 取得角色朋友的寵物等級
    /// </summary>
    public void SetFriendPetLv( int FriendPetLv )
    {
    }

    #region 進入關卡 
    /// <summary>
    /// 詢問是否進入進入關卡
    /// </summary>
    public void AskEnterDungeon()
    {
        string strMessage = string.Empty;

        switch ( m_emEnterDungeonType )
        {
            case ENUM_EnterDungeonType.Normal:      //一般關卡
            case ENUM_EnterDungeonType.Compaign:    //活動關卡
                {
                    // Only dungeon-based types check the hero limit and the fruit cost; PVP-like
                    // types go straight to a fixed confirmation text.
                    if ( !CheckHeroLimit() )
                    {
                        return;
                    }

                    int FruitCost = S_Dungeon_Tmp.GetFruitCost( m_DungeonDBFID );
                    // -1 is the value that stops the question without any box; otherwise the cost
                    // is shown in the confirmation message.
                    if ( FruitCost == -1 )
                    {
                        Debug.LogWarning( "AskEnterDungeon:取得的消費為-1" );
                        return;
                    }
                    strMessage = string.Format( GameDataDB.StrID( 343 ), FruitCost );
                }
                break;
            case ENUM_EnterDungeonType.PVP:         //PVP
            case ENUM_EnterDungeonType.Practice_MySelf:
            case ENUM_EnterDungeonType.Practice_Friend:
                {
                    strMessage = GameDataDB.StrID( 342 );
                }
                break;
            default:
                {
                    Debug.LogWarning( "AskEnterDungeon:沒有針對[" + m_emEnterDungeonType + "]實作" );
                    return;
                }
        }

        // Confirming ends in CB_DungeonEnter, which runs DoDungeonEnter.
        UI_OkCancelBox.Instance.SetOkCancelBox( strMessage, 50, 51, CB_DungeonEnter, 0 );
    }

    /// <summary>
    /// 檢查角色限制
    /// </summary>
    bool CheckHeroLimit()
    {
        // -1 means that the template is missing, 0 means the dungeon is open to every hero, and
        // any other value is the one hero allowed.
        int LimitHeroID = S_Dungeon_Tmp.GetLimitHeroID( m_DungeonDBFID );
        if ( LimitHeroID == -1 )
        {
            Debug.LogWarning( "CheckHeroLimit:無法取得關卡[" + m_DungeonDBFID + "]樣版" );
            return false;
        }

        // For example, with limit 5 and current hero 3, a notify box names hero 5 and entry stops;
        // with limit 0 or 3, the check passes.
        if ( LimitHeroID != 0 &&                                                                    //不是全部角色適用的關卡
             LimitHeroID != Project1App.RoleSys().GetNowHeroID() )                                  //而且關卡開放的角色不是目前角色
        {
            string ErrMessage = string.Format( GameDataDB.StrID( 340 ), S_Hero_Tmp.GetHeroName( LimitHeroID ) );
            UI_OkCancelBox.Instance.SetNotifyBox( ErrMessage, 50, null, null );
            return false;
        }

        return true;
    }

    /// <summary>
    /// 檢查進入關卡的Ap消費
    /// </summary>
    bool CheckFruitCost()
    {

        return true;
    }

    /// <summary>
    /// 決定是否要進入關卡
    /// </summary>
    void CB_DungeonEnter( NGUIButton btn )
    {
        DoDungeonEnter();
    }

    /// <summary>
    /// 進入關卡
    /// </summary>
    public void DoDungeonEnter()
    {
        // The current hero is remembered as the last fighter before the request is sent, for every
        // type.
        UI_RoleChange.Instance.SetLastFightHeroID( Project1App.RoleSys().GetNowHeroID() );

        Debug.Log( "進入關卡[" + m_DungeonDBFID + "]" );
        List<int> CheckedItemDBFID = m_SelectItem.GetCheckedItemID();
        int[] ItemArray = null;

        // With nothing checked, the request still carries a one-element array whose only value is
        // 0 (new int[1]), never an empty one.
        if ( CheckedItemDBFID == null ||
             CheckedItemDBFID.Count == 0 )
        {
            ItemArray = new int[ 1 ];
        }
        else
        {
            ItemArray = CheckedItemDBFID.ToArray();
        }

        switch ( m_emEnterDungeonType )
        {
            case ENUM_EnterDungeonType.Normal:
                {
                    JsonSlot_Dungeon.CreateDungeon( m_DungeonDBFID, ItemArray );
                }
                break;
            case ENUM_EnterDungeonType.PVP:
            case ENUM_EnterDungeonType.Practice_Friend:
                {
                    if ( m_RolePVPQueryData == null )
                    {
                        UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID( 350 ), 50, null, null );
                        return;
                    }

                    bool bUsePlayForm = true;
                    // Friend practice sends true and a real PVP fight sends false for the fourth
                    // argument; the opponent is identified by world ID and role DBID.
                    if ( m_emEnterDungeonType == ENUM_EnterDungeonType.PVP )
                    {
                        bUsePlayForm = false;
                    }

                    JsonSlot_PVP.StartPVP( m_RolePVPQueryData.WorldID, m_RolePVPQueryData.RoleDBID, bUsePlayForm, ItemArray, ENUM_PVPType.Role );
                }
                break;
            case ENUM_EnterDungeonType.Practice_MySelf:
                {
                    JsonSlot_PVP.StartPVPPractice( ItemArray );
                }
                break;
            case ENUM_EnterDungeonType.Compaign:
                {
                    JsonSlot_Dungeon.BeginCompaign( m_emCompaignType, m_CompaignDBFID, ItemArray );
                }
                break;
            default:
                {
                    Debug.LogWarning( "DoDungeonEnter:沒有針對[" + m_emEnterDungeonType + "]進行實作" );
                    return;
                }
        }
        // The waiting overlay opens only after a request was sent; the null-target and
        // unknown-type branches return before it.
        UI_WaitRespone.Instance.Show();

        // AP use and the open log are recorded only for dungeon-based types, using the same fruit
        // cost that AskEnterDungeon showed.
        if ( m_emEnterDungeonType == ENUM_EnterDungeonType.Normal ||
             m_emEnterDungeonType == ENUM_EnterDungeonType.Compaign )
        {
            int apCost = S_Dungeon_Tmp.GetFruitCost( m_DungeonDBFID );
            GameLog.ApUse( ENUM_ApUse.Dungeon, m_DungeonDBFID, apCost );
            GameLog.Dungeon( ENUM_DungeonLog.Open, m_DungeonDBFID );
        }
    }
    #endregion

    void CheckShowDungeonEnterBar()
    {
        bool bHide = false;
        // Practice modes, and other modes when the FriendAssist function is closed, hide the
        // title-bar next button and use the standalone enter bar. With FriendAssist open, the next
        // button stays and the bar is hidden, and unknown types keep that default.
        switch ( m_emEnterDungeonType )
        {
            case ENUM_EnterDungeonType.Normal:      //一般關卡
            case ENUM_EnterDungeonType.PVP:         //PVP
            case ENUM_EnterDungeonType.Compaign:    //活動關卡
            {
                if ( UI_FunctionBar.CheckGameFunctionOpen( "FriendAssist", false ) )
                {
                    bHide = false;
                }
                else
                {
                    bHide = true;
                }
            }
            break;
            case ENUM_EnterDungeonType.Practice_MySelf:
            case ENUM_EnterDungeonType.Practice_Friend:
            {
                bHide = true;
            }
            break;
            default:
            {
                Debug.LogWarning("CheckShowDungeonEnterBar:沒有針對["+m_emEnterDungeonType + "]進行實作");
            }
            break;
        }

        // Exactly one of the two entry controls is visible at a time.
        m_TitleBar.SetNextBtn_Visible( !bHide );
        if ( bHide )
        {
            UI_DungeonEnterBar.Instance.Show();
        }
        else
        {
            UI_DungeonEnterBar.Instance.Hide();
        }
    }

    void OnNextBtn_Click( NGUIElement Element, object UserData )
    {
        switch ( m_emEnterDungeonType )
        {
            case ENUM_EnterDungeonType.Normal:          //一般關卡
            case ENUM_EnterDungeonType.PVP:             //PVP
            case ENUM_EnterDungeonType.Compaign:        //活動關卡
                {
                    //因為在UI開啟的時候會把朋友卡片拿來用,所以要多等一下
                    if ( UI_FunctionBar.CheckGameFunctionOpen( "FriendAssist", false ) )
                    {
                        // Help-role data is requested before the friend list opens; if the list
                        // was never initialized, the wait overlay covers the delayed open,
                        // otherwise it opens at once.
                        Project1App.instance.FriendSys.GetHelpRoleData_FromServer();
                        if ( !UI_FriendList.Instance.IsInitialize() )
                        {
                            UI_WaitRespone.Instance.Show();
                            Project1App.instance.StartCoroutineForCommon( CB_NextBtn_Click, new List<object>(), 0.01f );
                        }
                        else
                        {
                            CB_NextBtn_Click( new List<object>() );
                        }
                    }
                    else
                    {
                        UI_DungeonEnter.Instance.AskEnterDungeon();
                    }
                }
                break;
            case ENUM_EnterDungeonType.Practice_MySelf:
            case ENUM_EnterDungeonType.Practice_Friend:
                {
                    AskEnterDungeon();
                }
                break;
            default:
                {
                    Debug.LogWarning( "OnNextBtn_Click:沒有針對[" + m_emEnterDungeonType + "]進行實作" );
                }
                break;
        }
    }

    void CB_NextBtn_Click( List<object> parms )
    {
        // Opens the friend list with this screen's function as the return point, then closes the
        // wait overlay that OnNextBtn_Click may have shown.
        UI_FriendList.Instance.SetShowFrienList( ENUM_FriendListType.All, GetFunction() );
        UI_WaitRespone.Instance.Hide();
    }

    void OnBackBtn_Click( NGUIElement Element, object UserData )
    {
        // Goes through the same route as the device back key, so both stay in step.
        OnDeviceReturnBtnPress();
    }
}

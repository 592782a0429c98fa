//	DESC: 背包介面，顯示所有獸魂清單
//  DATE: 2015年7月29日

using UnityEngine;
using System.Collections.Generic;
using GameFramework;


/// <summary>
/// Singleton panel listing pets in a slot container, which reports selections back through two
/// callbacks.
/// </summary>
public class UI_PetViewPackage : GameFramework.NGUIChild 
{
	private const string GUI_PREFAB_PATH = "PetViewPackageGUI";
	
    private static UI_PetViewPackage _instance;
    public static UI_PetViewPackage Instance
    {
        get 
        {
            // Created lazily on first access; the constructor is private, so this property is the
            // only way to get the panel.
            if ( _instance == null )    _instance = new UI_PetViewPackage();
            return _instance; 
        }
    }
    private UI_PetViewPackage() : base( GUI_PREFAB_PATH ) {}

    public override void Initialize()
    {
        // Returning early on repeat calls keeps the base setup and the two callback registrations
        // from running twice.
        if ( IsInitialize() )   return;
        base.Initialize();
        
        //取得所有元件
        m_PetContainer.InitSlotContainer( m_BaseGUI );
        
        //註冊刷新訊息回呼
        m_PetContainer.SetGameDataOnSelectCB( this.OnGameDataOnSelected );         //設定道具物件選取後的回呼函式
        // A selected data item shows that pet in UI_PetView and plays the selection effect. A
        // clicked slot only springs the list to that slot and shows its highlight frame.
        m_PetContainer.SetPackageSlotOnClickCB( this.OnPackageSlotOnSelected );    //設定背包Slot點選後的回呼函式
        
    }
    
    public override void ReleaseUI()
    {
        // The container's slots are released before the base panel is released.
        m_PetContainer.Release();
        
        base.ReleaseUI();
    }
    //-----------------------------------------------------------------
    private SortRule_PetData        m_DefaultSortRule       = new SortRule_PetData( ENUM_PetSort.Quality );
    /// <summary>
    /// Owns every slot in the list; all lookups and effects below go through it.
    /// </summary>
    private cUIPetViewContainer     m_PetContainer          = new cUIPetViewContainer();
    public void ShowPetData( List<S_PetData> PetDatas )
    {
        Show();             //顯示UI

        //開始進行資料過濾與排序，將結果直接交給List物件顯示
        FilterRule_PetData fr = new FilterRule_PetData();
        // Each call uses the same quality-based sort rule.
        fr.SortRule = m_DefaultSortRule;
        List<I_GameData> ShowList = new List<I_GameData>();
        // ShowList starts empty and is filled by DoFilter before it goes to the container.
        fr.DoFilter( ShowList );

        m_PetContainer.ShowGameList( ShowList, true );
    }
    //跳到目錄中指定寵物sPetPos處
    public void SpringPetSlotToCenter( int PetPos )
    {
        int Pos = GetSlotPos_ByPetPos( PetPos );
        // A negative value means no visible slot holds this pet, so nothing is centred or played.
        if ( Pos < 0 )
        {
            Debug.LogWarning( "SpringPetSlotToCenter:無法取得PetPos[" + PetPos + "]在m_PetContainer上的SlotPos" );
            return;
        }
                
        m_PetContainer.SpringSlotToCenter( Pos );
        // The effect is played on the same slot that was just centred.
        PlaySelectedEffect_OnPetSlot( Pos );
    }
    //取得m_PetContainer中，sPetPos的SlotPos
    public int GetSlotPos_ByPetPos( int PetPos )
    {
        // Linear scan over the shown slots. It skips null slots, hidden slots, slots that are not
        // pet slots, and slots with missing or empty pet data. The match returns the slot's own
        // GetSlotPos, not the loop index i.
        int ShowCount = m_PetContainer.GetShowCount();
        for ( int i = 0 ; i < ShowCount ; ++i )
        {
            cUISlotBase PackageSlot = m_PetContainer.GetSlot( i );
            if ( PackageSlot == null )                      continue;
            if ( PackageSlot.IsVisible() == false )         continue;
            
            cUIPetViewPackageSlot PetSlot = PackageSlot as cUIPetViewPackageSlot;
            if ( PetSlot == null )  continue;
            S_PetData pd = PetSlot.GetPetData();
            if ( pd == null )               continue;
            if ( pd.IsEmpty() )             continue;
            
            if ( pd.iPos == PetPos )        return PackageSlot.GetSlotPos();
        }
        // -1 tells callers the pet was not found.
        return -1;
    }
    
    //撥放指定寵物的Selected特效
    private void PlaySelectedEffect_OnPetSlot( int SlotPos )
    {
        cUISlotBase PetSlot = m_PetContainer.GetSlot( SlotPos );
        if ( PetSlot == null )
        {
            Debug.LogWarning( "PlaySelectedEffect_OnPetSlot:無取得SlotPos[" + SlotPos + "]" );
            return;
        }
        
        UI_PackageBase.PlaySlotSelectedEffect( PetSlot.GetRootGameObject() );   //Base的函式為Public static，所以用這種方式撥放
    }

    //-----------------------------------------------------------------
    //裝置Return鍵的實作
    public override bool OnDeviceReturnBtnPress()
    {
        // Returning false leaves the return-key event unhandled, so it passes on to other
        // handlers.
        return false;       //將事件回傳出去讓別人知道
    }
    //-----------------------------------------------------------------
    private void OnGameDataOnSelected( int SlotPos, I_GameData pGameData )
    {
        // `as` gives null for data that is not S_PetData, and pd is passed on without a check.
        S_PetData pd = pGameData as S_PetData;
        // The index must be corrected before ShowPet reads it.
        UI_PetView.Instance.FixShowIndexInPetData( pd );        //確保從常駐Container縮小到PackageContainer的Index依然正確
        UI_PetView.Instance.ShowPet( false );                   //在UI_PetView中顯示寵物狀態
        
        //撥放選取之獸魂特效
        PlaySelectedEffect_OnPetSlot( SlotPos );
        m_PetContainer.SetSlotSelectedFrameVisible( SlotPos );
    }


    private void OnPackageSlotOnSelected( cUIPetViewPackageSlot pSlot )
    {
        //自動彈動到Slot處    
        m_PetContainer.SpringSlotToCenter( pSlot.GetSlotPos() );    
        
        //顯示Slot上的設定亮環
        m_PetContainer.SetSlotSelectedFrameVisible( pSlot.GetSlotPos() );
    }

}

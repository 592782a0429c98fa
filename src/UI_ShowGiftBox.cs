/*
 * Shows a reward dialog listing what a gift box, random gift box, quest, rank reward, item-mall
 * card or pet grants, with a title label, an icon and a scrollable description. Most public Show
 * methods look up their templates in GameDataDB and return with a warning when one is missing.
 * They then show the dialog, write the title and fill the shared m_InfoStr line list.
 * GetGiftItemInfo turns one gift entry into a "name x count" line, and ShowGiftBoxItem does this
 * for a whole box and appends the batch-use lines. ShowItemDesc joins the list into the
 * description label. Hide resets the scroll position, releases the button lock and fires a
 * one-shot close callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameFramework;
using UnityEngine;
//-----------------------------------------------------------------------------
public delegate void MouseEventCallbackDelegate(NGUIButton button);
//*****************************************************************************
// UI_ShowGiftBox:
//*****************************************************************************
public class UI_ShowGiftBox : NGUIChild
{
    private UI_ShowGiftBox() : base(GUI_PREFAB_PATH) { }
    /// <summary>
    /// Lazily creates the single instance; the private constructor passes the prefab path to the
    /// base class.
    /// </summary>
    public static UI_ShowGiftBox Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_ShowGiftBox();
            }
            return _instance;
        }
    }

    /// -----
    /// public
    /// -----

    /// <summary>
    /// 初始化
    /// </summary>
    public        override void Initialize()
    {
        // Initialization runs once; later calls return at once.
        if (IsInitialize())
            return;
        ///----------
        base.Initialize();

        m_InfoScrollView         = NGUICustomTools.GetChild<NGUIScrollView>(m_BaseGUI, "InfoPlane(ClippedView)");
        m_ItemIconSprite         = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "ItemIconSprite");
        m_QuestIconSprite        = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "QuestIconSprite");
        m_petIconSprite          = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "PetIconSprite");
        // The back button is kept so that SetCloseBtnEnable, SetCloseCallback and Hide can work on
        // it. It is registered with the ignore-lock variant because Show turns the button lock on.
        m_CloseBtn               = NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "BackBtn",
                                                                            OnBackBtn_Click, null,
                                                                            72);
        // The text map is emptied before the two labels are registered under the StrID keys that
        // every later ShowText call uses.
        m_ItemInfoTextMap.Release();
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.ItemName,  "NameLab");
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.ItemDesc,  "ItemDescLab");

        this.InitTitle();

        // Only in the scene named "NGUITest" is the test data component added to the GUI object.
        if (Application.loadedLevelName == "NGUITest")
        {
            this.m_BaseGUI.AddComponent<M_LoadDataForShowGiftBoxUnitTest>();
        }
    }//public override void Initialize()
    //--------------------------------------------------
    public void SetCloseBtnEnable(bool value)
    {
        // Needs Initialize first, since m_CloseBtn is assigned there. The two item-use paths also
        // turn the button off during batch use.
        m_CloseBtn.SetEnabled(value);
    }
    //--------------------------------------------------
    private void InitTitle()
    {
        // The title bar's back button routes to the same handler as the back button and ignores
        // the button lock.
        m_TitleBar.Init_ByAutoClone(m_BaseGUI);
        m_TitleBar.SetTitleVisible(false);
        m_TitleBar.SetPreBtn_CB(OnBackBtn_Click);
        m_TitleBar.SetPreBtn_IgnoreLock();
    }//private void InitTitle() 
    //--------------------------------------------------
    private void ShowInit()
    {
        // ShowRewardPet uses this to show the dialog and blank both labels and the line list
        // before writing new content.
        this.Show();

        m_InfoStr.Clear();
        m_ItemInfoTextMap.ShowText((int)StrID.ItemName, string.Empty, true);
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, string.Empty, true);
    }//private void ShowInit()
    //--------------------------------------------------
    private void ShowIcon(ENUM_IconType iconType, string iconName)
    {
        // All three icon sprites are hidden first, so only the one picked below ends up visible.
        m_ItemIconSprite.SetVisible(false);
        m_QuestIconSprite.SetVisible(false);
        m_petIconSprite.SetVisible(false);

        NGUISprite iconSprite = null;
        switch(iconType)
        {
            // Item icons go through NGUIGenerator.SetItemIcon and return here. Quest and pet icons
            // fall through and have their sprite name set directly.
            case ENUM_IconType.item:
                {
                    iconSprite = m_ItemIconSprite;
                    iconSprite.SetVisible(true);
                    if (iconName != null && iconName.Length > 0)
                    {
                        NGUIGenerator.SetItemIcon(iconSprite, iconName);
                    }
                    else
                    {
                        iconSprite.SetSpriteName(string.Empty);
                    }
                }
                return;

            case ENUM_IconType.quest: iconSprite = m_QuestIconSprite; break;

            case ENUM_IconType.pet:   iconSprite = m_petIconSprite;   break;
        }

        iconSprite.SetVisible(true);
        // A null or empty name leaves the chosen sprite visible with an empty sprite name.
        if (iconName != null && iconName.Length > 0)
        {
            iconSprite.SetSpriteName(iconName);
        }
        else
        {
            iconSprite.SetSpriteName(string.Empty);
        }
    }

    /// <summary>
    /// 顯示
    /// <para>因為可能會跟Google資料庫存取衝突, 因此側且寫在這裡</para>
    /// </summary>
    public        override void Show()
    {
        UI_WaitRespone.Instance.Hide();   // Google 資料存取可能會Pending住, 因此強制BAN掉LockManager
        base.Show();
        NGUIButton.SetLockButton(true);
    }
    public        override void Hide()
    {
        // The scroll bar is put back to 0 and the panel repositioned, so the next Show starts from
        // the same scroll place.
        m_InfoScrollView.GetOrgDraggablePanel().verticalScrollBar.value = 0.0f;
        m_InfoScrollView.GetOrgDraggablePanel().UpdatePosition();

        base.Hide();
        NGUIButton.SetLockButton(false);

        // The close callback runs once: it is called after the dialog hides, then cleared along
        // with the button's user data. Any Show path that wants one must set it again.
        if (m_pCloseButtonClickDelegate != null)
            m_pCloseButtonClickDelegate(m_CloseBtn);
        m_pCloseButtonClickDelegate = null;
        m_CloseBtn.SetUserData(null);
    }

    /// <summary>
    /// 設定關閉按鈕的Clicked Event
    /// </summary>
    public void SetCloseCallback(MouseEventCallbackDelegate pCB, System.Object Param = null)
    {
        // pCB will receive m_CloseBtn, which carries Param as its user data. Both are cleared on
        // the next Hide.
        m_pCloseButtonClickDelegate = pCB;
        m_CloseBtn.SetUserData(Param);
    }
    //--------------------------------------------------
    /// <summary>
    /// 當GameGUI被加到UIRoot底下
    /// </summary>
    protected         override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }//protected override void ChangePackageTitleParentOnUI()
    //--------------------------------------------------
    /// <summary>
    /// 當GameGUI被移除UIRoot底下
    /// </summary>
    protected         override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }//protected override void ChangePackageTitleParentOutUI()

    /// <summary>
    /// 當Device的返回建觸發時
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        // The back buttons route here as well, so every way of closing goes through Hide and its
        // close callback.
        this.Hide();
        return true;
    }

    /// <summary>
    /// 秀出禮盒使用道具的內容
    /// </summary>
    /// <param name="OpenFromItemID">開啟此禮盒的道具ID</param>
    /// <param name="GiftBoxID">禮盒ID</param>
    public void ShowGiftBox_ForUseItem(int OpenFromItemID, int GiftBoxID)
    {
        // The item template supplies the title name and the icon; the gift box supplies the listed
        // contents.
        S_Item_Tmp item = GameDataDB.ItemDB.GetData(OpenFromItemID);
        if (item == null)
        {
            Debug.LogWarning("ShowGiftBox:無法取得開啟道具[" + OpenFromItemID + "]的樣版");
            return;
        }

        S_GiftBox_Tmp pGiftBox = GameDataDB.GiftBoxDB.GetData(GiftBoxID);
        if (pGiftBox == null)
        {
            Debug.LogWarning("ShowGiftBox:無法取得禮盒[" + GiftBoxID + "]的樣版");
            return;
        }

        this.Show();
        // The button is disabled, the list cleared and the header written only when
        // UI_ItemBatchUse reports GetIsFirst. Otherwise the new gift lines are appended to the
        // lines already in m_InfoStr.
        if (UI_ItemBatchUse.Instance.GetIsFirst())
        {
            // 一次使用多個道具過程中, 不允許按關閉.
            m_CloseBtn.SetEnabled(false);

            m_InfoStr.Clear();
            this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, item.Name, true);
            m_InfoStr.Add(string.Format(GameDataDB.StrID(116), item.Name));
        }
        // Uses a count of 1; ShowGiftBoxItem adds any batch lines and refreshes the description.
        ShowGiftBoxItem(pGiftBox, 1);
        ShowIcon(ENUM_IconType.item, item.IconNo);
    }//public void ShowGiftBox_ForUseItem(int OpenFromItemID, int GiftBoxID)

    /// <summary>
    /// 秀出禮盒使用道具的內容
    /// </summary>
    /// <param name="OpenFromItemID">開啟此禮盒的道具ID</param>
    /// <param name="RandGiftBoxID">禮盒ID</param>
    public void ShowRandGiftBox_ForUseItem(int OpenFromItemID, int RandGiftBoxID, int[] ItemIDs)
    {
        S_Item_Tmp item = GameDataDB.ItemDB.GetData(OpenFromItemID);
        if (item == null)
        {
            Debug.LogWarning("ShowRandGiftBox:無法取得開啟道具[" + OpenFromItemID + "]的樣版");
            return;
        }

        S_RandGiftBox_Tmp pRandGiftBox = GameDataDB.RandGiftBoxDB.GetData(RandGiftBoxID);
        if (pRandGiftBox == null)
        {
            Debug.LogWarning("ShowRandGiftBox:無法取得禮盒[" + RandGiftBoxID + "]的樣版");
            return;
        }

        // An empty result list returns before the dialog is shown.
        if (ItemIDs == null || ItemIDs.Length == 0)
        {
            Debug.LogWarning("ShowRandGiftBox:沒有從禮盒[" + RandGiftBoxID + "]中得到任何道具");
            return;
        }

        this.Show();
        if (UI_ItemBatchUse.Instance.GetIsFirst())
        {
            // 一次使用多個道具過程中, 不允許按關閉.
            m_CloseBtn.SetEnabled(false);

            m_InfoStr.Clear();
            this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, item.Name, true);
            m_InfoStr.Add(string.Format(GameDataDB.StrID(116), pRandGiftBox.Name));
        }

        // Each ID becomes a one-piece Item entry, so IDs {5, 5} give two separate "name x 1" lines
        // rather than one "x 2" line. Item entries write no GameLog record.
        for (int i = 0; i < ItemIDs.Length; ++i)
        {
            S_GiftBoxData stData;
            stData.emGiftType   = ENUM_GiftType.Item;
            stData.Count        = 1;
            stData.ID           = ItemIDs[i];

            GetGiftItemInfo(RandGiftBoxID, stData, m_InfoStr, 1, false);
        }
        // This path does not use ShowGiftBoxItem, so it adds the note line and the end summary
        // itself. The summary appears only when GetIsEnd is true and shows GetNowBatchedCount.
        m_InfoStr.Add(GameDataDB.StrID(1855));

        if (UI_ItemBatchUse.Instance.GetIsEnd())
        {
            m_InfoStr.Add(string.Format(GameDataDB.StrID(1854), UI_ItemBatchUse.Instance.GetNowBatchedCount()));
        }
        ShowItemDesc();
        ShowIcon(ENUM_IconType.item, item.IconNo);
    }//public void ShowRandGiftBox_ForUseItem(int OpenFromItemID, int RandGiftBoxID, int[] ItemIDs)
    //--------------------------------------------------
    /// <summary>
    /// 秀出任務禮盒內容
    /// </summary>
    /// <param name="QuestID">任務ID</param>
    /// <param name="GiftCount">獎品個數</param>
    public        void ShowQuestReward(int QuestID, int GiftCount = 1)
    {
        UI_WaitRespone.Instance.Hide();  // Google 資料存取可能會Pending住, 因此強制BAN掉LockManager

        // A non-positive count is only logged and the method goes on. GetGiftItemInfo multiplies
        // only when GiftCount is above 1, so each entry then shows its own Count.
        if (GiftCount <= 0)
        {
            Debug.LogWarning("ShowQuestReward:取得的禮包數錯誤GiftCount[" + GiftCount + "]");
        }

        S_Quest_Tmp pQuest = GameDataDB.QuestDB.GetData(QuestID);
        if (pQuest == null)
        {
            Debug.LogWarning("ShowQuestReward:無法取得任務[" + QuestID + "]的樣版");
            return;
        }

        this.Show();
        m_InfoStr.Clear();
        this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, pQuest.Name, true);
        m_InfoStr.Add(string.Format(GameDataDB.StrID(117), pQuest.Name));

        // A quest without a matching gift box still shows the dialog with its title and header
        // line. In that case ShowItemDesc is not called and the icon is left unchanged.
        S_GiftBox_Tmp pGiftBox = GameDataDB.GiftBoxDB.GetData(pQuest.RewardGiftBoxID);
        if (pGiftBox == null)
            return;

        ShowGiftBoxItem(pGiftBox, GiftCount);
        ShowIcon(ENUM_IconType.quest, pQuest.ImageIcon);

        // Extension quests install CB_CheckExtensionQuestCount as the close callback, overwriting
        // any callback already set; it runs when the dialog hides.
        if (pQuest.emQuestType == ENUM_QuestType.Extension)
        {
            if (m_pCloseButtonClickDelegate != null)
                Debug.LogWarning("已經有設定Callback,重覆設定");
            
            m_pCloseButtonClickDelegate = CB_CheckExtensionQuestCount;
        }
    }//public void ShowQuestReward(int QuestID, int GiftCount = 1)
    //--------------------------------------------------
    // 每日目標 寶箱用ShowGiftBox
    public void ShowDailyTargetTreasureInfo(S_DTTreasure_Tmp treasureTmp, NGUISprite sprite, bool isReceived)
    {
        S_GiftBox_Tmp pGiftBox = GameDataDB.GiftBoxDB.GetData(treasureTmp.GiftBoxID);
        if (pGiftBox == null)
        {
            Debug.LogWarning("ShowGiftBox:無法取得禮盒[" + treasureTmp.GiftBoxID + "]的樣版");
            return;
        }

        string title = treasureTmp.Name;
        this.Show();
        // The title bar is hidden while this dialog is up, and the close callback turns it back on
        // at Hide. This replaces any callback set earlier.
        m_TitleBar.SetActive(false);
        m_pCloseButtonClickDelegate = (button => { m_TitleBar.SetActive(true); });

        m_InfoStr.Clear();
        m_ItemInfoTextMap.ShowText((int)StrID.ItemName, title, true);
        // Received treasures use the formatted header; otherwise the plain name followed by a
        // colon is shown.
        if (isReceived)
            m_InfoStr.Add(string.Format(GameDataDB.StrID(117), title));
        else
            m_InfoStr.Add(title + ":");
        ShowGiftBoxItem(pGiftBox, 1);
        // The caller's sprite name is reused, shown through the quest icon slot.
        ShowIcon(ENUM_IconType.quest, sprite.GetSpriteName());
    }

    //--------------------------------------------------
    // 延長任務的數量
    private void CB_CheckExtensionQuestCount(NGUIButton btn) 
    {
        // Counts the quests of Extension type in the role's quest package. With fewer than 3, e.g.
        // 2, it asks the role system to check the VIP ExtensionCount permission, passing true.
        int extentionQuestCount = 0;
        List<S_QuestPack> questList = Project1App.RoleSys().GetQuestPackage();
        for (int i = 0; i < questList.Count; ++i)
        {
            S_QuestPack quest = questList[i];

            if (quest.GetQuestType() == ENUM_QuestType.Extension)
                extentionQuestCount ++;
        }

        if (extentionQuestCount < 3)
        {
            // 取得VIP權限檢查是否要提升延長任務上限
            Project1App.RoleSys().CheckVIPCanUsed(ENUM_VIPType.ExtensionCount, true);
        }
    }//private void CB_CheckExtensionQuestCount(NGUIButton btn)

    /// <summary>
    /// 秀出PVP名次獎勵禮盒內容
    /// </summary>
    /// <param name="PVPRank">獲得最佳名次</param>
    /// <param name="GiftBoxID">獎勵禮包</param>
    public        void ShowGiftBox_ForPVPRank(int PVPRank, int GiftBoxID)
    {
        S_GiftBox_Tmp pGiftBox = GameDataDB.GiftBoxDB.GetData(GiftBoxID);
        if (pGiftBox == null)
        {
            Debug.LogWarning("ShowGiftBox:無法取得禮盒[" + GiftBoxID + "]的樣版");
            return;
        }

        this.Show();
        m_InfoStr.Clear();
        this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, GameDataDB.StrID(620), true);

        // The rank number is formatted into its own line, placed before the gift box header line.
        string strFormat    = GameDataDB.StrID(621);
        string strContent   = string.Format(strFormat, PVPRank);
        m_InfoStr.Add(strContent);
        m_InfoStr.Add(string.Format(GameDataDB.StrID(116), pGiftBox.Name));
        ShowGiftBoxItem(pGiftBox, 1);

        // 沒有IconData就先秀預設圖片
        ShowIcon(ENUM_IconType.item, Def_ItemIconSpriteName);
    }//public        void ShowGiftBox_ForPVPRank(int PVPRank, int GiftBoxID)
    //--------------------------------------------------
    public void ShowReceiveRewardSuccess(string RewardName, int GiftBoxID, ENUM_RewardType emRewardType)
    {
        S_GiftBox_Tmp pGiftBox = GameDataDB.GiftBoxDB.GetData(GiftBoxID);
        if (pGiftBox == null)
        {
            Debug.LogWarning("ShowGiftBox:無法取得禮盒[" + GiftBoxID + "]的樣版");
            return;
        }

        this.Show();
        m_InfoStr.Clear();

        // Uses the ShowText overload that takes the numeric text ID 2812 instead of a resolved
        // string.
        this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, 2812,  true);
        // For PVP and pet PVP rank rewards the gift box name replaces the caller's RewardName in
        // the header.
        if (emRewardType == ENUM_RewardType.PVPRank || emRewardType == ENUM_RewardType.PetPVPRank)
            RewardName = pGiftBox.Name;

        m_InfoStr.Add(string.Format(GameDataDB.StrID(116), RewardName));
        ShowGiftBoxItem(pGiftBox, 1);

        // 沒有IconData就先秀預設圖片
        ShowIcon(ENUM_IconType.item, Def_ItemIconSpriteName);
    }

    /// <summary>
    /// 秀出石版領取道具
    /// </summary>
    public void ShowGiftBox_ForStoneBook(int BookType, int GiftBoxID, bool bPreView)
    {
        S_GiftBox_Tmp pGiftBox = GameDataDB.GiftBoxDB.GetData(GiftBoxID);
        if (pGiftBox == null)
        {
            Debug.LogWarning("ShowGiftBox:無法取得禮盒[" + GiftBoxID + "]的樣版");
            return;
        }

        this.Show();
        m_InfoStr.Clear();

        // BookType 0 picks one title string; any other value picks the other.
        if (BookType == 0) this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, GameDataDB.StrID(581), true);
		else this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, GameDataDB.StrID(922), true);

        // Preview mode uses a different header line. It also passes bPreView down, so
        // GetGiftItemInfo writes no GameLog records.
        if (!bPreView)
            m_InfoStr.Add(string.Format(GameDataDB.StrID(116), pGiftBox.Name));
        else
            m_InfoStr.Add(string.Format(GameDataDB.StrID(582)));

        ShowGiftBoxItem(pGiftBox, 1, bPreView);

        ShowIcon(ENUM_IconType.item, Def_ItemIconSpriteName);
    }//public void ShowGiftBox_ForStoneBook(int BookType, int GiftBoxID, bool bPreView)
    //--------------------------------------------------
    /// <summary>
    /// 秀出道具商場卡獲得道具
    /// </summary>
    /// <param name="emType">卡片類型</param>
    /// <param name="Income">取得鑽石數</param>
    public void ShowReceiveItemMallCardResult(ENUM_GameRefreshEvent emType, int Income)
    {
        // Only the week and month card events map to a store template, 10007 and 10008. Any other
        // event logs and returns without showing the dialog.
        int StoreDBFID = 0;
        if (emType == ENUM_GameRefreshEvent.ItemMallWeekCard)
        {
            StoreDBFID = 10007;
        }
        else if (emType == ENUM_GameRefreshEvent.ItemMallMonthCard)
        {
            StoreDBFID = 10008;
        }
        else
        {
            Debug.LogWarning("無法取得[" + emType + "]對應的StoreDBFID");
            return;
        }

        S_Store_Tmp pStore = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pStore == null)
        {
            Debug.LogWarning("無法取得StoreDBFID[" + StoreDBFID + "]的樣版 ");
            return;
        }

        this.Show();
        m_InfoStr.Clear();
        string strContent;

        strContent = string.Format(GameDataDB.StrID(1109), pStore.Name);
        this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, strContent, true);

        //　今日已領取
        if (Income <= 0)
        {
            strContent = string.Format(GameDataDB.StrID(1106), pStore.Name);
            m_InfoStr.Add(strContent);
        }
        else
        {
            // A positive Income adds two lines: one with the store name and Income, and one with
            // the role system's current count for this refresh event.
            strContent = string.Format(GameDataDB.StrID(1107), pStore.Name, Income);
            m_InfoStr.Add(strContent);

            int nowCount = Project1App.RoleSys().GetGameRefreshEventCount(emType);
            strContent = string.Format(GameDataDB.StrID(1108), pStore.Name, nowCount);
            m_InfoStr.Add(strContent);
        }

        // Called directly because no gift box is involved; the icon comes from the store's
        // PromoIconNo.
        ShowItemDesc();        

        // 沒有IconData就先秀預設圖片
        ShowIcon(ENUM_IconType.item, pStore.PromoIconNo);
    }

    /// <summary>
    /// 訓練關卡，通關獎勵
    /// </summary>
    /// <param name="GiftBoxID"></param>
    public void ShowGiftBox_ForPetTrainingStepReward(int GiftBoxID)
    {
        S_GiftBox_Tmp pGiftBox = GameDataDB.GiftBoxDB.GetData(GiftBoxID);
        if (pGiftBox == null)
        {
            Debug.LogWarning("ShowGiftBox:無法取得禮盒[" + GiftBoxID + "]的樣版");
            return;
        }

        this.Show();
        m_InfoStr.Clear();

        // Follows the same steps as the other gift box paths, with a fixed title string and the
        // default item icon.
        this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, GameDataDB.StrID(1173), true);
        m_InfoStr.Add(string.Format(GameDataDB.StrID(116), pGiftBox.Name));

        ShowGiftBoxItem(pGiftBox, 1);
        ShowIcon(ENUM_IconType.item, Def_ItemIconSpriteName);
    }
    //--------------------------------------------------
    public void ShowRewardPet(int PetId)
	{
        S_Pet_Tmp petTmp = GameDataDB.PetDB.GetData(PetId);
		if (petTmp == null)
        {
            Debug.LogWarning("ShowGetPet:無法取得寵物["+PetId+"]的樣版");
            return;
        }

        // ShowInit clears the line list, so the dialog holds only the header and one "name x 1"
        // line. No batch lines are added because ShowGiftBoxItem is not used.
        ShowInit();
        this.m_ItemInfoTextMap.ShowText((int)StrID.ItemName, petTmp.Name, true);
        m_InfoStr.Add(string.Format(GameDataDB.StrID(116), petTmp.Name));
        m_InfoStr.Add(string.Format("{0} x {1}", petTmp.GetName_WithColor(), 1 )); 

        ShowItemDesc();
        ShowIcon(ENUM_IconType.pet, petTmp.Icon);
	}//public void ShowRewardPet(int PetId)
    //--------------------------------------------------
    /// <summary>
    /// 秀出道具使用內容
    /// </summary>
  
    private void ShowItemDesc()
    {
        // Empty entries are skipped and the rest joined with "\n", e.g. ["A", "", "B"] becomes
        // "A\nB".
        StringBuilder sb = new StringBuilder();
        bool bIsFirst = true;
        string strSep = "\n";
        foreach (string str in m_InfoStr)
        {
            // 空白字串不加
            if (str.Length == 0)
                continue;

            if (bIsFirst)
            {
                sb.Append(str);
                bIsFirst = false;
            }
            else
                sb.Append(string.Format("{0}{1}", strSep, str));
        }//foreach (string str in m_InfoStr)

        this.m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, sb.ToString(), true);
        // The panel is repositioned for the new text. Only when it reports shouldMove is the
        // scroll bar set to 1.0 and the panel repositioned again.
        m_InfoScrollView.GetOrgDraggablePanel().UpdatePosition();
        if(m_InfoScrollView.GetOrgDraggablePanel().shouldMove)
        {
            m_InfoScrollView.GetOrgDraggablePanel().verticalScrollBar.value = 1.0f;
            m_InfoScrollView.GetOrgDraggablePanel().UpdatePosition();
        }
    }//private void ShowItemDesc()

    /// <summary>
    /// 秀出禮盒內含的內容
    /// </summary>
    private void ShowGiftBoxItem(S_GiftBox_Tmp pGiftBox, int GiftCount = 1, bool bPreView = false)
    {
        // pGiftBox.GUID is passed on as the box ID used in the GameLog records.
        foreach (S_GiftBoxData pBoxData in pGiftBox.Gifts)
        {
            GetGiftItemInfo(pGiftBox.GUID, pBoxData, m_InfoStr, GiftCount, bPreView);
        }

        // 隨機禮包使用多個，加註解
        if (UI_ItemBatchUse.Instance.GetNowBatchedCount() > 0)
        {
            // Added when UI_ItemBatchUse reports a batch count above 0, together with a summary of
            // that count once GetIsEnd is true.
            m_InfoStr.Add(GameDataDB.StrID(1855));

            if (UI_ItemBatchUse.Instance.GetIsEnd())
            {
                m_InfoStr.Add(string.Format(GameDataDB.StrID(1854), UI_ItemBatchUse.Instance.GetNowBatchedCount()));
            }
        }
        ShowItemDesc();
    }//private void ShowGiftBoxItem(S_GiftBox_Tmp pGiftBox, int GiftCount = 1, bool bPreView = false)
    //--------------------------------------------------
    private void GetGiftItemInfo(int GiftBoxID, S_GiftBoxData pBoxData, List<string> m_InfoStr, int GiftCount = 1, bool bPreView = false)
    {
        // Entries of type NULL add no line.
        if (pBoxData.emGiftType == ENUM_GiftType.NULL)
            return;

        // 計算個數
        int Cnt = pBoxData.Count;
        // The entry's Count is multiplied only when GiftCount exceeds 1. For example, Count 2 with
        // GiftCount 3 shows "x 6" and is logged as 6.
        if (GiftCount > 1)
            Cnt *= GiftCount;

        string strName = string.Empty;

        switch (pBoxData.emGiftType)
        {
            case ENUM_GiftType.NULL:
                return;

            case ENUM_GiftType.Item:
                S_Item_Tmp item = GameDataDB.ItemDB.GetData(pBoxData.ID);
                // A missing template logs and returns without adding a line, so that gift is left
                // out of the list.
                if (item == null)
                {
                    Debug.LogWarning("GetGiftItemInfo:無法取得道具[" + pBoxData.ID + "]的樣版");
                    return;
                }
                strName = item.Name;
                break;

            // Weapon cards and both money types write GameLog records unless previewing; items,
            // AP, Exp, Fame and pets write none.
            case ENUM_GiftType.WeaponCard: 
                S_WeaponCard_Tmp item2 = GameDataDB.WeaponCardDB.GetData(pBoxData.ID);
                if (item2 == null)
                {
                    Debug.LogWarning("GetGiftItemInfo:無法取得魔法石[" + pBoxData.ID + "]的樣版");
                    return;
                }
                strName = item2.GetName_WithColor();
                // 新加石碑
                if (!bPreView)
                    GameLog.StoneGet(ENUM_StoneGet.GiftBox, item2.GUID, GiftBoxID); 
                break;

            case ENUM_GiftType.Money1:
                strName = GameDataDB.StrID(503);
                if (!bPreView)
                    GameLog.ItemMallMoneyReward(ENUM_ItemMallReward.GiftBox, GiftBoxID, Cnt);
                break;

            case ENUM_GiftType.Money2:
                strName = GameDataDB.StrID(504);
                if (!bPreView)
                    GameLog.MoneyReward(ENUM_MoneyReward.GiftBox, GiftBoxID, Cnt);
                break;

            case ENUM_GiftType.AP:
                strName = GameDataDB.StrID(514);
                break;

            case ENUM_GiftType.Exp:
                strName = GameDataDB.StrID(374);
                break;

            case ENUM_GiftType.Fame:
                strName = GameDataDB.StrID(74);
                break;


            case ENUM_GiftType.Pet:
                S_Pet_Tmp pet = GameDataDB.PetDB.GetData(pBoxData.ID);
                if (pet == null)
                {
                    Debug.LogWarning("GetGiftItemInfo:無法取得寵物[" + pBoxData.ID + "]的樣版");
                    return;
                }
                strName = pet.GetName_WithColor();
                break;
        }//switch (pBoxData.emGiftType)

        m_InfoStr.Add(string.Format("{0} x {1}", strName, Cnt));
    }//private void GetGiftItemInfo(S_GiftBoxData pBoxData)

    //--------------------------------------------------
    private void OnBackBtn_Click(NGUIElement Element, System.Object UserData)
    { this.OnDeviceReturnBtnPress(); }

    /// -----
    /// private
    /// -----
    private const string GUI_PREFAB_PATH = "ShowGiftBoxGUI";
              /// <summary>
              /// Default icon for paths that have no icon data of their own.
              /// </summary>
              const string Def_ItemIconSpriteName = "ItemIcon_117";
    private static      UI_ShowGiftBox      _instance        = null;
    private             NGUIScrollView      m_InfoScrollView    = null;
    private             NGUISprite          m_ItemIconSprite    = null;
    private             NGUISprite          m_QuestIconSprite   = null;
    private             NGUISprite          m_petIconSprite     = null;
    private             NGUIButton          m_CloseBtn          = null;
    /// <summary>
    /// One-shot close callback: Hide invokes it, then clears it.
    /// </summary>
    private             MouseEventCallbackDelegate m_pCloseButtonClickDelegate = null;
    private             cUIPackageTitle     m_TitleBar          = new cUIPackageTitle();
    private             C_TextMapping       m_ItemInfoTextMap   = new C_TextMapping();
    /// <summary>
    /// Lines for the description label, filled by the Show paths and GetGiftItemInfo and joined by
    /// ShowItemDesc. In the batch paths they can carry over from earlier calls.
    /// </summary>
    private             List<string>        m_InfoStr           = new List<string>();

    /// <summary>
    ///  ShowIcon時Enum[道具Icon為預設, 任務Icon需要轉換]
    /// </summary>
    private enum ENUM_IconType
    {
        /// <summary>
        /// ShowIcon sends item icons through NGUIGenerator.SetItemIcon and sets quest and pet
        /// sprites by name.
        /// </summary>
        item    = 1,
        quest   = 2,
        pet     = 3,
    };

    enum StrID
    {
        /// <summary>
        /// Keys under which Initialize registers the name and description labels in
        /// m_ItemInfoTextMap.
        /// </summary>
        ItemName = 0,
        ItemDesc = 1,
    }
}//public class UI_ShowGiftBox : NGUIChild

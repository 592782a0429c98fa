/*
 * Shows a dialog for using one item template several times in a row: the player picks a count, the
 * count is clamped to how many uses the held stock can pay for, and OK starts the batch. Show
 * resets the batch state and refreshes the icon, name and held count. The plus, minus and MAX
 * buttons and typed input all pass through GetNumInputNum and SetNumInputNum. OK hides the dialog,
 * stores the clamped count in m_BatchCount and, if CanBatchItem passes, uses the first item
 * through AutoBatchItem. Those two public methods share m_BatchCount, m_NowBatchedCount, m_IsFirst
 * and m_IsEnd, which the getters expose.
 */
using UnityEngine; 
using System.Collections.Generic;
using GameFramework;

public class UI_ItemBatchUse : NGUIChild
{
    #region Initialize

    const string GUI_PREFAB_PATH = "ItemBatchUseGUI";
    /// <summary>
    /// Created lazily on first Instance access; the constructor is private, so instances come only
    /// from there.
    /// </summary>
    static UI_ItemBatchUse _instance = null;
    public static UI_ItemBatchUse Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new UI_ItemBatchUse();
            }
            return _instance;
        }
    }

    private UI_ItemBatchUse() :
        base(GUI_PREFAB_PATH)
    {

    }

    public override void Initialize()
    {
        // Repeated calls return early, so controls and event handlers are wired only once.
        if (IsInitialize())
            return;

        base.Initialize();

        m_TitleLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "TitleLab");
        m_TitleLab.Text = GameDataDB.StrID(PuzzleUIStrID.ItemBatchUse_Title);


        m_ItemBagLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ItemBagLab");
        m_ItemBagLab.Text = string.Empty;
        m_ItemIconSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "ItemIconSprite");
        // Builds three digit sprites under the icon into m_ItemCountSprites; RefreshUI writes the
        // held count through them.
        UITools.InitNumberSprite(m_ItemIconSprite.GetGameObject(), "Number", "Sprite", m_ItemCountSprites, 3);

        m_NumInput = NGUICustomTools.GetChild<NGUIInput>(m_BaseGUI, "NumInput");
        // Three characters cap typed input at 999 before any clamping.
        m_NumInput.GetUIInput().characterLimit = 3;
        m_NumInput.Text = "1";
        // Both editing and submitting re-run ProcessInputValue, so the field is clamped as the
        // player types.
        EventDelegate.Add(m_NumInput.GetUIInput().onChange, OnNumInputChange);
        EventDelegate.Add(m_NumInput.GetUIInput().onSubmit, OnNumInputSubmit);

        m_PlusBtn = NGUICustomTools.SetButton(m_NumInput.GetGameObject(),
            "PlusBtn",
            OnPlusBtn_Click,
            null,
            GameDataDB.StrID(PuzzleUIStrID.ItemBatchUse_Plus),
            "sound002");

        m_MinusBtn = NGUICustomTools.SetButton(m_NumInput.GetGameObject(),
            "MinusBtn",
            OnMinusBtn_Click,
            null,
            GameDataDB.StrID(PuzzleUIStrID.ItemBatchUse_Minus),
            "sound002");

        m_MAXBtn = NGUICustomTools.SetButton(m_NumInput.GetGameObject(),
            "MAXBtn",
            OnMAXBtn_Click,
            null,
            GameDataDB.StrID(PuzzleUIStrID.ItemBatchUse_MAX),
            "sound002");

        m_OKBtn = NGUICustomTools.SetButton(m_BaseGUI,
            "OKBtn",
            OnOkBtn_Click,
            null,
            GameDataDB.StrID(PuzzleUIStrID.OK),
            "sound002");

        m_CancelBtn = NGUICustomTools.SetButton(m_BaseGUI,
            "CancelBtn",
            OnCancelBtn_Click,
            null,
            GameDataDB.StrID(PuzzleUIStrID.Cancel),
            "sound002");

    }
    //</Initialize>
    #endregion

    #region UI_ItemBatchUse
    public int GetNowBatchedCount()
    {
        return m_NowBatchedCount;
    }
    public bool GetIsFirst()
    {
        return m_IsFirst;
    }
    public bool GetIsEnd()
    {
        return m_IsEnd;
    }
    /// <summary>
    /// Called by CanBatchItem on every failed check: zeroes the remaining count and marks the batch
    /// ended, but keeps m_NowBatchedCount so the number already used stays readable.
    /// </summary>
    void ResetDate()
    {
        m_BatchCount = 0;
        m_IsEnd = true;
    }

    /// <summary>
    /// Starts a fresh batch; Show calls it each time the dialog opens.
    /// </summary>
    public void InitData()
    {
        m_BatchCount = 0;
        m_NowBatchedCount = 0;
        m_IsFirst = true;
        m_IsEnd = false;
    }
    
    public override void Show()
    {
        InitData();
        base.Show();
        RefreshUI();
    }
    /// <summary>
    /// Sets the item before Show so RefreshUI sees it; with bAutoBatch the OK path runs at once
    /// with no element or user data, using the count the field holds right after the refresh.
    /// </summary>
    public void ShowCustom(S_Item_Tmp pItemTmp, bool bAutoBatch)
    {
        m_Item_Tmp = pItemTmp;
        Show();
        if (bAutoBatch)
        {
            OnOkBtn_Click(null, 0);
        }
    }
    public override void ReleaseUI()
    {
        // Cleared before the base release so the list keeps no sprites from the released GUI.
        m_ItemCountSprites.Clear();
        base.ReleaseUI();
    }
    public void RefreshUI()
    {
        // The count resets to 1 on every refresh, even when no item is set.
        m_NumInput.Text = "1";

        if (m_Item_Tmp == null)
        {
            return;
        }
        m_ItemBagLab.Text = m_Item_Tmp.Name;
        NGUIGenerator.SetItemIcon(m_ItemIconSprite, m_Item_Tmp.IconNo);

        int itemCount = Project1App.RoleSys().GetItemBodyCount_ByDBFID(m_Item_Tmp.GetGUID());


        // The held count is drawn only for normal items that stack (MaxHeap above 1); otherwise -1
        // is passed with left alignment.
        if (m_Item_Tmp.ItemType == ENUM_ItemType.Item &&
            m_Item_Tmp.NormalTmp.MaxHeap > 1)
        {
            UITools.ShowNumberSprite(itemCount, m_ItemCountSprites, UINumberType.No6, UINumberSide.Right);
        }
        else
        {
            UITools.ShowNumberSprite(-1, m_ItemCountSprites, UINumberType.No6, UINumberSide.Left);
        }
       
    }
    /// <summary>
    /// Reads the input's label text; anything that is not an integer, such as an empty field,
    /// counts as 0, which SetNumInputNum then lifts to 1 when at least one use is affordable.
    /// </summary>
    public int GetNumInputNum()
    {
        string valueStr = m_NumInput.GetUIInput().label.text;
        int value = 0;
        bool success = int.TryParse(valueStr, out value);
        if (!success)
        {
            return 0;
        }
        return value;
    }
    /// <summary>
    /// Clamps value between 1 and the affordable uses (held count divided by cost per use, rounded
    /// down), writes it back and returns it. Example: 7 held at cost 2 gives 3, so 5 becomes 3 and
    /// 0 becomes 1. The lower bound is applied first, so with fewer items than one use costs
    /// maxInput is 0 and the result is 0. With no item set it returns 0 and leaves the field alone.
    /// </summary>
    public int SetNumInputNum(int value)
    {
        if (m_Item_Tmp == null)
        {
            return 0;
        }
        int count = Project1App.RoleSys().GetItemBodyCount_ByDBFID(m_Item_Tmp.GetGUID());
        int maxInput = count / m_Item_Tmp.NormalTmp.GetCostItemCount(); 

        int final = value;
        final = Mathf.Max(final, 1);
        final = Mathf.Min(final, maxInput);
        m_NumInput.Text = final.ToString();
        return final;
    }

    public override void Hide()
    {
        base.Hide();

        // Unlocks buttons after hiding; the device back button and Cancel both end up here.
        NGUIButton.SetLockButton(false);
    }

    public override bool OnDeviceReturnBtnPress()
    {
        Hide();
        return true;
    }


    void OnNumInputChange()
    {
        ProcessInputValue();
    }
    void OnNumInputSubmit()
    {
        ProcessInputValue();
    }
    public void ProcessInputValue()
    {
        int value = GetNumInputNum();
        SetNumInputNum(value);
    }
    void OnPlusBtn_Click(NGUIElement Element, object UserData)
    {
        int value = GetNumInputNum(); ;
        SetNumInputNum(++value);
    }
    /// <summary>
    /// Minus at 1 gives 0, which clamps back to 1; plus past the cap clamps back down.
    /// </summary>
    void OnMinusBtn_Click(NGUIElement Element, object UserData)
    {
        int value = GetNumInputNum(); ;
        SetNumInputNum(--value);
    }
    /// <summary>
    /// Passes the raw held count; SetNumInputNum reduces it to the affordable number of uses.
    /// </summary>
    void OnMAXBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_Item_Tmp == null)
        {
            return;
        }
        int count = Project1App.RoleSys().GetItemBodyCount_ByDBFID(m_Item_Tmp.GetGUID());
        SetNumInputNum(count);
    }
    /// <summary>
    /// Fails, ending the batch through ResetDate, when no uses remain, no item is set,
    /// OpenFromItemID differs from the item's GUID, role data is missing, or the item is not a
    /// GiftBox or RandGiftBox that passes its ItemSystem check.
    /// </summary>
    public bool CanBatchItem(int OpenFromItemID)
    {
        if (m_BatchCount <= 0)
        {
            ResetDate();
            return false;
        }
        if (m_Item_Tmp == null)
        {
            ResetDate();
            return false;
        }
        if (m_Item_Tmp.GetGUID() != OpenFromItemID)
        {
            ResetDate();
            return false;
        }

        C_RoleDataEx roleData = Project1App.RoleSys().GetRoleData();
        if (roleData == null)
        {
            ResetDate();
            return false;
        }
        bool CanUse = true;
        switch (m_Item_Tmp.NormalTmp.emNormalItemType)
        {
            case ENUM_NormalItemType.GiftBox:
                CanUse = ItemSystem.CheckUse_GiftBox(m_Item_Tmp);
                break;
            case ENUM_NormalItemType.RandGiftBox:
                CanUse = ItemSystem.CheckUse_RandGiftBox(roleData, m_Item_Tmp);
                break;
            default:
                CanUse = false;
                break;
        }
        if (!CanUse)
        {
            ResetDate();
            return false;
        }
        return true;
    }
    /// <summary>
    /// Spends one use: moves one from m_BatchCount to m_NowBatchedCount, asks the item system to
    /// use the item by GUID, records bFirst and flags the end once the count reaches 0. It checks
    /// nothing itself, so CanBatchItem should pass first.
    /// </summary>
    public void AutoBatchItem(bool bFirst)
    {
        m_BatchCount--;
        m_NowBatchedCount++;
        Project1App.instance.ItemSys.UseItem(m_Item_Tmp.GUID);
        m_IsFirst = bFirst;
        if (m_BatchCount <= 0)
        {
            m_IsEnd = true;
        }
    }
    /// <summary>
    /// Hides first, which also unlocks buttons, then re-clamps the input so m_BatchCount never
    /// exceeds the affordable uses; the first use is flagged with bFirst true.
    /// </summary>
    void OnOkBtn_Click(NGUIElement Element, object UserData)
    {
        Hide();
        int value = GetNumInputNum(); ;
        m_BatchCount = SetNumInputNum(value);
        if (CanBatchItem(m_Item_Tmp.GetGUID()))
        {
            AutoBatchItem(true);
        }
    }
    void OnCancelBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }




    #endregion 

    NGUILabel m_TitleLab;
    NGUILabel m_ItemBagLab;
    NGUISprite m_ItemIconSprite;
    NGUIInput m_NumInput;
    NGUIButton m_PlusBtn;
    NGUIButton m_MinusBtn;
    NGUIButton m_MAXBtn;

    NGUIButton m_OKBtn;
    NGUIButton m_CancelBtn;


    List<NGUISprite> m_ItemCountSprites = new List<NGUISprite>();

    S_Item_Tmp m_Item_Tmp = null;
    int m_BatchCount = 0;
    int m_NowBatchedCount = 0;
    bool m_IsFirst = true;
    bool m_IsEnd = true;
}

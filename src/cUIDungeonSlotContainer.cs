/*
 * Builds and drives the stage nodes of the dungeon map. Init reads placeholder nodes under
 * DungeonInfos and replaces each numbered one with a clone of the normal or elite node template.
 * It wraps each node in a cUIDungeonSlot and files it in a dictionary keyed by chapter: stage ID /
 * 100, with achievement and active stages under the fixed keys 99 and 98. ShowDungeoSlot hides
 * everything, re-shows the chapters up to the requested one and marks cleared stages. It hangs the
 * enter button, on-going marker and lock marker on the current stage and scrolls the map to centre
 * it. Clicks go to the dungeon map UI, either to enter a stage or to open the type choice for a
 * slot.
 */
using System;
using System.Collections.Generic;
using static GameDataDB;
using GameFramework;
using UnityEngine;

public class cUIDungeonSlotContainer
{
    /// <summary>
    /// These keys replace ID / 100 for active and achievement stages, so those slots are stored
    /// apart from the numbered chapters.
    /// </summary>
    private const int ACTIVEDUNGEON_CH_NO = 98;
    private const int ACHIEVMENT_DUNGEON_CH_NO = 99;

    private GameObject m_BaseGUI = null;
    private GameObject m_ScaleController = null;
    private NGUIScrollView m_ScrollView = null;

    private GameObject m_EliteNodeGameObject = null;
    private GameObject m_NormalNodeGameObject = null;

    //儲存地圖的最大Size(放大倍數為1時的Size)，用來記算偏移量
    private float m_MaxSize_x = 0;
    private float m_MaxSize_y = 0;

    //方便存取的節點
    private NGUIButton m_OnGoingNode = null;
    //用來儲存副本按鈕連結
    private Dictionary<int, List<cUIDungeonSlot>> m_DungeonSlots = new Dictionary<int, List<cUIDungeonSlot>>();
    //開始進入副本按鈕
    private Vector3 m_DungeonInfosPos = Vector3.zero;
    private NGUIButton m_EnterDungeonBtn = null;
    private NGUISprite m_EnterDungeon_ArrowUp = null;
    private NGUISprite m_EnterDungeon_ArrowDown = null;
    //鎖定按鈕
    private NGUIButton m_LockBtn = null;
    //儲存顯示章節的數字
    private List<NGUISprite> m_ChNumberSprites = new List<NGUISprite>();
    private List<NGUISprite> m_SecNumberSprites = new List<NGUISprite>();


    public cUIDungeonSlotContainer()
    {
    }

    ////////////////////////////////////////////////////////////////
    //public
    ////////////////////////////////////////////////////////////////
    public void Init(GameObject BaseGUI, cUIDungeonMapEasyTouch pMapEsayTouch)
    {
        // Init must finish before ShowDungeoSlot is called: the scroll view and scale controller
        // assigned at the end are read by CenterOnPosition whenever a current stage is centred.
        m_BaseGUI = BaseGUI;

        Init_EnterDungeonBtn();
        Init_DungeonBtn();
        Init_DungeonNodeSlot();

        m_LockBtn = NGUICustomTools.SetButton(m_BaseGUI, "LockNode");

        m_ScaleController = NGUICustomTools.GetGameObject(m_BaseGUI, "ScaleController", true);
        m_ScrollView = NGUICustomTools.GetChild<NGUIScrollView>(m_BaseGUI, "MapPlane(ClippedView)");
        // Pressing on the map background hides the quest bar's side panel.
        m_ScrollView.OnPressDownCallBack = OnDraggPanel_PressDown;
        // The touch helper gets the same scale controller and scroll view whose values the
        // centring math reads.
        pMapEsayTouch.Init(m_ScaleController, m_ScrollView);
    }

    public void Init_EnterDungeonBtn()
    {
        //開始進入副本的按鈕
        m_EnterDungeonBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "EnterDungeonBtn");
        // The handler reads the stage ID from this button's user data, which SetSlotOnGoing sets.
        m_EnterDungeonBtn.OnClickCallBack += OnEnterDungeonBtn_Click;
        m_EnterDungeonBtn.SetClickSound("sound002");
        NGUICustomTools.SetLabel(m_EnterDungeonBtn.GetGameObject(), "Label", 395);
        m_EnterDungeon_ArrowUp = NGUICustomTools.GetChild<NGUISprite>(m_EnterDungeonBtn.GetGameObject(), "ArrowSpriteUp");
        m_EnterDungeon_ArrowDown = NGUICustomTools.GetChild<NGUISprite>(m_EnterDungeonBtn.GetGameObject(), "ArrowSpriteDown");
        //章節數字
        UITools.InitNumberSprite(m_EnterDungeonBtn.GetGameObject(), "ChNoSprinte", string.Empty, m_ChNumberSprites, 2);
        foreach (NGUISprite Temp in m_ChNumberSprites)
        {
            Temp.SetVisible(false);
        }

        UITools.InitNumberSprite(m_EnterDungeonBtn.GetGameObject(), "SecNoSprinte", string.Empty, m_SecNumberSprites, 2);
        foreach (NGUISprite Temp in m_SecNumberSprites)
        {
            Temp.SetVisible(false);
        }
        m_EnterDungeonBtn.SetVisible(false);

        GameObject GameObj = NGUICustomTools.GetGameObject(m_BaseGUI, "MapTexture0", true);
        UISprite NowTexture = GameObj.GetComponent<UISprite>();
        // Map size at scale 1, taken from the first map texture, sets the scroll bounds in
        // CenterOnPosition.
        m_MaxSize_x = NowTexture.localSize.x;
        m_MaxSize_y = NowTexture.localSize.y;

        GameObj = NGUICustomTools.GetGameObject(m_BaseGUI, "DungeonInfos", true);
        // Slot positions are local to DungeonInfos, so CenterOnSlot adds this offset to turn them
        // into map coordinates.
        m_DungeonInfosPos = GameObj.transform.localPosition;
    }

    private void Init_DungeonBtn()
    {
        m_OnGoingNode = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "OnGodingNode");
        // The on-going marker is a second entry point to the same enter handler and receives the
        // same stage ID as user data.
        m_OnGoingNode.OnClickCallBack = OnEnterDungeonBtn_Click;
        m_OnGoingNode.SetClickSound("sound002");
        m_OnGoingNode.SetVisible(false);
    }

    private void Init_DungeonNodeSlot()
    {
        m_EliteNodeGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, "EliteNode", true);
        m_NormalNodeGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, "NornamNode", true);

        GameObject DungeonInfoesObj = NGUICustomTools.GetGameObject(m_BaseGUI, "DungeonInfos", true);
        Transform[] TransformArray = DungeonInfoesObj.GetComponentsInChildren<Transform>();
        foreach (Transform Node in TransformArray)
        {
            // Any transform whose name contains "a" is treated as a chapter node, for example
            // "a3"; CreateDungeonSlot then checks that the rest of the name parses as a number.
            if (Node.name.IndexOf("a") >= 0)
            {
                CreateDungeonSlot(Node.gameObject);
            }
        }

        // The templates are hidden only after all clones exist, so the clones copy the active
        // state.
        m_EliteNodeGameObject.SetActive(false);
        m_NormalNodeGameObject.SetActive(false);
    }

    /// <summary>
    /// Each child of a chapter node whose name parses as an integer is a stage ID. An ID whose
    /// section is 00, such as 300, becomes a Root slot that reuses the placeholder object. Any
    /// other ID, such as 305, gets a cloned node from CreateDungeonNode that replaces the
    /// placeholder. Children with non-numeric names are skipped.
    /// </summary>
    private void CreateDungeonSlot(GameObject RootNode)
    {
        // For example "a3" gives "3" and then 3. A name that fails to parse skips the whole
        // chapter with a warning.
        string ChangeParam = RootNode.name.Substring(1);
        int ChNo = 0;
        if (!int.TryParse(ChangeParam, out ChNo))
        {
            Debug.LogWarning("CreateDungeonSlot:名稱[" + RootNode.name + "]無法順利取出章節");
            return;
        }

        Transform[] DungeonInfoArray = RootNode.GetComponentsInChildren<Transform>();
        for (int i = 0; i < DungeonInfoArray.Length; i++)
        {
            int DungeonDBFID = 0;
            if (!int.TryParse(DungeonInfoArray[i].name, out DungeonDBFID))
            {
                continue;
            }

            //建立關卡基本元件設定
            ENUM_DungeonSlotType emType = ENUM_DungeonSlotType.Normal;
            GameObject SlotGameObj = null;
            if (DungeonDBFID % 100 == 0)
            {
                emType = ENUM_DungeonSlotType.Root;
                SlotGameObj = DungeonInfoArray[i].gameObject;
            }
            else
            {
                CreateDungeonNode(DungeonInfoArray[i], DungeonDBFID, ref emType, ref SlotGameObj);
            }

            cUIDungeonSlot NewSlot = new cUIDungeonSlot();
            // The slot is its own button user data, so OnDungeonSlotBtn_Click can recover it from
            // the click.
            NewSlot.InitDungeonSlot(SlotGameObj, emType, DungeonDBFID, NewSlot);

            //註冊點擊精英關卡的回傳事件
            if (emType == ENUM_DungeonSlotType.Elite || emType == ENUM_DungeonSlotType.Achievement)
            {
                if (NewSlot.Button == null)
                {
                    Debug.LogWarning("CreateDungeonSlot:精英副本[" + DungeonDBFID + "]按鈕元件建立失敗");
                }
                else
                {
                    NewSlot.Button.OnClickCallBack = OnDungeonSlotBtn_Click;
                    NewSlot.Button.SetClickSound("sound002");
                }
            }

            // The slot is filed even when its node could not be built: a missing template leaves
            // SlotGameObj null and the type Normal.
            BuildDungenSlotConnect(NewSlot);
        }
    }

    /// <summary>
    /// Main stages clone the normal template, and every other stage type clones the elite template.
    /// emType is set to the matching slot type, and a type outside the three listed cases stays
    /// Normal. The clone takes the placeholder's name plus "(Clone)", its parent and its local
    /// position, then the placeholder is destroyed. On a missing template both ref outputs stay
    /// unchanged.
    /// </summary>
    private void CreateDungeonNode(Transform pDungeonInfo, int DungeonDBFID, ref ENUM_DungeonSlotType emType, ref GameObject SlotGameObj)
    {
        //根據副本類型取得要產生的Node
        S_Dungeon_Tmp _DungeonTmp = DungeonDB.GetData(DungeonDBFID);
        if (_DungeonTmp == null)
        {
            Debug.LogWarning("UI_DungeonMap.CreateDungeonNode:副本按鈕[" + DungeonDBFID + "]的樣版不存在");
            return;
        }

        if (_DungeonTmp.emDungeonType == ENUM_DungeonType.Main)
        {
            emType = ENUM_DungeonSlotType.Normal;
            SlotGameObj = GameObject.Instantiate(m_NormalNodeGameObject) as GameObject;
        }
        else
        {
            switch (_DungeonTmp.emDungeonType)
            {
                case ENUM_DungeonType.Elite:
                    emType = ENUM_DungeonSlotType.Elite;
                    break;
                case ENUM_DungeonType.Achievement:
                    emType = ENUM_DungeonSlotType.Achievement;
                    break;
                case ENUM_DungeonType.Active:
                    emType = ENUM_DungeonSlotType.Active;
                    break;
            }
            SlotGameObj = GameObject.Instantiate(m_EliteNodeGameObject) as GameObject;
        }

        SlotGameObj.name = pDungeonInfo.name + "(Clone)";
        SlotGameObj.transform.parent = pDungeonInfo.parent;
        SlotGameObj.transform.localPosition = pDungeonInfo.localPosition;
        // Scale is forced to one whatever the template's own scale.
        SlotGameObj.transform.localScale = Vector3.one;
        GameObject.Destroy(pDungeonInfo.gameObject);
    }

    /// <summary>
    /// For example ID 305 goes under key 3. Achievement and active types override the key whatever
    /// their ID.
    /// </summary>
    private void BuildDungenSlotConnect(cUIDungeonSlot pSlot)
    {
        //把整理好的DungeonSlot丟進index Dictionary裡面
        int chNo = pSlot.GetDungeonDBFID() / 100;

        if (pSlot.GetDungeonType() == ENUM_DungeonSlotType.Achievement)
            chNo = ACHIEVMENT_DUNGEON_CH_NO;

        if (pSlot.GetDungeonType() == ENUM_DungeonSlotType.Active)
            chNo = ACTIVEDUNGEON_CH_NO;

        if (!m_DungeonSlots.ContainsKey(chNo))
        {
            m_DungeonSlots.Add(chNo, new List<cUIDungeonSlot>());
        }
        m_DungeonSlots[chNo].Add(pSlot);
    }

    /// <summary>
    /// Drops references only, and the GameObjects stay in the scene. The number-sprite lists refill
    /// only through Init_EnterDungeonBtn.
    /// </summary>
    public void Clear()
    {
        m_ChNumberSprites.Clear();
        m_SecNumberSprites.Clear();
        m_DungeonSlots.Clear();
    }

    public void ResetMap()
    {
        m_ScrollView.ResetPosition();
    }

    public void HideAllSlot()
    {
        m_EnterDungeonBtn.SetVisible(false);
        foreach (List<cUIDungeonSlot> ListData in m_DungeonSlots.Values)
        {
            foreach (cUIDungeonSlot Temp in ListData)
            {
                Temp.SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Shows chapters 0 through ShowChNo in order. Every chapter except the last counts as
    /// finished, and NowDungeonDBFID 0 marks all of them finished, so no stage becomes current. The
    /// current chapter has to run last because each chapter pass first hides the on-going and lock
    /// markers.
    /// </summary>
    public void ShowDungeoSlot(int ShowChNo, int NowDungeonDBFID)
    {
        //先把所有物件關掉
        HideAllSlot();
        for (int i = 0; i <= ShowChNo; ++i)
        {
            bool bFinishCh = (i != ShowChNo);
            if (NowDungeonDBFID == 0)
            {
                bFinishCh = true;
            }
            ShowDungeonSlot_ByChNo(i, bFinishCh, NowDungeonDBFID);
        }

        ShowDungeonSlot_Achievement();
    }

    /// <summary>
    /// In an unfinished chapter with NowDungeonDBFID 305, stages 301-304 are selected and 305 is
    /// deselected and made current with the enter button and lock check. Stages 306 onward are
    /// deselected and elite slots are hidden. A finished chapter selects every non-Root slot and
    /// refreshes elite stars. An unknown chapter returns early and leaves the markers as they were.
    /// </summary>
    private void ShowDungeonSlot_ByChNo(int ShowChNo, bool bFinishCh, int NowDungeonDBFID)
    {
        //打開現在需要顯示章節的物件
        if (!m_DungeonSlots.ContainsKey(ShowChNo))
        {
            Debug.LogWarning("ShowDungeonSlot_ByChNo:無法取得章節[" + ShowChNo + "]下的顯示元件");
            return;
        }
        m_OnGoingNode.SetVisible(false);
        m_LockBtn.SetVisible(false);//每次都要先關掉
        List<cUIDungeonSlot> Slots = m_DungeonSlots[ShowChNo];
        foreach (cUIDungeonSlot Temp in Slots)
        {
            //成就副本與活動副本不在章節中顯示
            ENUM_DungeonSlotType emType = Temp.GetDungeonType();
            if (emType == ENUM_DungeonSlotType.Achievement
                || emType == ENUM_DungeonSlotType.Active)
            {
                continue;
            }

            Temp.SetVisible(true);
            // Alpha is reset because SetSlotOnGoing may have made this slot transparent on an
            // earlier call.
            Temp.SetAlpha(1.0f);

            //Root節點不需要設定選取狀態
            if (emType == ENUM_DungeonSlotType.Root)
            {
                continue;
            }

            if (bFinishCh == true)
            {//如果章節完成
                Temp.OnSelected(true);
                Temp.UpdateEliteInfo();
            }
            else if (emType == ENUM_DungeonSlotType.Elite)
            {
                Temp.SetVisible(false);//未完成章節時不需要顯示精英關卡
                continue;
            }
            else
            {
                if (Temp.GetDungeonDBFID() < NowDungeonDBFID)
                {//已完成關卡
                    Temp.OnSelected(true);
                }
                else
                {//未完成關卡
                    Temp.OnSelected(false);
                }

                if (Temp.GetDungeonDBFID() == NowDungeonDBFID)
                {
                    SetSlotOnGoing(Temp, NowDungeonDBFID);
                    CheckDungeonLock(Temp, NowDungeonDBFID);
                }
            }
        }
    }

    /// <summary>
    /// The current stage's own button goes transparent, and the enter button and on-going marker
    /// are reparented under its node, the marker 2 units to the right, each carrying the stage ID.
    /// Arrow direction 0 puts the enter button at y -116 with the up arrow; any other value puts it
    /// at y 66 with the down arrow. The ID is split for the digits, so 305 shows chapter 3 and
    /// section 5. A missing template stops after the reparenting and skips the arrows, digits and
    /// centring.
    /// </summary>
    private void SetSlotOnGoing(cUIDungeonSlot pSlot, int NowDungeonDBFID)
    {
        if (pSlot == null)
        {
            return;
        }

        pSlot.SetAlpha(0.0f);

        m_EnterDungeonBtn.SetVisible(true);
        m_EnterDungeonBtn.SetUserData(NowDungeonDBFID);
        NGUICustomTools.AddGameObject(pSlot.GetGameObject(), m_EnterDungeonBtn.GetGameObject(), Vector3.zero);

        m_OnGoingNode.SetVisible(true);
        NGUICustomTools.AddGameObject(pSlot.GetGameObject(), m_OnGoingNode.GetGameObject(), new Vector3(2, 0, 0));
        m_OnGoingNode.SetUserData(NowDungeonDBFID);

        //設定開始探索的箭頭
        S_Dungeon_Tmp _DungeonTmp = DungeonDB.GetData(NowDungeonDBFID);
        if (_DungeonTmp == null)
        {
            return;
        }

        m_EnterDungeon_ArrowUp.SetVisible(false);
        m_EnterDungeon_ArrowDown.SetVisible(false);
        if (_DungeonTmp.IconArrorDir == 0)
        {//0是向上，1是向下
            m_EnterDungeonBtn.GetGameObject().transform.localPosition = new Vector3(0, -116, 0);
            m_EnterDungeon_ArrowUp.SetVisible(true);
        }
        else
        {
            m_EnterDungeonBtn.GetGameObject().transform.localPosition = new Vector3(0, 66, 0);
            m_EnterDungeon_ArrowDown.SetVisible(true);
        }

        //設定現在的章節
        int ChNo = NowDungeonDBFID / 100;
        UITools.ShowNumberSprite(ChNo, m_ChNumberSprites, UINumberType.No4, UINumberSide.Left);
        int SecNo = NowDungeonDBFID % 100;
        UITools.ShowNumberSprite(SecNo, m_SecNumberSprites, UINumberType.No4, UINumberSide.Left);
        CenterOnSlot(pSlot);
    }

    /// <summary>
    /// Shows the lock marker on the slot when the template requires stars and the player's
    /// normal-star total is below that number. LockStars 30 with 25 stars locks; 30 stars, or
    /// LockStars 0, does not.
    /// </summary>
    private void CheckDungeonLock(cUIDungeonSlot pSlot, int NowDungeonDBFID)
    {
        if (pSlot == null)
        {
            return;
        }

        S_Dungeon_Tmp _DungeonTmp = DungeonDB.GetData(NowDungeonDBFID);
        if (_DungeonTmp == null)
        {
            return;
        }

        if ((_DungeonTmp.LockStars <= 0)
            ||
            (Project1App.RoleSys().GetDungeonData_NormalStars() >= _DungeonTmp.LockStars))
        {
            return;
        }

        m_LockBtn.SetVisible(true);
        NGUICustomTools.AddGameObject(pSlot.GetGameObject(), m_LockBtn.GetGameObject(), Vector3.zero);
    }

    private void CenterOnSlot(cUIDungeonSlot pSlot)
    {
        Vector3 CenterPos = pSlot.GetGameObject().transform.localPosition + m_DungeonInfosPos;
        CenterOnPosition(CenterPos);
        return;
    }

    /// <summary>
    /// Turns a map point at scale 1 into a scroll offset that centres it in a 960 x 640 area, then
    /// clamps x to [960 - width, 0] and y to [0, height - 640]. Example: at scale 1 with a 1920 x
    /// 1280 map and point (500, 300), x = -500 + (960 - 1920) / 2 = -980, which is clamped to -960.
    /// y = -300 + (1280 - 640) / 2 = 20, which is in range and kept.
    /// </summary>
    private void CenterOnPosition(Vector3 CenterPos)
    {
        float fScale = m_ScaleController.transform.localScale.x;
        float NowMapSize_x = m_MaxSize_x * fScale;
        float NowMapSize_y = m_MaxSize_y * fScale;
        //由於副本位置是以放大為1時的Size計算
        //需要把位置乘上放大倍數
        CenterPos = CenterPos * fScale;
        //以下都是依據原點在左下角做的計算
        //X軸，看下一個點在整個頁面的哪裡
        CenterPos.x = -CenterPos.x + (960f - NowMapSize_x) / 2;
        //Y軸，看下一個點在整個頁面的哪裡
        CenterPos.y = -CenterPos.y + (NowMapSize_y - 640f) / 2;
        CenterPos.z = 0;

        //判斷是否超出地圖
        if (CenterPos.x > 0)
        {
            CenterPos.x = 0;
        }
        if (CenterPos.x < 960f - NowMapSize_x)
        {
            CenterPos.x = 960f - NowMapSize_x;
        }
        if (CenterPos.y < 0)
        {
            CenterPos.y = 0;
        }
        if (CenterPos.y > NowMapSize_y - 640f)
        {
            CenterPos.y = NowMapSize_y - 640f;
        }

        m_ScrollView.ResetPosition();
        m_ScrollView.MoveRelative(CenterPos);
    }

    /// <summary>
    /// An achievement slot is shown only when it has no prerequisite (PreDungeonID 0) or the role
    /// system returns data for the prerequisite stage. Active slots under key 98 are not shown
    /// again by this method.
    /// </summary>
    private void ShowDungeonSlot_Achievement()
    {
        //因為顯示副本按鈕的時候把成就副本自行關閉了，需要再次打開
        if (!m_DungeonSlots.ContainsKey(ACHIEVMENT_DUNGEON_CH_NO))
        {
            return;
        }
        List<cUIDungeonSlot> Slots = m_DungeonSlots[ACHIEVMENT_DUNGEON_CH_NO];
        foreach (cUIDungeonSlot Temp in Slots)
        {
            ENUM_DungeonSlotType emType = Temp.GetDungeonType();
            if (emType != ENUM_DungeonSlotType.Achievement)
            {
                continue;
            }

            S_Dungeon_Tmp _DungeonTmp = DungeonDB.GetData(Temp.GetDungeonDBFID());
            if (_DungeonTmp == null)
            {
                Debug.LogWarning("ShowDungeonSlot_Achievement:無法取得副本[" + Temp.GetDungeonDBFID() + "]的樣版");
                continue;
            }
            if (_DungeonTmp.PreDungeonID == 0)
            {
                Temp.SetVisible(true);
                continue;
            }

            S_DungeonData DungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID(_DungeonTmp.PreDungeonID);
            if (DungeonData != null)
            {
                Temp.SetVisible(true);
            }
        }
    }

    /// <summary>
    /// Toggles the star labels of Elite slots across every chapter bucket.
    /// </summary>
    private void SetStarLabVisible(bool bValue)
    {
        foreach (List<cUIDungeonSlot> ListData in m_DungeonSlots.Values)
        {
            foreach (cUIDungeonSlot Temp in ListData)
            {
                ENUM_DungeonSlotType emType = Temp.GetDungeonType();
                if (emType != ENUM_DungeonSlotType.Elite)
                {
                    continue;
                }
                Temp.SetStarLabVisible(bValue);
            }
        }
    }

    public void SetMapSlotVisible_ForDungeonChileUIOpen(bool bValue)
    {
        //開啟章節顯示子UI的時候要關閉按鈕避免視覺干擾
        m_EnterDungeonBtn.SetVisible(bValue && m_OnGoingNode.GetVisible());
    }

    ////////////////////////////////////////////////////////////////
    //public for cUIDungeonView
    ////////////////////////////////////////////////////////////////
    public List<cUIDungeonSlot> GetDungeonSlotList_ByChNo(int ChNo)
    {
        if (!m_DungeonSlots.ContainsKey(ChNo))
        {
            Debug.LogWarning("DungeonSlot中未包含章節[" + ChNo + "]的節點");
            return null;
        }

        // Returns the stored list itself rather than a copy; an unknown chapter gives null.
        return m_DungeonSlots[ChNo];
    }

    /// <summary>
    /// Picks the bucket by the template's ChNo rather than by ID / 100, so it finds a slot only
    /// when that number matches the key the slot was filed under. It then scans the bucket for the
    /// ID.
    /// </summary>
    public cUIDungeonSlot GetUIDungeonSlot(int DungeonDBFID)
    {
        S_Dungeon_Tmp data = DungeonDB.GetData(DungeonDBFID);
        if (data == null)
        {
            return null;
        }
        int ChNo = data.ChNo;

        if (!m_DungeonSlots.ContainsKey(ChNo))
        {
            Debug.LogWarning("GetSlot:無法取得章節[" + ChNo + "]下的顯示元件");
            return null;
        }

        List<cUIDungeonSlot> Slots = m_DungeonSlots[ChNo];
        foreach (cUIDungeonSlot Temp in Slots)
        {
            if (Temp.GetDungeonDBFID() == DungeonDBFID)
            {
                return Temp;
            }
        }

        return null;
    }

    public bool CheckDungeonSlots(int ChNo)
    {
        if (!m_DungeonSlots.ContainsKey(ChNo))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the first Elite slot in the chapter's list, in creation order, or null.
    /// </summary>
    public cUIDungeonSlot GetChChoiceNode(int ChNo)
    {
        if (!m_DungeonSlots.ContainsKey(ChNo))
        {
            Debug.LogWarning("GetChChoiceNode:無法取得章節[" + ChNo + "]下的顯示元件");
            return null;
        }

        List<cUIDungeonSlot> Slots = m_DungeonSlots[ChNo];
        foreach (cUIDungeonSlot Temp in Slots)
        {
            ENUM_DungeonSlotType emType = Temp.GetDungeonType();
            if (emType == ENUM_DungeonSlotType.Elite)
            {
        	    return Temp;
            }
        }
        Debug.LogWarning("無法找到要顯示的ChNo["+ChNo+"]的ChChoiceNode");
        return null;
    }

    /// <summary>
    /// Returns the chapter's first Root slot, the section-00 node, and centres the map on it when
    /// bFocus is true.
    /// </summary>
    public cUIDungeonSlot GetChRootNode(int ChNo, bool bFocus = false)
    {
        if (!m_DungeonSlots.ContainsKey(ChNo))
        {
            Debug.LogWarning("FocusOnChNode:無法取得章節[" + ChNo + "]下的顯示元件");
            return null;
        }

        List<cUIDungeonSlot> Slots = m_DungeonSlots[ChNo];
        foreach (cUIDungeonSlot Temp in Slots)
        {
            ENUM_DungeonSlotType emType = Temp.GetDungeonType();
            if (emType == ENUM_DungeonSlotType.Achievement
                || emType == ENUM_DungeonSlotType.Active)
            {
                continue;
            }

            if (emType != ENUM_DungeonSlotType.Root)
            {
                continue;
            }

            if (bFocus == true)
            {
                CenterOnSlot(Temp);
            }

            return Temp;
        }
        Debug.LogWarning("無法找到要顯示的ChNo[" + ChNo + "]的RootGameObject");
        return null;
    }

    //////////////////////////////////////////////////////////////////////
    //callback
    //////////////////////////////////////////////////////////////////////
    private void OnEnterDungeonBtn_Click(NGUIElement Element, object UserData)
    {
        int DungeonDBFID = (int)Element.GetUserData();
        UI_QuestBar.Instance.SetSideVisible(false);

        if (m_LockBtn.GetVisible())
        {            
            S_Dungeon_Tmp data = DungeonDB.GetData(DungeonDBFID);
			if (data == null)
			{
				Debug.LogWarning("無法取得關卡["+DungeonDBFID+"]的樣版");
				return;
			}

            int StarCount = Project1App.RoleSys().GetDungeonData_NormalStars();

            string str = string.Format(GameDataDB.StrID(332), data.LockStars);
            str += "\n"; //換行
            str += string.Format(GameDataDB.StrID(333), StarCount);

            UI_OkCancelBox.Instance.SetNotifyBox(str, 50, null, null);
            return;
        }
        UI_DungeonMap.Instance.EnterDungeon(DungeonDBFID, UI_DungeonMap.Instance.GetFunction());
    }

    private void OnDungeonSlotBtn_Click(NGUIElement Element, object UserData)
    {
        // UserData is the slot itself, set as the button's user data in CreateDungeonSlot.
        cUIDungeonSlot NowSlot = (cUIDungeonSlot)UserData;
        UI_DungeonMap.Instance.ShowDungeonTypeChoice(true, NowSlot);
        UI_QuestBar.Instance.SetSideVisible(false);
    }

    private void OnDraggPanel_PressDown(NGUIElement Element, object UserData)
    {
        //關閉側邊工具列
        UI_QuestBar.Instance.SetSideVisible(false);
    }
}

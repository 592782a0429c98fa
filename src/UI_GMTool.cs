/*
 * Provides a debug console window for typing GM commands, with a paged list of known commands and
 * a history of typed commands. SyncServerGMCommand adds known commands to m_GMCommandList. On each
 * input change they are filtered by the first typed word into m_TempGMCommandList, and
 * RefreshGMCommandAll shows one page of at most MAX_GRID_SIZE entries in slots that Initialize
 * clones from a template. Sending tries the local console handler first and forwards the text to
 * the server only when that handler returns false. Update adds keyboard shortcuts for pasting,
 * walking the history and focusing the input.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class UI_GMTool : NGUIChild
{
    const string GUI_PREFAB_PATH = "Characters/NGUI/GMToolGUI";
    static UI_GMTool _instance = null;
    public static UI_GMTool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_GMTool();
            }
            return _instance;
        }
    }

    NGUIInput m_pInput;
    NGUIGrid m_pGrid;
    /// <summary>
    /// Holds one slot per grid cell, MAX_GRID_SIZE entries in all once Initialize finds the
    /// template.
    /// </summary>
    List<cUIGMToolSlot> m_UISlot = new List<cUIGMToolSlot>();
    /// <summary>
    /// Full command list received from the server; the grid pages through the filtered copy below.
    /// </summary>
    List<string> m_GMCommandList = new List<string>();
    List<string> m_TempGMCommandList = new List<string>();
    /// <summary>
    /// History of every sent command, oldest first, duplicates included.
    /// </summary>
    List<string> m_TypeCommandList = new List<string>();
    
    int m_NowListPage = 0;
    /// <summary>
    /// Number of pages in the filtered list, recomputed in RefreshGMCommandAll; it is 0 when the
    /// list is empty.
    /// </summary>
    int m_MaxPage;    

    /// <summary>
    /// Set to true when any server command is synced, and returned by IsGM.
    /// </summary>
    bool m_bServerGMCommand = false;

    /// <summary>
    /// Cursor into the history; after a send it equals the history's Count, one past the newest
    /// entry.
    /// </summary>
    int m_NowCommandIndex = 0;


    private UI_GMTool()
        : base(GUI_PREFAB_PATH)
    {
    }
    //-----------------------------------------------
    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        m_pInput = NGUICustomTools.GetChild<NGUIInput>(m_BaseGUI, "Input");
        EventDelegate.Add(m_pInput.GetUIInput().onChange, OnInputTextChange);
        EventDelegate.Add(m_pInput.GetUIInput().onSubmit, OnInputPressENTER);        

        m_pGrid = NGUICustomTools.GetChild<NGUIGrid>(m_BaseGUI, "ItemSlotTable");
        NGUICustomTools.SetButton(m_BaseGUI, "CloseBtn", OnCloseBtn_Click);
        NGUICustomTools.SetButton(m_BaseGUI, "SendBtn", OnSendBtn_Click);
        NGUICustomTools.SetButton(m_BaseGUI, "NextBtn", OnNextBtn_Click);
        NGUICustomTools.SetButton(m_BaseGUI, "PrevBtn", OnPrevBtn_Click);        
        // The prefab's ItemSlot serves as a template: it is cloned MAX_GRID_SIZE times and then
        // destroyed.
        GameObject pTmpSlot = m_pGrid.Find("ItemSlot");

        // Without the template, the method returns before building any slots or hiding the window.
        if (pTmpSlot == null)
        {
            Debug.LogWarning("找不到要複製的Slot");
            return;
        }
        //-------------------------------
        m_UISlot.Clear();
        GameObject pNewSlot = null;
        //-------------------------------
        for (int i = 0; i < MAX_GRID_SIZE; i++)
        {
            pNewSlot = Object.Instantiate(pTmpSlot) as GameObject;            
            m_pGrid.AddChild(pNewSlot);
            //---------------------------
            cUIGMToolSlot pUISlot = new cUIGMToolSlot();
            // The slot passes itself as user data, which OnGMToolSlotBtn_Click casts back to read
            // the clicked command.
            pUISlot.Init(pNewSlot, pUISlot);
            pUISlot.Button.OnClickCallBack += this.OnGMToolSlotBtn_Click;
            pUISlot.SetGMCommand(string.Empty);
            m_UISlot.Add(pUISlot);
        }
        pTmpSlot.SetActive(false);
        Object.Destroy(pTmpSlot);
        m_pGrid.Reposition();

        Hide();
    }

    public override void Show()
    {
        if (IsVisible())
            return;

        base.Show();

        // Each opening clears the input and filters again, so the list is rebuilt from the full
        // command set.
        m_pInput.Text = string.Empty;
        StringFilter(m_GMCommandList, ref m_TempGMCommandList, GetFirstString(m_pInput.Text));
        RefreshGMCommandAll();
    }

    //-----------------------------------------------
    public override void ReleaseUI()
    {
        m_UISlot.Clear();
        base.ReleaseUI();
    }

    //-----------------------------------------------
    public override void Update()
    {
        base.Update();
        if (m_pInput != null && m_pInput.IsFocus() == true)
        {
            // Ctrl+Right appends the clipboard text to the end of the input, not at the caret.
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyUp(KeyCode.RightArrow))
            {
                string data = NGUITools.clipboard;
                m_pInput.Text = m_pInput.Text + data;
            }
            else if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyUp(KeyCode.UpArrow))
            {
                // Ctrl+Up steps back through the history and stops at the oldest entry. With 3
                // sent commands the index is 3, so one press shows entry 2 and three presses show
                // entry 0.
                int Count = m_TypeCommandList.Count;
                if (Count > 0)
                {
                    m_NowCommandIndex--;
                    if (m_NowCommandIndex < 0)
                    {
                        m_NowCommandIndex = 0;
                    }
                    else if (m_NowCommandIndex >= Count)
                    {
                        m_NowCommandIndex = Count - 1;
                    }
                    m_pInput.Text = m_TypeCommandList[m_NowCommandIndex];
                }
            }            
            else if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyUp(KeyCode.DownArrow))
            {
                int Count = m_TypeCommandList.Count;
                if (Count >= 0)
                {
                    // Ctrl+Down steps forward. Moving past the newest entry clears the input and
                    // parks the index at Count, so the next Ctrl+Up shows the newest entry again.
                    m_NowCommandIndex++;
                    if (m_NowCommandIndex >= Count)
                    {
                        m_pInput.Text = string.Empty;
                        m_NowCommandIndex = Count;
                    }
                    else
                    {
                        m_pInput.Text = m_TypeCommandList[m_NowCommandIndex];
                    }                    
                }
            }
        }
        else if (m_pInput != null && m_pInput.IsFocus() == false)
        {
            // While the input is unfocused, Enter only gives it focus; sending happens on a later
            // Enter through the submit handler.
            if (Input.GetKeyUp(KeyCode.Return) ||
                Input.GetKeyUp(KeyCode.KeypadEnter))
            {
                m_pInput.SetFocus(true);
            }
        }
    }

    //-----------------------------------------------
    public void ClearGMCommand()
    {
        m_TempGMCommandList.Clear();
        m_GMCommandList.Clear();
    }

    //-----------------------------------------------
    public void SyncServerGMCommand(string GMCommand)
    {
        m_bServerGMCommand = true;
        // No duplicate check is made, so syncing the same command twice lists it twice.
        m_GMCommandList.Add(GMCommand);
    }

    //-----------------------------------------------
    public void SetIsGM(bool bServerGMCommand)
    {
        m_bServerGMCommand = bServerGMCommand;
    }

    //-----------------------------------------------
    public bool IsGM()
    {
        return m_bServerGMCommand;
    }

    //-----------------------------------------------
    void SendGmCommand(bool bClearGMCommand)
    {
        if (m_pInput.Text.Length == 0)
            return;
        
        string InputCmd = m_pInput.Text;
        Debug.Log("Send:"+InputCmd);
        // A false result means the local console did not handle the text, so it goes to the server
        // as a GM command.
        if (ConsoleCommand.CmdProc(InputCmd) == false)
        {
            JsonSlot_SystemCmd.SendGMCommand(InputCmd);
        }
        // The text is recorded in the history whether it was handled locally or sent to the
        // server.
        m_TypeCommandList.Add(InputCmd);
        m_NowCommandIndex = m_TypeCommandList.Count;
        
        // The Send button passes false and keeps the text; Enter passes true and clears it.
        if (bClearGMCommand == true)
        {
            m_pInput.Text = string.Empty;
        }
        
    }

    /// <summary>
    /// Keeps entries that contain the filter anywhere, not only as a prefix; an empty filter keeps
    /// every entry, since IndexOf of an empty string is 0.
    /// </summary>
    void StringFilter(List<string> InData, ref List<string> OutData,string Filter)
    {
        OutData.Clear();
        foreach (string tex in InData)
        {
            if (tex.IndexOf(Filter) >= 0)
            {
                OutData.Add(tex);
            }
        }        
    }
    // -------------------------------------------
    private void OnGMToolSlotBtn_Click(NGUIElement Element, System.Object UserData)
    {
        cUIGMToolSlot pSlot = UserData as cUIGMToolSlot;
        if(pSlot == null)
        {
            Debug.LogWarning("OnGMToolSlotBtn_Click,按到的對應不是cUIGMToolSlot");
            return;
        }
        // A trailing space lets the user type arguments straight after the command name.
        m_pInput.Text = pSlot.GetGMCommand() + " ";
        m_pInput.SetFocus(true);
    }
    //-----------------------------
    private void OnCloseBtn_Click(NGUIElement Element, System.Object UserData)
    {
        Hide();        
    }

    private void OnSendBtn_Click(NGUIElement Element, System.Object UserData)
    {
        SendGmCommand(false);
    }

    //---------------------------
    private void OnNextBtn_Click(NGUIElement Element, System.Object UserData)
    {
        m_NowListPage++;
        // A step past the last page is undone without redrawing.
        if (m_NowListPage >= m_MaxPage)
        {
            m_NowListPage = m_MaxPage - 1;
            return;
        }
        RefreshGMCommandAll();
    }

    //---------------------------
    private void OnPrevBtn_Click(NGUIElement Element, System.Object UserData)
    {
        m_NowListPage--;
        if (m_NowListPage < 0)
        {
            m_NowListPage = 0;
            return;
        }
        RefreshGMCommandAll();
    }
    
    private void OnInputTextChange()
    {
        StringFilter(m_GMCommandList, ref m_TempGMCommandList, GetFirstString(m_pInput.Text));
        RefreshGMCommandAll();
    }

    private void OnInputPressENTER()
    {
        if (m_pInput == null)
            return;

        if (m_pInput.IsFocus() == true)
        {
            SendGmCommand(true);            
        }
    }

    public string GetFirstString(string Str)
    {
        // Only the first word is used for filtering, so typing arguments after a command leaves
        // the matching list unchanged.
        string[] Words =  ConsoleCommand.GetCmdWords(Str, false);
        if(Words.Length <= 0)
            return string.Empty;
        return Words[0];
    }
    //==================================================
    const int MAX_GRID_SIZE = 15;

    //---------------------------
    private void RefreshGMCommandAll()
    {
        // For example, 31 filtered commands give ceil(31/15) = 3 pages.
        m_MaxPage = Mathf.CeilToInt((float)m_TempGMCommandList.Count / MAX_GRID_SIZE);
        // The page can still equal m_MaxPage here, one past the last page; ShowGMCommand then
        // starts from the first page because the start index is out of range.
        m_NowListPage = Mathf.Min(m_NowListPage,m_MaxPage);                
        ShowGMCommand(m_NowListPage);            
    }
    //---------------------------
    private void ShowGMCommand(int PageNo)
    {
        int GMItemListCount = m_TempGMCommandList.Count;
        if (GMItemListCount == 0)
            return;

        // Page 2 with 31 commands gives begin 30 and end min(45, 31) - 1 = 30, which fills one
        // slot and blanks the other 14.
        int BeginIndex = PageNo * MAX_GRID_SIZE;
        if (BeginIndex < 0 ||
           BeginIndex >= GMItemListCount)
        {
            BeginIndex = 0;
        }

        int EndIndex = BeginIndex + MAX_GRID_SIZE;
        EndIndex = Mathf.Min(EndIndex, GMItemListCount);
        EndIndex -= 1;
        EndIndex = Mathf.Max(EndIndex, 0);


        //--------------------------------
        int SlotIndex = 0;
        for (int i = BeginIndex; i <= EndIndex; i++)
        {
            m_UISlot[SlotIndex].SetGMCommand(m_TempGMCommandList[i]);
            SlotIndex++;
        }
        //--------------------------------
        for (; SlotIndex < MAX_GRID_SIZE; SlotIndex++)
        {
            m_UISlot[SlotIndex].SetGMCommand(string.Empty);
        }

        
    }
}

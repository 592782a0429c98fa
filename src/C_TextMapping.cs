/*
 * Keeps a table from integer IDs to NGUI labels so text can be set by ID instead of by object.
 * Labels are registered directly, found by child name under a container, or taken from a button's
 * label. ShowText then replaces or appends text on the label for an ID, and Release empties the
 * table.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class C_TextMapping
{
    private Dictionary<int, NGUILabel> m_MappingData = new Dictionary<int, NGUILabel>();

    public C_TextMapping()
    {

    }

    public void Release()
    {
        m_MappingData.Clear();
    }

    public int GetCount()
    {
        return m_MappingData.Count;
    }

    /// <summary>
    /// Looks the label up by child name; when no child is found, nothing is registered and no
    /// warning is logged.
    /// </summary>
    public void Register_Label(GameObject Container, int ID, string LabelName)
    {
        NGUILabel pLabel = (NGUILabel)NGUICustomTools.GetChild<NGUILabel>(Container, LabelName);
        if (pLabel != null)
        {
            Register(ID, pLabel);
        }
    }

    public void Register_Button(GameObject Container, int ID, string ButtonName)
    {
        NGUIButton pButton = (NGUIButton)NGUICustomTools.GetChild<NGUIButton>(Container, ButtonName);
        if (pButton != null)
        {
            Register(ID, pButton);
        }
    }

    public void Register(int ID, NGUILabel pLabel)
    {
        if (pLabel == null)
        {
            Debug.LogWarning("C_TextMapping.Register:ID值[" + ID + "]要註冊的NGUILabel是NULL");
            return;
        }

        // The first label registered for an ID is kept; later registrations for that ID are
        // ignored with a warning.
        if (m_MappingData.ContainsKey(ID) == true)
        {
            Debug.LogWarning("C_TextMapping.Register:要註冊的ID值[" + ID + "]已存在 NGUILabel Name[" + pLabel.GetGameObject().name + "]");
            return;
        }

        m_MappingData.Add(ID, pLabel);
    }

    public void Register(int ID, NGUIButton pButton)
    {
        Register(ID, pButton.GetLabel());
    }

    public void ClearAllText()
    {
        foreach (NGUILabel ui in m_MappingData.Values)
        {
            ui.Text = string.Empty;
        }
    }

    public void ShowText(int ID, string Info, bool bClear = true)
    {
        if (m_MappingData.ContainsKey(ID) == false)
        {
            Debug.LogWarning("C_TextMapping.ShowText:沒有ID值[" + ID + "]對應的資訊 Info:" + Info);
            return;
        }

        NGUILabel ui = m_MappingData[ID];
        if (ui == null) { return; }

        // With bClear false the text is appended: a label showing "A" becomes "AB" after
        // ShowText(ID, "B", false).
        if (bClear == true)
        {
            m_MappingData[ID].Text = string.Empty;
        }

        m_MappingData[ID].Text += Info;
    }

    public void ShowText(int ID, int StrID, bool bClear)
    {
        ShowText(ID, GameDataDB.StrID(StrID), bClear);
    }
}

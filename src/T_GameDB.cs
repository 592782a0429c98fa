using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One data table: rows keyed by their GUID (I_BaseDBF.GetGUID), kept in load order for the
/// ordered walk. Its files are listed in GameDataDB.DBInfos; only the first clears the table.
/// </summary>
public class T_GameDB<T> : I_GameDB
{
    private Dictionary<int, T> m_Data = new Dictionary<int, T>();
    private List<int> m_Order = new List<int>();
    private string m_FileName;
    private int m_OrderPos;

    public T_GameDB(string FileName)
    {
        m_FileName = FileName;
        Register(FileName, true);
    }

    public T_GameDB(string[] FileNames)
    {
        m_FileName = FileNames.Length > 0 ? FileNames[0] : string.Empty;
        for (int i = 0; i < FileNames.Length; ++i)
        {
            Register(FileNames[i], i == 0);
        }
    }

    /// <summary>
    /// A table made again for the same file (InitGameDB run once more) takes over its entry, so
    /// each file is listed once.
    /// </summary>
    private void Register(string FileName, bool ClearData)
    {
        if (GameDataDB.DBInfos != null)
        {
            foreach (S_GameDBInfo Info in GameDataDB.DBInfos)
            {
                if (Info.FileName == FileName)
                {
                    Info.pDB = this;
                    Info.ClearData = ClearData;
                    return;
                }
            }
        }
        GameDataDB.AddGameDB(this, FileName, ClearData);
    }

    public void Clear()
    {
        m_Data.Clear();
        m_Order.Clear();
        m_OrderPos = 0;
    }

    public int GetDataSize()
    {
        return m_Data.Count;
    }

    /// <summary>
    /// Each line is one JSON row; a row whose GUID is already present replaces the old one.
    /// </summary>
    public void AddDataFromString(List<string> DataList)
    {
        foreach (string Line in DataList)
        {
            object Row = GameDataDB.CovertDataToObject<T>(m_FileName, Line);
            if (Row != null)
            {
                AddRow((T)Row);
            }
        }
    }

    public void AddDataFromList(List<object> DataList)
    {
        foreach (object Row in DataList)
        {
            if (Row is T)
            {
                AddRow((T)Row);
            }
        }
    }

    private void AddRow(T Row)
    {
        I_BaseDBF pRow = Row as I_BaseDBF;
        if (pRow == null)
        {
            Debug.LogWarning("T_GameDB<" + typeof(T).Name + ">: row has no GUID");
            return;
        }
        int GUID = pRow.GetGUID();
        if (!m_Data.ContainsKey(GUID))
        {
            m_Order.Add(GUID);
        }
        m_Data[GUID] = Row;
    }

    public bool DelDataFromString(int GUID)
    {
        if (!m_Data.Remove(GUID))
        {
            return false;
        }
        m_Order.Remove(GUID);
        ResetByOrder();
        return true;
    }

    public T GetData(int GUID)
    {
        T Row;
        m_Data.TryGetValue(GUID, out Row);
        return Row;
    }

    public void ResetByOrder()
    {
        m_OrderPos = 0;
    }

    /// <summary>
    /// Next row in load order; default(T) once the walk has passed the last row.
    /// </summary>
    public T GetDataByOrder()
    {
        if (m_OrderPos >= m_Order.Count)
        {
            return default(T);
        }
        return m_Data[m_Order[m_OrderPos++]];
    }
}

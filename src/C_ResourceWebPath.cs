/*
 * Turns the child elements of one XML node into a table from file name to download path, time
 * attribute and directory string, and answers lookups by file name against that table.
 * ParserFromXmlNode must run before the getters, and each call replaces whatever the table held
 * before. Every getter returns an empty string for an unknown name, or 0 for the integer form.
 * Because of that, a missing entry looks the same to a caller as an entry whose attribute was
 * empty.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 將xml中關於某一包資源中料件的路徑紀錄下來，以便LoadAssetBundle時讀取，並且控制料件的下載路徑
/// 由於Web檔案是簽入版控中，但剛加入說明的料件並不一定同步上傳，所以將檔案名稱和檔案版號與料件路徑分開，下載時兩個分開判斷
/// 如果是未來增加的檔案，但本地端還有舊檔案，就會不同步，需要重新下載
/// </summary>
public class C_ResourceWebPath
{
    public struct FileInfo
    {
        public string Path;
        public string Time;
        public string Version;
    }

    /// <summary>
    /// Keyed by the Name attribute. When a name repeats, the first element wins and later ones are
    /// skipped with a warning.
    /// </summary>
    Dictionary<string, FileInfo> m_ResourcePath = new Dictionary<string, FileInfo>();

    public C_ResourceWebPath()
    {
    }

    public int GetSize()
    {
        if (m_ResourcePath != null)
            return m_ResourcePath.Count;
        else
        {
            return 0;
        }
    }

    //讀取XmlNode來設置物件
    public bool ParserFromXmlNode(XmlNode node, string root_url, string ResourceName)
    {
        // The table is cleared before the null check, so a null node leaves it empty and returns
        // false.
        m_ResourcePath.Clear();

        if (node == null)
            return false;

        XmlNodeList FileNode = node.ChildNodes;

        foreach (XmlNode OneFile in FileNode)
        {
            // Every child must be an element. A comment or text child makes this cast throw.
            XmlElement FileElement = (XmlElement)OneFile;

            string Name = FileElement.GetAttribute("Name");
            string Dir = FileElement.GetAttribute("Dir");
            string Time = FileElement.GetAttribute("Time");

            // A missing Time is only logged. The entry is still stored, with an empty Time.
            if (Time.Length == 0)
            {
                Debug.Log("FileName[" + Name + "] Dir[" + Dir + "] FileTime[" + Time + "]");
            }

            //下載路徑為:root_url/ResourceName/Dir/Name
            string SourcePath = string.Format("{0}/{1}/{2}/{3}", root_url, ResourceName, Dir, Name);

            if (m_ResourcePath.ContainsKey(Name))
            {
                Debug.LogWarning("[" + root_url + "]ResourcePath的設定中有重覆的FileName[" + Name + "]");
                continue;
            }

            FileInfo info = new FileInfo();

            info.Path = SourcePath;
            info.Time = Time;
            // The directory string doubles as the version that GetVersion and GetVersionInt
            // return.
            info.Version = Dir;

            m_ResourcePath.Add(Name, info);
        }

        return true;
    }

    public string GetPath(string FileName)
    {
        if (m_ResourcePath == null)
            return string.Empty;

        if (m_ResourcePath.ContainsKey(FileName))
            return m_ResourcePath[FileName].Path;

        return string.Empty;
    }

    public string GetTime(string FileName)
    {
        if (m_ResourcePath == null)
            return string.Empty;

        if (m_ResourcePath.ContainsKey(FileName))
            return m_ResourcePath[FileName].Time;

        return string.Empty;
    }

    public string GetVersion(string FileName)
    {
        if (m_ResourcePath == null)
            return string.Empty;

        if (m_ResourcePath.ContainsKey(FileName))
            return m_ResourcePath[FileName].Version;

        return string.Empty;
    }

    public int GetVersionInt(string FileName)
    {
        string Verison = GetVersion(FileName);
            if(Verison.Length == 0)
                return 0;

        // Dashes are stripped before parsing. For example, "1-2-3" becomes "123" and then 123,
        // while "a-1" becomes "a1", fails TryParse and yields 0.
        Verison = Verison.Replace("-", string.Empty);

        int Out;
        int.TryParse(Verison, out Out);

        return Out;

    }
}

using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Where each downloadable file lives, per resource kind ("dbf", "scenes", "sound"...), read from
/// the resource list at the config's resource URL: one child element per kind, holding one
/// element per file with Name, Dir and Time attributes.
/// </summary>
public static class ResourceWebPathMgr
{
    public const string RESOURCE_LIST_FILE = "ResourcePath.xml";

    private static Dictionary<string, C_ResourceWebPath> m_Paths = new Dictionary<string, C_ResourceWebPath>();

    /// <summary>
    /// The paths must load, so a failed download is retried.
    /// </summary>
    public static IEnumerator LoadAllResourcePath(Project1ConfigReader Reader)
    {
        string RootURL = Reader.GetResourceURL();
        if (RootURL == null || RootURL.Length == 0)
        {
            Debug.LogError("ResourceWebPathMgr:the config has no resource URL");
            yield break;
        }
        string URL = RootURL + "/" + RESOURCE_LIST_FILE;
        while (true)
        {
            WWW www = new WWW(URL);
            yield return www;
            if (www.error == null && LoadFromXml(www.text, RootURL))
            {
                yield break;
            }
            Debug.LogWarning("ResourceWebPathMgr:cannot load [" + URL + "] " + www.error);
            yield return new WaitForSeconds(1.0f);
        }
    }

    public static bool LoadFromXml(string Xml, string RootURL)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        try
        {
            doc.LoadXml(Xml);
        }
        catch (XmlException e)
        {
            Debug.LogWarning("ResourceWebPathMgr:" + e.Message);
            return false;
        }
        m_Paths.Clear();
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            C_ResourceWebPath pPath = new C_ResourceWebPath();
            pPath.ParserFromXmlNode(node, RootURL, node.Name);
            m_Paths[node.Name] = pPath;
        }
        return true;
    }

    public static string GetPath(string ResourceType, string FileName)
    {
        C_ResourceWebPath pPath;
        return m_Paths.TryGetValue(ResourceType, out pPath) ? pPath.GetPath(FileName) : string.Empty;
    }

    public static int GetVersionInt(string ResourceType, string FileName)
    {
        C_ResourceWebPath pPath;
        return m_Paths.TryGetValue(ResourceType, out pPath) ? pPath.GetVersionInt(FileName) : 0;
    }

    public static int GetResourceSize(string ResourceType)
    {
        C_ResourceWebPath pPath;
        return m_Paths.TryGetValue(ResourceType, out pPath) ? pPath.GetSize() : 0;
    }
}

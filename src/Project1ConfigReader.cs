using System;
using System.Collections;
using System.Xml;
using LitJson;
using UnityEngine;

/// <summary>
/// Reads the game's config, the XML TextAsset Resources/Project1Config: the client version, the
/// build's operator, resource mode and default language, and the policy, game and web servers.
/// Elements left out keep their defaults; an unset policy server means logging in straight to the
/// game server.
/// </summary>
public class Project1ConfigReader
{
    public const string CONFIG_PATH = "Project1Config";

    public static string ClientVersion = string.Empty;

    private PolicyServerSetting m_PolicyServer;
    private ServerSetting m_GameServer;
    private WebServerSetting m_WebServer;
    private string m_ResourceURL = string.Empty;
    private string m_ServerStatusURL = string.Empty;
    private ServerStatus m_ServerStatus = new ServerStatus();

    public Project1ConfigReader()
    {
        m_GameServer.ServerURL = string.Empty;
        m_GameServer.ID = string.Empty;
        m_GameServer.Password = string.Empty;
        m_WebServer.ServerURL = string.Empty;
    }

    /// <summary>
    /// The config is read at once from Resources, so this works whether or not the caller runs the
    /// returned coroutine.
    /// </summary>
    public IEnumerator ReadConfig()
    {
        TextAsset Asset = Resources.Load(CONFIG_PATH) as TextAsset;
        if (Asset == null || Asset.text.Length == 0)
        {
            Debug.LogError("Project1ConfigReader:cannot load [" + CONFIG_PATH + "]");
        }
        else
        {
            Parse(Asset.text);
        }
        ApplyLanguage();
        // What the build is packed with follows the operator and language now known.
        PackingInfoMgr.Init();
        return new object[0].GetEnumerator();
    }

    private void Parse(string Text)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(Text);
        XmlElement Root = doc.DocumentElement;

        ClientVersion = GetText(Root, "ClientVersion", ClientVersion);
        C_ResourceControl.NowOperatorType = GetText(Root, "OperatorType", C_ResourceControl.NowOperatorType);
        C_ResourceControl.NowResourceType = GetEnum(Root, "ResourceType", C_ResourceControl.NowResourceType);
        C_ResourceControl.NowLanguageType = GetEnum(Root, "Language", C_ResourceControl.NowLanguageType);
        m_ResourceURL = GetText(Root, "ResourceURL", m_ResourceURL);
        m_ServerStatusURL = GetText(Root, "ServerStatusURL", m_ServerStatusURL);

        XmlElement Node = Root["PolicyServer"];
        if (Node != null)
        {
            m_PolicyServer.ServerIP = Node.GetAttribute("IP");
            m_PolicyServer.ServerPort = GetInt(Node, "Port");
        }
        Node = Root["GameServer"];
        if (Node != null)
        {
            m_GameServer.ServerURL = Node.GetAttribute("URL");
            m_GameServer.ServerPort = GetInt(Node, "Port");
            m_GameServer.ID = Node.GetAttribute("ID");
            m_GameServer.Password = Node.GetAttribute("Password");
        }
        Node = Root["WebServer"];
        if (Node != null)
        {
            m_WebServer.ServerURL = Node.GetAttribute("URL");
        }
    }

    /// <summary>
    /// The language saved in the player's settings wins over the config's default.
    /// </summary>
    private void ApplyLanguage()
    {
        if (Project1App.m_CurrentLanguage != ENUM_LanguageType.Null)
        {
            C_ResourceControl.NowLanguageType = Project1App.m_CurrentLanguage;
        }
        else
        {
            Project1App.m_CurrentLanguage = C_ResourceControl.NowLanguageType;
        }
    }

    private static string GetText(XmlElement Root, string Name, string Default)
    {
        XmlElement Node = Root[Name];
        return Node == null ? Default : Node.InnerText.Trim();
    }

    private static T GetEnum<T>(XmlElement Root, string Name, T Default) where T : struct
    {
        T Value;
        if (Enum.TryParse<T>(GetText(Root, Name, string.Empty), out Value))
        {
            return Value;
        }
        return Default;
    }

    private static int GetInt(XmlElement Node, string Attribute)
    {
        int Value;
        int.TryParse(Node.GetAttribute(Attribute), out Value);
        return Value;
    }

    public PolicyServerSetting GetPolicyServerSetting()
    {
        return m_PolicyServer;
    }

    public ServerSetting GetServerConfig()
    {
        return m_GameServer;
    }

    public WebServerSetting GetWebServerConfig()
    {
        return m_WebServer;
    }

    public string GetResourceURL()
    {
        return m_ResourceURL;
    }

    public ServerStatus GetServerStatus()
    {
        return m_ServerStatus;
    }

    /// <summary>
    /// Fetches {"policyServer":{"maintainStart":..,"maintainEnd":..}} from the config's
    /// ServerStatusURL. Without that URL, or when the fetch fails, the last known status stays.
    /// </summary>
    public IEnumerator DownloadServerStatus()
    {
        if (m_ServerStatusURL.Length == 0)
        {
            yield break;
        }
        WWW www = new WWW(m_ServerStatusURL);
        yield return www;
        if (www.error != null)
        {
            Debug.LogWarning("DownloadServerStatus:[" + m_ServerStatusURL + "] " + www.error);
            yield break;
        }
        try
        {
            JsonData Data = JsonMapper.ToObject(www.text);
            JsonData Policy = Data["policyServer"];
            ServerStatus Status = new ServerStatus();
            Status.policyServer.maintainStart = DateTime.Parse((string)Policy["maintainStart"]);
            Status.policyServer.maintainEnd = DateTime.Parse((string)Policy["maintainEnd"]);
            m_ServerStatus = Status;
        }
        catch (Exception e)
        {
            Debug.LogWarning("DownloadServerStatus:bad status " + e.Message);
        }
    }
}

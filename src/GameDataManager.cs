using LitJson;
using UnityEngine;

/// <summary>
/// Loads the player's GameSystemData from PlayerPrefs when created and writes it back as JSON on
/// SaveData. Missing or unreadable data starts from the defaults.
/// </summary>
public class GameDataManager
{
    public const string PREFS_KEY = "GameSystemData";

    public GameSystemData m_GameSystemData;

    public GameDataManager()
    {
        string Json = PlayerPrefs.GetString(PREFS_KEY);
        if (Json.Length > 0)
        {
            try
            {
                m_GameSystemData = JsonMapper.ToObject<GameSystemData>(Json);
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("GameDataManager:saved settings unreadable, using defaults: " + e.Message);
            }
        }
        if (m_GameSystemData == null)
        {
            m_GameSystemData = new GameSystemData();
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(PREFS_KEY, JsonMapper.ToJson(m_GameSystemData));
        PlayerPrefs.Save();
    }
}

/*
 * Holds at most one UI particle effect: Create builds it, SetActive toggles it, and Destroy
 * removes it.
 */
using UnityEngine;

/// <summary>
/// 包一下XD
/// </summary>
public class QuestEffect
{
    private GameObject m_QuestEffect;

    /// <summary>
    /// 要call才會創出來
    /// </summary>
    public void Create(int GameEffectID, GameObject RefPos, GameObject widgetParticleEffectSort = null)
    {
        // A second Create while an effect exists does nothing, so the first effect's ID and
        // position stay.
        if (m_QuestEffect == null)
        {
            m_QuestEffect =
                C_ParticleEffect.CreateParticleOnUI(GameEffectID, RefPos, widgetParticleEffectSort, null);
        }
    }

    public void Destroy()
    {
        if (m_QuestEffect != null)
            GameObject.Destroy(m_QuestEffect);

        m_QuestEffect = null;
    }

    public void SetActive(bool isActive)
    {
        if (m_QuestEffect != null)
        {
            m_QuestEffect.SetActive(isActive);
        }
    }
}

using UnityEngine;

/// <summary>
/// The guides of the first two levels, each shown once.
/// </summary>
public class UIGuide : MonoBehaviour
{
    public enum GuideType
    {
        G_Level1,
        G_Level2
    }

    // One a GuideType.
    public GameObject[] m_guides;

    /// <summary>
    /// Shows that guide and saves its key as 1, so StartGame does not show it again.
    /// </summary>
    public void ShowGuide(GuideType type)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < m_guides.Length; ++i)
        {
            m_guides[i].SetActive(i == (int)type);
        }
        PlayerPrefs.SetInt(type == GuideType.G_Level1 ? "level_1_guide" : "level_2_guide", 1);
    }
}

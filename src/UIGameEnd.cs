using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end panel: the result, the reward and the stars.
/// </summary>
public class UIGameEnd : MonoBehaviour
{
    public Text m_result;
    public Text m_reward;
    public GameObject[] m_stars;

    public void ShowGameEnd(bool win, int reward, int star)
    {
        gameObject.SetActive(true);
        m_result.text = win ? "WIN" : "LOSE";
        m_reward.text = reward.ToString();
        for (int i = 0; i < m_stars.Length; ++i)
        {
            m_stars[i].SetActive(i < star);
        }
    }
}

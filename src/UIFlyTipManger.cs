using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows short tips on its label.
/// </summary>
public class UIFlyTipManger : MonoBehaviour
{
    public static UIFlyTipManger Instance = null;

    public Text m_tip;

    void Awake()
    {
        Instance = this;
    }

    public void FlyTip(string text)
    {
        m_tip.text = text;
    }
}

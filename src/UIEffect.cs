using UnityEngine;

/// <summary>
/// The goal or the miss effect shown when a kick ends.
/// </summary>
public class UIEffect : MonoBehaviour
{
    public void PlayEffect()
    {
        gameObject.SetActive(true);
    }

    public void OnEffectEnd()
    {
        gameObject.SetActive(false);
    }
}

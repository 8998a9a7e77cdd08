using UnityEngine;

/// <summary>
/// The stadium's flags, beside GameController, whose StartGame sends "RandomFlag".
/// </summary>
public class StadiumFlag : MonoBehaviour
{
    public GameObject[] m_flags;

    // Shows one flag at random and hides the rest.
    void RandomFlag()
    {
        int shown = Random.Range(0, m_flags.Length);
        for (int i = 0; i < m_flags.Length; ++i)
        {
            m_flags[i].SetActive(i == shown);
        }
    }
}

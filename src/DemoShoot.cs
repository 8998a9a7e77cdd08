using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game panel: the goal counter, the clock or shots-left text with its icon, and the placing of each kick.
/// </summary>
public class DemoShoot : MonoBehaviour
{
    public Text m_target;
    public Text m_tipInfo;
    public GameObject m_timeTip;
    public GameObject m_countTip;

    /// <summary>
    /// Puts the ball on (x, z) with its wall, and readies a new kick; a timed level's clock runs while it is
    /// lined up.
    /// </summary>
    public void ResetPosition(float x, float z, int wallCount)
    {
        GameObject ball = Shoot.share._ball;
        ball.transform.position = new Vector3(x, ball.transform.position.y, z);
        Wall.share.setWall(ball.transform.position, wallCount);
        Shoot.share._isShoot = false;
        Shoot.share._isShooting = true;
    }
}

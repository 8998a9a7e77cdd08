using UnityEngine;

/// <summary>
/// The player's shooter model, dressed in the worn items.
/// </summary>
public class ShooterController : MonoBehaviour
{
    public ItemConfig m_cloth;
    public ItemConfig m_shoe;

    /// <summary>
    /// Stands the shooter behind the ball again, from wherever it was parked.
    /// </summary>
    public void Restart()
    {
        Vector3 ball = Shoot.share._ball.transform.position;
        transform.position = new Vector3(ball.x, 0, ball.z - 2);
    }

    public void SetEquiped(int cloth, int shoe)
    {
        m_cloth = ItemConfigs.Instance().GetItemConfig(cloth);
        m_shoe = ItemConfigs.Instance().GetItemConfig(shoe);
    }
}

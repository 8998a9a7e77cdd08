// Stand-in for the free-kick kit the game is built on (ball physics and goal check, keeper AI, defender wall,
// power meter, camera effect and audio), which can't run here. Each part keeps what the game gives it, so the
// example and tests can read it; nothing is simulated, drawn or played.
using System;
using UnityEngine;

public enum Area { None, Normal }

public class GoalDetermine
{
    /// <summary>
    /// Raised when a kick has ended, with whether it went in.
    /// </summary>
    public static Action<bool, Area> EventFinishShoot;
}

public class Shoot : MonoBehaviour
{
    public static Shoot share;
    public bool _isShoot;       // the ball has been kicked
    public bool _isShooting;    // a kick is being lined up
    public GameObject _ball;

    void Awake() { share = this; }
}

public class GoalKeeperLevel : MonoBehaviour
{
    public static GoalKeeperLevel share;
    public int level;

    void Awake() { share = this; }

    public void setLevel(int level) { this.level = level; }
}

public class Wall : MonoBehaviour
{
    public static Wall share;
    public Vector3 ballPosition;
    public int count;

    void Awake() { share = this; }

    public void setWall(Vector3 ballPosition, int count)
    {
        this.ballPosition = ballPosition;
        this.count = count;
    }
}

public class TextPower : MonoBehaviour
{
    public static float POWER_MIN;
    public static float POWER_MAX;
    public static TextPower share;

    void Awake() { share = this; }

    // No meter is drawn here.
    public void ResetText() { }
}

public class CameraBlur : MonoBehaviour
{
    public static bool OpenEffect;
}

public enum SOUND_NAME { GameLoad_2, GameLoad_3 }

public class SoundManager : MonoBehaviour
{
    public static SoundManager share;
    public SOUND_NAME background;
    public bool paused;

    void Awake() { share = this; }

    public void playSoundBackGround(SOUND_NAME name) { background = name; }

    public void pauseOrPlayBGMusic(bool pause) { paused = pause; }
}

/*
 * Runs one Unity scene through level selection, play and the end of a level, switching which UI
 * panels and scene objects are active in each state. StartGame loads a level config, applies the
 * player's attribute levels plus equipment bonuses, resets the counters and calls ReStart(false)
 * to place the first shot. Each later ReStart call counts a shot and maybe a goal, checks the end
 * conditions and otherwise places the shooter through ResetGameUtil. Update runs the clock only
 * while gaming and ends the level when a time budget runs out. GameEnd works out stars and money
 * and passes them to the end screen.
 */
using System;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Raised with the level id when a normal level is won. It starts as a no-op lambda, so the
    /// call in GameEnd works even with no subscribers.
    /// </summary>
    public static Action<int> EventPassLevel = (int a) => { };

    public GameObject m_uiGameUI;
    public GameObject m_keeper;
    public GameObject m_shootBall;
    public GameObject m_football;

    public UILevelSelect m_uiLeveSelct;
    public DemoShoot m_uiDemoShoot;
    public UIGameEnd m_uiGameEnd;
    public UIUpdate m_uiUpdate;
    public UIItemDetail m_uiItemDetail;
    public UIActionItemDetail m_uiActionItemDetail;
    public UITipDialog m_uiTipDialog;
    public UIBuyDialog m_uiBuyDialog;
    public UISetting m_uiSetting;
    public UISettingInGame m_uiSettingInGame;
    public UIGuide m_uiGuide;

    public ShooterController m_model;
    public ShooterController m_modelDefault;

    public UIEffect m_goalEffect;
    public UIEffect m_missEffect;

    /// <summary>
    /// Set by StartGame only for normal levels that were not started from the end screen, and
    /// cleared by ReChance.
    /// </summary>
    public bool m_chanceAd;

    private enum STATE
    {
        S_SelectLevel,
        S_Gaming,
        S_GameEnd
    }

    public static GameController Instance { get; set; }
    private STATE m_state = STATE.S_SelectLevel;
    /// <summary>
    /// Stays -1 until a level starts. StartGame compares it with the new id to decide whether to
    /// send RandomFlag.
    /// </summary>
    public int m_currentLevelID = -1;
    private LevelConfig m_currentLevelCfg;
    private int m_goalCount = 0;
    /// <summary>
    /// The setter refreshes the goal tip, which reads m_currentLevelCfg, so it is only assigned
    /// after StartGame has loaded a config.
    /// </summary>
    public int GoalCount
    {
        get { return m_goalCount; }
        set
        {
            m_goalCount = value;
            FreshUITip();
        }
    }
    private int m_shootCount = 0;
    private int ShootCount
    {
        get { return m_shootCount; }
        set
        {
            m_shootCount = value;
            FreshUITip();
        }
    }
    private int m_shootPosIndex = 0;
    private float m_usedTimeSpan = 0;
    /// <summary>
    /// Zero means the level has no time budget. Update counts down only when this is nonzero.
    /// </summary>
    private float m_totalTimeSpan = 0;

    private float m_horizontalRadius = 0;
    private float m_verticalRadius = 0;
    /// <summary>
    /// Half-widths of the random scatter that GetTargetPosition adds to an aim point.
    /// </summary>
    private float m_horizontalPrecise = 0;
    private float m_verticalPrecise = 0;
    private float m_gravitySpeed = 0;

    void FreshUITip()
    {
        if (IsSpecialLevel())
        {
            // Special levels have no goal target, so only the goal total is shown.
            m_uiDemoShoot.m_target.text = String.Format("{0}", m_goalCount);
        }
        else
        {
            m_uiDemoShoot.m_target.text = String.Format("{0}/{1}", m_goalCount, m_currentLevelCfg.m_goalCount);
        }
    }

    void Start()
    {
        Instance = this;
        SelectLevel();
        // OnDestroy removes this handler, so the static event does not keep calling a destroyed
        // controller.
        GoalDetermine.EventFinishShoot += OnEventFinishShoot;
    }

    void OnDestroy()
    {
        GoalDetermine.EventFinishShoot -= OnEventFinishShoot;
    }

    public void OnEventFinishShoot(bool isGoal, Area area)
    {
        if (isGoal)
        {
            m_goalEffect.PlayEffect();
        }
        else
        {
            m_missEffect.PlayEffect();
        }
    }
    void Update()
    {
        if (m_state != STATE.S_Gaming) return;
        // Time is added only while Shoot.share has _isShooting true and _isShoot false.
        if (!Shoot.share._isShoot && Shoot.share._isShooting)
        {
            m_usedTimeSpan += Time.deltaTime;
        }
        float displaySpan = m_usedTimeSpan;
        if (m_totalTimeSpan != 0)
        {
            if (m_totalTimeSpan <= m_usedTimeSpan)
            {
                displaySpan = 0;
                // GameEnd moves the state away from S_Gaming, so later frames return at the top
                // and this call happens once. This frame still draws a display time of zero.
                GameEnd(false);
            }
            else
            {
                displaySpan = m_totalTimeSpan - m_usedTimeSpan;
            }
        }
        if (m_currentLevelCfg.m_type == LevelConfigs.TypeTimeLimit)
        {
            // For example, a displaySpan of 3725.4 gives hour 1, min 62 - 60 = 2 and sec 5, which
            // shows as "01:02:05".
            int hour = (int)(displaySpan / 3600);
            int min = (int)(displaySpan / 60) - hour * 60;
            int sec = (int)(displaySpan % 60);
            m_uiDemoShoot.m_tipInfo.text = String.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
        }
        else
        {
            // Shots left are starCon[0] minus shots taken, clamped at 0. With a limit of 10 and 4
            // shots taken, it shows 6.
            m_uiDemoShoot.m_tipInfo.text = String.Format("{0}", Math.Max(m_currentLevelCfg.m_starCon[0] - m_shootCount, 0));
        }
    }

    public LevelConfig GetLevelConfig()
    {
        return m_currentLevelCfg;
    }

    public void SelectLevel()
    {
        m_state = STATE.S_SelectLevel;
        CameraBlur.OpenEffect = true;
        m_uiGameUI.SetActive(false);
        m_keeper.SetActive(false);
        m_shootBall.SetActive(false);
        m_football.SetActive(false);
        m_model.gameObject.transform.position = new Vector3(0, 0, -200);
        m_modelDefault.gameObject.transform.position = new Vector3(0, 0, -200);
        // The wall call uses the ball's current position with a count of 0.
        Wall.share.setWall(Shoot.share._ball.transform.position, 0);
        m_uiLeveSelct.gameObject.SetActive(true);
        m_uiGameEnd.gameObject.SetActive(false);
        // The int overload of Range excludes 2, so each of the two tracks has an even chance.
        SOUND_NAME soundEffect = UnityEngine.Random.Range(0, 2) == 0 ? SOUND_NAME.GameLoad_2 : SOUND_NAME.GameLoad_3;
        SoundManager.share.playSoundBackGround(soundEffect);
    }

    public bool IsSpecialLevel()
    {
        // Reads m_currentLevelCfg, so it is only valid after StartGame has loaded a config.
        return m_currentLevelCfg.m_level == LevelConfigs.SpecialLevel10000 || m_currentLevelCfg.m_level == LevelConfigs.SpecialLevel20000;
    }

    public void StartGame(int levelID, bool fromEndUI = false)
    {
        // On a null config the method returns before changing any state or UI, so the previous
        // screen stays.
        m_currentLevelCfg = LevelConfigs.Instance().GetLevelConfig(levelID);
        if (m_currentLevelCfg == null)
        {
            Debug.LogError("err level cfg!!!");
            return;
        }
        m_chanceAd = !IsSpecialLevel() && !fromEndUI;

        m_uiGameUI.SetActive(true);
        m_keeper.SetActive(true);
        m_shootBall.SetActive(true);
        m_football.SetActive(true);
        m_uiLeveSelct.gameObject.SetActive(false);
        m_uiGameEnd.gameObject.SetActive(false);
        m_uiDemoShoot.m_timeTip.SetActive(m_currentLevelCfg.m_type == LevelConfigs.TypeTimeLimit);
        m_uiDemoShoot.m_countTip.SetActive(m_currentLevelCfg.m_type == LevelConfigs.TypeCountLimit);

        SOUND_NAME soundEffect = UnityEngine.Random.Range(0, 2) == 0 ? SOUND_NAME.GameLoad_2 : SOUND_NAME.GameLoad_3;
        SoundManager.share.playSoundBackGround(soundEffect);

        SetPower(PlayerData.Instance().GetPowerLevel());
        SetRadius(PlayerData.Instance().GetRadiusLevel());
        SetPresices(PlayerData.Instance().GetPreciseLevel());

        // A fresh start or a switch to another level sends RandomFlag to this GameObject's
        // components. Replaying the same level from the end screen skips it.
        if (!fromEndUI || m_currentLevelID != levelID)
        {
            SendMessage("RandomFlag");
        }
        m_currentLevelID = levelID;
        // The state must be S_Gaming before the ReStart call below, because ReStart returns at
        // once in any other state.
        m_state = STATE.S_Gaming;
        CameraBlur.OpenEffect = false;
        GoalCount = 0;
        // Starts at -1 because ReStart(false) below adds one, so the opening placement leaves the
        // count at 0.
        ShootCount = -1;
        m_shootPosIndex = 0;
        m_usedTimeSpan = 0;
        // Time-limit levels read starCon[0] as a budget in seconds. Count-limit levels read it as
        // the shot limit.
        m_totalTimeSpan = m_currentLevelCfg.m_type == LevelConfigs.TypeTimeLimit ? m_currentLevelCfg.m_starCon[0] : 0;
        ReStart(false);

        // The guide for level id 0 or 1 shows whenever its PlayerPrefs key still reads 0.
        if (levelID == 0 && PlayerPrefs.GetInt("level_1_guide", 0) == 0)
            {
                m_uiGuide.ShowGuide(UIGuide.GuideType.G_Level1);
            }
        if (levelID == 1 && PlayerPrefs.GetInt("level_2_guide", 0) == 0)
        {
            m_uiGuide.ShowGuide(UIGuide.GuideType.G_Level2);
        }
    }

    public ShooterController GetActiveShooter()
    {
        // The default cloth uses m_modelDefault and moves the other model away. ResetGameUtil
        // calls this twice, and each call repeats the move.
        if (PlayerData.Instance().GetEquipedCloth() == (int)ItemConfig.ItemType.T_DefaultClothID)
        {
            m_model.gameObject.transform.position = new Vector3(0, 0, -200);
            return m_modelDefault;
        }
        m_modelDefault.gameObject.transform.position = new Vector3(0, 0, -200);
        return m_model;
    }
    /// <summary>
    /// Gives back 3 shots or 30 seconds, e.g. 10 shots used becomes 7. It calls ResetGameUtil, not
    /// ReStart, so no shot is counted. It clears m_chanceAd, allowing one use per StartGame.
    /// </summary>
    public void ReChance()
    {
        m_chanceAd = false;
        if (m_currentLevelCfg.m_type == LevelConfigs.TypeCountLimit)
        {
            m_shootCount -= 3;
            m_shootCount = Math.Max(0, m_shootCount);
        }
        else
        {
            // On a time-limit level the used time drops by 30 seconds, clamped at 0, so the
            // countdown gains up to 30 seconds.
            m_usedTimeSpan -= 30;
            m_usedTimeSpan = Math.Max(0, m_usedTimeSpan);
        }
        // GameEnd had set S_GameEnd, so play must go back to S_Gaming before the shooter is reset.
        m_state = STATE.S_Gaming;
        ResetGameUtil();
    }
    public void ReStart(bool isGoal)
    {
        // Calls that arrive outside play, such as after GameEnd, change nothing.
        if (m_state != STATE.S_Gaming) return;
        GoalCount = isGoal ? GoalCount + 1 : GoalCount;
        ShootCount = ShootCount + 1;
        // The && binds tighter than the ||. The shot limit ends only count-limit levels, while
        // reaching the goal target ends any level. With a limit of 10 and a target of 5, a 10th
        // shot with 3 goals ends the level as a loss.
        if (m_currentLevelCfg.m_type == LevelConfigs.TypeCountLimit && ShootCount >= m_currentLevelCfg.m_starCon[0] || GoalCount >= m_currentLevelCfg.m_goalCount)
        {
            if (m_currentLevelCfg.m_type == LevelConfigs.TypeCountLimit)
            {
                // Update stops refreshing the text once GameEnd runs, so the final shots-left
                // figure is written here.
                m_uiDemoShoot.m_tipInfo.text = String.Format("{0}", Math.Max(m_currentLevelCfg.m_starCon[0] - m_shootCount, 0));
            }
            GameEnd(GoalCount >= m_currentLevelCfg.m_goalCount);
            return;
        }
        if (isGoal)
        {
            // The position moves on only after a goal, so a miss repeats the same spot. With 3
            // positions, index 2 wraps to 0.
            m_shootPosIndex++;
            m_shootPosIndex = m_shootPosIndex >= m_currentLevelCfg.m_shootPosInfo.Count ? 0 : m_shootPosIndex;
        }
        ResetGameUtil();
    }

    private void ResetGameUtil()
    {
        m_goalEffect.OnEffectEnd();
        m_missEffect.OnEffectEnd();
        if (IsSpecialLevel())
        {
            // Special levels ignore the stored index and pick a random position for every shot.
            m_shootPosIndex = UnityEngine.Random.Range(0, m_currentLevelCfg.m_shootPosInfo.Count);
        }
        var shootPosPara = m_currentLevelCfg.m_shootPosInfo[m_shootPosIndex];
        Vector2 shootPos = GetShootPos(shootPosPara.m_posType, shootPosPara.m_distance);
        m_uiDemoShoot.ResetPosition(shootPos.x, shootPos.y, shootPosPara.m_wallCount);
        GoalKeeperLevel.share.setLevel(m_currentLevelCfg.m_keeperAILevel);
        GetActiveShooter().Restart(); //陪练、自己
        GetActiveShooter().SetEquiped(PlayerData.Instance().GetEquipedCloth(), PlayerData.Instance().GetEquipedShoe()); //当前装扮
    }

    private Vector2 GetShootPos(int posType, int shootDistance)
    {
        // A distance of 0 means one fixed spot, whatever the posType.
        if (shootDistance == 0)
        {
            return new Vector2(0, -12.4f);
        }
        // posType 1 gives x = -16, 2 gives 0 and any other value gives 16. The y value is the
        // negated distance, so type 1 at distance 20 gives (-16, -20).
        float posX = posType == 1 ? -16 : posType == 2 ? 0 : 16;
        return new Vector2(posX, -shootDistance);
    }

    private void GameEnd(bool win)
    {
        m_uiLeveSelct.gameObject.SetActive(false);
        m_state = STATE.S_GameEnd;
        int reward = 0;
        int star = 0;
        if (IsSpecialLevel())
        {
            // Special levels pay per goal and give no stars. A reward of 10 with 7 goals pays 70.
            reward = m_currentLevelCfg.m_reward * GoalCount;
        }
        else
        {
            if (win) //win
            {
                // Lower is better: whole seconds used on time levels, or shots taken otherwise.
                // With starCon {10, 7, 5}, 5 shots earn 3 stars, 6 earn 2 and 8 earn 1.
                int count = m_currentLevelCfg.m_type == LevelConfigs.TypeTimeLimit ? (int)m_usedTimeSpan : m_shootCount;
                star = 1;
                if (count <= m_currentLevelCfg.m_starCon[2])
                {
                    star = 3;
                }
                else if (count <= m_currentLevelCfg.m_starCon[1])
                {
                    star = 2;
                }
                reward = m_currentLevelCfg.m_reward;
                PlayerData.Instance().UpdateLevelPoint(m_currentLevelID, star);

                EventPassLevel(m_currentLevelID);
            }
        }
        // On a loss in a normal level the reward is still 0, so the money change is zero.
        PlayerData.Instance().DeltaMoney(reward);
        m_uiGameEnd.ShowGameEnd(win, reward, star);
    }

    public void OpenSettingUI()
    {
        // A timeScale of 0 makes Time.deltaTime zero, so the level timer in Update stops while the
        // menu is open.
        Time.timeScale = 0;
        m_uiSettingInGame.gameObject.SetActive(true);
        SoundManager.share.pauseOrPlayBGMusic(true);
    }

    public void SetPower(int powerLevel)
    {
        AttributesConfig config = AttributesConfigs.Instance().GetAttributeConfig(powerLevel);
        if (config == null) return;
        //当前装备加成
        var addList = PlayerData.Instance().GetEquipedAttributes()[PlayerData.PowerLevel];
        SetShootSpeedRang(config.m_speedMin + addList[0], config.m_speedMax + addList[1]);
    }

    public void SetRadius(int radiusLevel)
    {
        AttributesConfig config = AttributesConfigs.Instance().GetAttributeConfig(radiusLevel);
        if (config == null) return;
        //当前装备加成
        var addList = PlayerData.Instance().GetEquipedAttributes()[PlayerData.RadiusLevel];
        // The bonuses are added to the base radii with no clamp.
        m_horizontalRadius = config.m_horizontalRadius + addList[0];
        m_verticalRadius = config.m_verticalRadius + addList[1];
    }

    public void SetPresices(int presicesLevel)
    {
        AttributesConfig config = AttributesConfigs.Instance().GetAttributeConfig(presicesLevel);
        if (config == null) return;
        var addList = PlayerData.Instance().GetEquipedAttributes()[PlayerData.PreciseLevel];
        //当前装备加成
        m_horizontalPrecise = Mathf.Max(0, config.m_horizontalPrecise - addList[0]);
        m_verticalPrecise = Mathf.Max(0, config.m_verticalPrecise - addList[1]);
    }
    public void SetGravitySpeed(float gravitySpeed)
    {
        // Stays 0 unless this method is called, and GetGravitySpeed returns it unchanged.
        m_gravitySpeed = gravitySpeed;
    }
    public void SetShootSpeedRang(float min, float max)
    {
        // The range is stored in static TextPower fields, and the power text is then reset.
        TextPower.POWER_MIN = min;
        TextPower.POWER_MAX = max;
        TextPower.share.ResetText();
    }
    public Vector2 GetShootRadius()
    {
        return new Vector2(m_horizontalRadius, m_verticalRadius);
    }
    public Vector3 GetTargetPosition(Vector3 targetPos)
    {
        // Each axis gets a uniform offset in [-precise, precise], while z is kept, so a precision
        // of 0 returns the target unchanged.
        return new Vector3(targetPos.x + UnityEngine.Random.Range(-m_horizontalPrecise, m_horizontalPrecise),
            targetPos.y + UnityEngine.Random.Range(-m_verticalPrecise, m_verticalPrecise), targetPos.z);
    }

    public float GetGravitySpeed()
    {
        return m_gravitySpeed;
    }

}

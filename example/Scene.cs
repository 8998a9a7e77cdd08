/*
 * Builds the game's scene in code and drives it one frame at a time through Engine.RunFrame. Each
 * component gets its own object, and the panels, labels and kit parts are wired into
 * GameController. Do turns one text action into a call on the controller, the kick helper or
 * Admob, runs one more frame, and returns Screen. Screen is a one-line summary of the active
 * panels, the in-game counters, saved money, the music and the ads shown. Build must run first,
 * because Do, Wait, Kick and Screen all read the fields it fills.
 */
using System;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The engine's part: the scene built in code and wired as the scene file would wire it, its frames, and the
/// player's actions.
/// </summary>
public class Scene
{
    /// <summary>
    /// One frame of game time, a sixtieth of a second, so Wait(1f) runs 60 frames.
    /// </summary>
    public const float Frame = 1f / 60;

    public GameController m_controller;
    public LogoVideo m_logo;
    public GameObject m_levelSelect;
    public GameObject m_gameUI;
    public DemoShoot m_demo;
    public UIGameEnd m_gameEnd;
    public UIGuide m_guide;
    public GameObject m_settings;
    public Text m_tip;

    public static Scene Build()
    {
        Engine.Clear();
        Scene scene = new Scene();

        // The ball and kit parts are made before the controller is wired, because that wiring
        // reads Shoot.share and GoalKeeperLevel.share, which each component sets in its Awake.
        GameObject ball = new GameObject("football");
        // This ball object also goes to the controller as m_football, and DemoShoot and
        // ShooterController reach it through Shoot.share._ball.
        Add<Shoot>("shoot ball")._ball = ball;
        Add<GoalKeeperLevel>("keeper");
        Add<Wall>("wall");
        Add<TextPower>("power");
        Add<SoundManager>("sound");

        // One tip label serves UIFlyTipManger, Screen and the tests, which read scene.m_tip.text
        // to see the last tip.
        scene.m_tip = Add<Text>("tip");
        Add<UIFlyTipManger>("fly tip").m_tip = scene.m_tip;
        Add<Admob>("admob");

        scene.m_levelSelect = new GameObject("level select");
        scene.m_gameUI = new GameObject("game");
        scene.m_demo = scene.m_gameUI.AddComponent<DemoShoot>();
        scene.m_demo.m_target = Add<Text>("target");
        scene.m_demo.m_tipInfo = Add<Text>("tip info");
        scene.m_demo.m_timeTip = new GameObject("time icon");
        scene.m_demo.m_countTip = new GameObject("count icon");
        scene.m_gameEnd = Add<UIGameEnd>("end");
        scene.m_gameEnd.m_result = Add<Text>("result");
        scene.m_gameEnd.m_reward = Add<Text>("reward");
        // Three stars named star 1 to star 3; ShowGameEnd lights as many of them, from the first,
        // as the stars earned.
        scene.m_gameEnd.m_stars = Objects("star", 3);
        scene.m_guide = Add<UIGuide>("guide");
        // Two guide objects in GuideType order, so the index that ShowGuide compares against
        // matches the enum.
        scene.m_guide.m_guides = Objects("guide", 2);
        // The guide and settings panels start hidden, so Screen lists neither until something
        // opens them.
        scene.m_guide.gameObject.SetActive(false);
        scene.m_settings = new GameObject("settings");
        scene.m_settings.SetActive(false);

        GameObject controller = new GameObject("controller");
        controller.AddComponent<StadiumFlag>().m_flags = Objects("flag", 3);
        GameController game = scene.m_controller = controller.AddComponent<GameController>();
        game.m_uiGameUI = scene.m_gameUI;
        game.m_keeper = GoalKeeperLevel.share.gameObject;
        game.m_shootBall = Shoot.share.gameObject;
        game.m_football = ball;
        game.m_uiLeveSelct = scene.m_levelSelect.AddComponent<UILevelSelect>();
        game.m_uiDemoShoot = scene.m_demo;
        game.m_uiGameEnd = scene.m_gameEnd;
        game.m_uiSettingInGame = scene.m_settings.AddComponent<UISettingInGame>();
        game.m_uiGuide = scene.m_guide;
        // Two shooter models: the tests expect one to stand behind the ball and the other to be
        // parked at z -200, depending on the worn items.
        game.m_model = Add<ShooterController>("shooter");
        game.m_modelDefault = Add<ShooterController>("default shooter");
        game.m_goalEffect = Add<UIEffect>("goal effect");
        game.m_missEffect = Add<UIEffect>("miss effect");

        GameObject logo = new GameObject("logo");
        scene.m_logo = logo.AddComponent<LogoVideo>();
        scene.m_logo.m_maskLayer = new GameObject("logo mask");
        scene.m_logo.m_video = logo.AddComponent<VideoPlayer>();
        // A two-second logo; Program runs frames until the logo object goes inactive, and the
        // start-up test waits 2.1 seconds.
        scene.m_logo.m_video.length = 2;
        return scene;
    }

    /// <summary>
    /// Each component gets a new object named after it, and that name is what Screen prints for a
    /// panel.
    /// </summary>
    private static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Names count from 1, so Objects("flag", 3) gives flag 1, flag 2 and flag 3.
    /// </summary>
    private static GameObject[] Objects(string name, int count)
    {
        return Enumerable.Range(1, count).Select(i => new GameObject(name + " " + i)).ToArray();
    }

    /// <summary>
    /// Rounds to whole frames: Wait(2.5f) runs 150 and Wait(3.1f) runs 186, while anything under
    /// half a frame runs none.
    /// </summary>
    public void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Frame); i > 0; --i)
            Engine.RunFrame(Frame);
    }

    /// <summary>
    /// The kit's part of a kick: the ball is kicked, the goal check ends the kick, and the next one is set.
    /// </summary>
    public void Kick(bool isGoal)
    {
        // The ball is marked as kicked before the finish event, so its handlers see _isShoot set;
        // the timed-level test expects the clock to stand while it is.
        Shoot.share._isShoot = true;
        // A goal reports Area.Normal and a miss Area.None, and the call reaches whatever handlers
        // are subscribed at that moment.
        GoalDetermine.EventFinishShoot(isGoal, isGoal ? Area.Normal : Area.None);
        m_controller.ReStart(isGoal);
    }

    /// <summary>
    /// Runs one action and tells what the screen then shows.
    /// </summary>
    public string Do(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm, and a blank line leaves no words
        // and falls to the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string answer = string.Empty;
        switch (words.Length == 0 ? string.Empty : words[0])
        {
            case "start": m_controller.StartGame(int.Parse(words[1])); break;
            case "goal": Kick(true); break;
            case "miss": Kick(false); break;
            // The invariant culture makes a value like 0.5 read the same whatever the machine's
            // locale.
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "rechance": m_controller.ReChance(); break;
            case "settings": m_controller.OpenSettingUI(); break;
            case "select": m_controller.SelectLevel(); break;
            case "banner": Admob.Instance.ShowBannerAd(); break;
            case "interstitial": Admob.Instance.ShowInterstitial(); break;
            case "video":
                // Set before the call so that, if the callback never runs, the output says so.
                answer = "video: no answer | ";
                // The callback overwrites answer, so when it runs during this call, as a loaded
                // video's does, its result is part of this action's reply.
                Admob.Instance.ShowRewardBasedVideo(rewarded => answer = "video: " + rewarded + " | ");
                break;
            // An unknown or empty action returns the list of actions and runs no frame.
            default: return "actions: start N, goal, miss, wait S, rechance, settings, select, banner, interstitial, video";
        }
        // The engine draws the screen at the next frame.
        Engine.RunFrame(Frame);
        // Any video answer comes before the screen, as in "video: True | [game] ...".
        return answer + Screen();
    }

    public string Screen()
    {
        // A fixed order, so the bracket lists the active panels by name in this order, as in
        // [game, end].
        GameObject[] panels = { m_logo.gameObject, m_levelSelect, m_gameUI, m_gameEnd.gameObject, m_guide.gameObject, m_settings };
        string screen = "[" + string.Join(", ", panels.Where(panel => panel.activeSelf).Select(panel => panel.name)) + "]";
        if (m_gameUI.activeSelf)
            screen += " goals " + m_demo.m_target.text + (m_demo.m_timeTip.activeSelf ? ", time " : ", shots left ") + m_demo.m_tipInfo.text;
        if (m_gameEnd.gameObject.activeSelf)
            screen += " | " + m_gameEnd.m_result.text + ", reward " + m_gameEnd.m_reward.text + ", stars " + m_gameEnd.m_stars.Count(star => star.activeSelf);
        // Money reads 0 while nothing has been saved.
        screen += " | money " + PlayerPrefs.GetInt("money") + " | music " + SoundManager.share.background + (SoundManager.share.paused ? " paused" : "");
        return screen + " | tip: " + m_tip.text + " | ads shown: " + string.Join(", ", MobileAds.Shown) + (MobileAds.BannerUp ? " (banner up)" : "");
    }
}

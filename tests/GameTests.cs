/*
 * Plays whole levels through Scene and GameController, then checks the panels, labels, kit state
 * and PlayerPrefs. Kicks come from Scene.Kick and game time from Engine.RunFrame. End sums up the
 * end panel as its result, reward and lit stars. The tests cover start-up, shot-limited, timed and
 * special levels, the extra chance, upgrades and worn items, guides, and the settings and
 * level-select panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Each 'g' is a goal and any other character a miss, so "mg" is a miss followed by a goal.
    /// </summary>
    private static void Kicks(Scene scene, string kicks)
    {
        foreach (char kick in kicks)
            scene.Kick(kick == 'g');
    }

    /// <summary>
    /// Returns, for example, "WIN 50 3", or "none" while the end panel is hidden.
    /// </summary>
    private static string End(Scene scene)
    {
        UIGameEnd end = scene.m_gameEnd;
        return end.gameObject.activeSelf ? end.m_result.text + " " + end.m_reward.text + " " + end.m_stars.Count(star => star.activeSelf) : "none";
    }

    [Fact]
    public void StartUp_PlaysTheLogoWithTheMusicPausedThenShowsLevelSelect()
    {
        Scene scene = Scene.Build();
        // One frame in, the logo is expected to play with the music paused; after its two seconds
        // both end and level select opens.
        Engine.RunFrame(Scene.Frame);
        Assert.True(scene.m_logo.gameObject.activeSelf);
        Assert.True(SoundManager.share.paused);
        scene.Wait(2.1f);
        Assert.False(scene.m_logo.gameObject.activeSelf);
        Assert.False(scene.m_logo.m_maskLayer.activeSelf);
        Assert.False(SoundManager.share.paused);
        Assert.True(scene.m_levelSelect.activeSelf);
        Assert.False(scene.m_gameUI.activeSelf);
    }

    [Fact]
    public void ShotLimitedLevel_WinsWithStarsByShotsAndKeepsTheBest()
    {
        Scene scene = Play.Started();
        List<int> passed = new List<int>();
        Action<int> onPass = passed.Add;
        GameController.EventPassLevel += onPass;
        scene.m_controller.StartGame(0);
        Engine.RunFrame(Scene.Frame);
        Assert.Equal("0/3", scene.m_demo.m_target.text);
        Assert.Equal("10", scene.m_demo.m_tipInfo.text);
        // Level 0 is expected to put the ball at (0, -20), with a wall of three and keeper level
        // 1.
        Assert.Equal(new[] { 0f, -20f, 3, 1 }, new[] { Shoot.share._ball.transform.position.x, Shoot.share._ball.transform.position.z, Wall.share.count, GoalKeeperLevel.share.level });
        ShooterController shooter = scene.m_controller.m_modelDefault;
        // The default shooter stands 2 behind the ball's z of -20, where ShooterController.Restart
        // places it.
        Assert.Equal(-22f, shooter.transform.position.z);
        Assert.Equal(-200f, scene.m_controller.m_model.transform.position.z);
        Assert.Equal(new[] { 101, 201 }, new[] { shooter.m_cloth.m_id, shooter.m_shoe.m_id });

        Kicks(scene, "mg");
        // After a goal the next kick moves to (-16, -25) with a wall of four.
        Assert.Equal(new[] { -16f, -25f, 4 }, new[] { Shoot.share._ball.transform.position.x, Shoot.share._ball.transform.position.z, Wall.share.count });
        Kicks(scene, "gg");
        GameController.EventPassLevel -= onPass;
        // Three goals in four kicks win 50 with three stars and raise EventPassLevel once, with
        // the level index.
        Assert.Equal("WIN 50 3", End(scene));
        Assert.Equal(new[] { 0 }, passed);
        Assert.Equal(50, PlayerPrefs.GetInt("money"));

        scene.m_controller.StartGame(0, true);
        Kicks(scene, "mmmmmggg");
        // Three goals in eight kicks still pay 50 but earn only one star.
        Assert.Equal("WIN 50 1", End(scene));
        // The saved stars stay at 3, since UpdateLevelPoint only writes a higher count, while the
        // money adds up to 100.
        Assert.Equal(3, PlayerPrefs.GetInt("level_point_0"));
        Assert.Equal(100, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void ShotLimitedLevel_IsLostWithNoRewardWhenTheShotsRunOut()
    {
        Scene scene = Play.Started();
        scene.m_controller.StartGame(0);
        Kicks(scene, "mmmmmmmmm");
        // Nine misses leave one of the ten shots, so the game goes on.
        Assert.Equal("none", End(scene));
        scene.Kick(false);
        Assert.Equal("LOSE 0 0", End(scene));
        Assert.Equal("0", scene.m_demo.m_tipInfo.text);
        Assert.Equal(0, PlayerPrefs.GetInt("money"));
        // No key is written; UpdateLevelPoint would write none for zero stars anyway, as 0 is not
        // above its default of 0.
        Assert.False(PlayerPrefs.HasKey("level_point_0"));
    }

    [Fact]
    public void TimedLevel_CountsDownOnlyWhileAKickIsLinedUp()
    {
        Scene scene = Play.Started();
        scene.m_controller.StartGame(1);
        Engine.RunFrame(10);
        // Ten seconds into level 1 the clock shows 80 seconds left, as hours, minutes and seconds.
        Assert.Equal("00:01:20", scene.m_demo.m_tipInfo.text);
        Shoot.share._isShoot = true;
        Engine.RunFrame(5);
        // With the ball kicked the clock stands still, and it runs again only once the next kick
        // is lined up.
        Assert.Equal("00:01:20", scene.m_demo.m_tipInfo.text);
        scene.Kick(true);
        // Forty more seconds leave 40 on the clock, and two more goals win 80 with two stars.
        Engine.RunFrame(40);
        Kicks(scene, "gg");
        Assert.Equal("WIN 80 2", End(scene));

        scene.m_controller.StartGame(1, true);
        Engine.RunFrame(91);
        // 91 seconds pass the 90 the clock started with, so the level is lost and the clock reads
        // zero.
        Assert.Equal("LOSE 0 0", End(scene));
        Assert.Equal("00:00:00", scene.m_demo.m_tipInfo.text);
    }

    [Fact]
    public void SpecialLevels_CountGoalsOnlyAndPayPerGoalWithoutStars()
    {
        Scene scene = Play.Started();
        scene.m_controller.StartGame(LevelConfigs.SpecialLevel10000);
        Assert.False(scene.m_controller.m_chanceAd);
        Vector3 ball = Shoot.share._ball.transform.position;
        // A special level is expected to place the ball on one of these three spots.
        Assert.Contains((ball.x, ball.z), new[] { (-16f, -20f), (0f, -25f), (16f, -30f) });
        scene.Kick(true);
        Assert.Equal("1", scene.m_demo.m_target.text);
        Kicks(scene, new string('m', 29));
        // One goal in 30 kicks ends in LOSE, yet it pays 20 for the goal and saves no stars.
        Assert.Equal("LOSE 20 0", End(scene));
        Assert.Equal(20, PlayerPrefs.GetInt("money"));
        Assert.False(PlayerPrefs.HasKey("level_point_10000"));

        scene.m_controller.StartGame(LevelConfigs.SpecialLevel20000);
        Engine.RunFrame(3500);
        // After 3500 seconds the clock shows 3700 left, which fits a start of 7200.
        Assert.Equal("01:01:40", scene.m_demo.m_tipInfo.text);
    }

    [Fact]
    public void ReChance_GivesBackThreeShotsOrThirtySecondsOncePerStart()
    {
        Scene scene = Play.Started();
        scene.m_controller.StartGame(0);
        // The extra chance is on offer at the start of a normal level and is gone once used.
        Assert.True(scene.m_controller.m_chanceAd);
        Kicks(scene, "mmmmmmmmmm");
        scene.m_controller.ReChance();
        Assert.False(scene.m_controller.m_chanceAd);
        Engine.RunFrame(Scene.Frame);
        // Ten misses followed by ReChance give back three shots, and a goal then counts toward the
        // same 1/3 target.
        Assert.Equal("3", scene.m_demo.m_tipInfo.text);
        scene.Kick(true);
        Assert.Equal("1/3", scene.m_demo.m_target.text);

        scene.m_controller.StartGame(1, true);
        // Restarting with true as the second argument does not bring the chance back.
        Assert.False(scene.m_controller.m_chanceAd);
        Engine.RunFrame(91);
        scene.m_controller.ReChance();
        Engine.RunFrame(1);
        Assert.Equal("00:00:28", scene.m_demo.m_tipInfo.text);
    }

    [Fact]
    public void Upgrades_AndWornItems_SetPowerRadiusPrecisionAndModel()
    {
        Scene scene = Play.Started();
        PlayerPrefs.SetInt("power_level", 2);
        PlayerPrefs.SetInt("radius_level", 3);
        PlayerPrefs.SetInt("precise_level", 4);
        PlayerPrefs.SetInt("equiped_cloth", 102);
        PlayerPrefs.SetInt("equiped_shoe", 202);
        PlayerPrefs.SetInt("equiped_action", 2);
        scene.m_controller.StartGame(0);
        // Power level 2, together with the worn items' bonuses, is expected to give a power range
        // of 26 to 39.
        Assert.Equal(26f, TextPower.POWER_MIN, 3);
        Assert.Equal(39f, TextPower.POWER_MAX, 3);
        Vector2 radius = scene.m_controller.GetShootRadius();
        Assert.Equal(1.8f, radius.x, 3);
        Assert.Equal(1.6f, radius.y, 3);
        // The target is random, so twenty draws check that it stays within 0.3 of (1, 2) on x and
        // y, with a little float slack.
        for (int i = 0; i < 20; ++i)
        {
            Vector3 target = scene.m_controller.GetTargetPosition(new Vector3(1, 2, 3));
            Assert.InRange(target.x, 0.7f - 1e-4f, 1.3f + 1e-4f);
            Assert.InRange(target.y, 1.7f - 1e-4f, 2.3f + 1e-4f);
        }
        ShooterController model = scene.m_controller.m_model;
        // With items other than the defaults, the worn-item model stands behind the ball and the
        // default model is parked at -200.
        Assert.Equal(-22f, model.transform.position.z);
        Assert.Equal(-200f, scene.m_controller.m_modelDefault.transform.position.z);
        Assert.Equal(new[] { 102, 202 }, new[] { model.m_cloth.m_id, model.m_shoe.m_id });
    }

    [Fact]
    public void Guides_ShowOnTheFirstTwoLevelsTheFirstTimeOnly()
    {
        Scene scene = Play.Started();
        scene.m_controller.StartGame(0);
        Assert.True(scene.m_guide.gameObject.activeSelf);
        Assert.Equal(new[] { true, false }, scene.m_guide.m_guides.Select(guide => guide.activeSelf));
        scene.m_guide.gameObject.SetActive(false);
        // The guide key that ShowGuide saves keeps this second start of level 0 from showing the
        // guide again.
        scene.m_controller.StartGame(0);
        Assert.False(scene.m_guide.gameObject.activeSelf);
        scene.m_controller.StartGame(1);
        Assert.Equal(new[] { false, true }, scene.m_guide.m_guides.Select(guide => guide.activeSelf));
    }

    [Fact]
    public void Settings_StopTheClockAndTheMusic_AndSelectLevelPutsThePlayAway()
    {
        Scene scene = Play.Started();
        scene.m_controller.StartGame(1);
        Engine.RunFrame(10);
        scene.m_controller.OpenSettingUI();
        Engine.RunFrame(5);
        // With settings open, five more seconds leave the clock at 80 and the music paused.
        Assert.Equal("00:01:20", scene.m_demo.m_tipInfo.text);
        Assert.True(scene.m_settings.activeSelf);
        Assert.True(SoundManager.share.paused);

        scene.m_controller.SelectLevel();
        Assert.True(scene.m_levelSelect.activeSelf);
        // Going to level select hides the game panel, the ball and the keeper, parks both models
        // at -200 and clears the wall.
        Assert.False(scene.m_gameUI.activeSelf || Shoot.share._ball.activeSelf || GoalKeeperLevel.share.gameObject.activeSelf);
        Assert.Equal(-200f, scene.m_controller.m_model.transform.position.z);
        Assert.Equal(-200f, scene.m_controller.m_modelDefault.transform.position.z);
        Assert.Equal(0, Wall.share.count);
    }
}

/*
 * Checks how Admob handles the banner, the interstitial and the rewarded video, each test starting
 * from Play.Started. Time moves through Scene.Wait and Engine.RunFrame. Results are read from
 * MobileAds.BannerUp, the MobileAds.Shown list, the tip label and the answers passed to the video
 * callback. MobileAds.Fill decides whether the next load succeeds.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void Banner_GoesDownThreeSecondsAfterTheLastOneLoadedUnlessItClosedBefore()
    {
        Scene scene = Play.Started();
        Admob.Instance.ShowBannerAd();
        scene.Wait(1f);
        Admob.Instance.ShowBannerAd();
        // The banner is now 3.5 seconds past the first show but only 2.5 past the second, and it
        // is expected to be up, so the three seconds count from the last show.
        scene.Wait(2.5f);
        Assert.True(MobileAds.BannerUp);
        // At 3.1 seconds after the second show it is expected down.
        scene.Wait(0.6f);
        Assert.False(MobileAds.BannerUp);
        Admob.Instance.ShowBannerAd();
        // A close before the three seconds end keeps the banner up past them.
        Admob.Instance.HandleAdClosed(null, EventArgs.Empty);
        scene.Wait(3.1f);
        Assert.True(MobileAds.BannerUp);
    }

    [Fact]
    public void Interstitial_IsRequestedAgainAfterACloseOrThreeSecondsAfterAFailedLoad()
    {
        Scene scene = Play.Started();
        Admob.Instance.ShowInterstitial();
        Admob.Instance.ShowInterstitial();
        Assert.Equal(new[] { "interstitial", "interstitial" }, MobileAds.Shown);
        MobileAds.Fill = false;
        // This show uses the ad loaded after the second close, and its own reload fails with fill
        // off, which puts the handler's name in the tip.
        Admob.Instance.ShowInterstitial();
        Assert.StartsWith("HandleInterstitialFailedToLoad", scene.m_tip.text);
        // Nothing is loaded, so this adds nothing to Shown.
        Admob.Instance.ShowInterstitial();
        MobileAds.Fill = true;
        // The retry three seconds after the failure loads with fill back on, so the next show
        // makes the fourth entry.
        scene.Wait(3.1f);
        Admob.Instance.ShowInterstitial();
        Assert.Equal(4, MobileAds.Shown.Count);
    }

    [Fact]
    public void RewardedVideo_AnswersTrueOnRewardThenWaitsFortySeconds()
    {
        Scene scene = Play.Started();
        Assert.True(Admob.Instance.IsVideoCached());
        List<bool> answers = new List<bool>();
        Admob.Instance.ShowRewardBasedVideo(answers.Add);
        Assert.Equal(new[] { true }, answers);
        // The 40-second wait starts at the reward and falls with game time: 10 seconds later, 30
        // are left.
        Assert.Equal(40, Admob.Instance.GetLeftWatchVideoTime());
        Assert.True(Admob.Instance.IsVideoCached());
        Engine.RunFrame(10);
        Assert.Equal(30, Admob.Instance.GetLeftWatchVideoTime());
        // Fifty more seconds would pass zero, and the count is expected to stop at 0.
        Engine.RunFrame(50);
        Assert.Equal(0, Admob.Instance.GetLeftWatchVideoTime());
    }

    [Fact]
    public void RewardedVideo_AnswersFalseOnceWhenItEndsWithoutRewardOrAnotherCallerAsks()
    {
        Play.Started();
        Admob admob = Admob.Instance;
        // Each ending runs from OnAdOpening, before Watched raises the reward; the last is a
        // second caller asking while the first caller's video is open.
        EventHandler<EventArgs>[] endings =
        {
            admob.HandleRewardBasedVideoClosed,
            admob.HandleRewardBasedVideoLeftApplication,
            (sender, args) => admob.HandleRewardBasedVideoFailedToLoad(sender, new AdFailedToLoadEventArgs { Message = "gone" }),
            (sender, args) => admob.ShowRewardBasedVideo(answer => { }),
        };
        foreach (EventHandler<EventArgs> ending in endings)
        {
            List<bool> answers = new List<bool>();
            RewardBasedVideoAd.Instance.OnAdOpening += ending;
            admob.ShowRewardBasedVideo(answers.Add);
            RewardBasedVideoAd.Instance.OnAdOpening -= ending;
            // A single false is expected, with no true added afterwards by the reward.
            Assert.Equal(new[] { false }, answers);
        }
    }

    [Fact]
    public void RewardedVideo_NotLoaded_AnswersFalseWithATipAndRequestsAgainAtMostOnceIn300Frames()
    {
        Scene scene = Play.Started();
        MobileAds.Fill = false;
        Admob.Instance.ShowRewardBasedVideo(answer => { });
        Assert.False(Admob.Instance.IsVideoCached());
        MobileAds.Fill = true;
        List<bool> answers = new List<bool>();
        // Fill is back on, but this call still finds nothing loaded: it answers false and shows
        // the not-loaded tip without loading at once.
        Admob.Instance.ShowRewardBasedVideo(answers.Add);
        Assert.Equal("未加载好！", scene.m_tip.text);
        Assert.False(Admob.Instance.IsVideoCached());
        // 301 frames of a millisecond, only 0.301 seconds of game time, are enough for the retry,
        // so the wait is counted in frames.
        for (int i = 0; i < 301; ++i)
            Engine.RunFrame(0.001f);
        Admob.Instance.ShowRewardBasedVideo(answers.Add);
        Assert.True(Admob.Instance.IsVideoCached());
        Assert.Equal(new[] { false, false }, answers);
    }
}

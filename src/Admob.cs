using GoogleMobileAds.Api;
using System;
using UnityEngine;



/// <summary>
/// Owns the banner, interstitial and rewarded video ads. Instance is set in Start and cleared in
/// OnDestroy, so callers can see null before Start has run or after this object is gone.
/// </summary>
public class Admob : MonoBehaviour {

    public static Admob Instance = null;

    private bool isTest = false;

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    bool bannerAdExist = false;

    private Action<bool> videoAdCallback;
    private int lastRequestFrame;

    private string appId = "ca-app-pub-0000000000000000~0000000000";

    void Start()
    {
        Instance = this;

        if (isTest) {
            appId = "ca-app-pub-3940256099942544~3347511713";
        }

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

        // Both full-screen ads are requested at startup so they may already be loaded when first
        // shown. The banner is created only when ShowBannerAd is called.
        RequestInterstitial();
        RequestRewardBasedVideo();
    }










    /// <summary>
    /// Every ad request goes through here, so all of them share the two test device entries and the
    /// one keyword.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        AdRequest.Builder builder = new AdRequest.Builder();
        builder.AddTestDevice("SIMULATOR");
        builder.AddTestDevice("TEST_DEVICE_ID");
        return builder.AddKeyword("football").Build();
    }





    public void ShowBannerAd()
    {
        string bannerId = "ca-app-pub-0000000000000000/0000000000";
        if (isTest) {
            bannerId = "ca-app-pub-3940256099942544/6300978111";
        }
        // Clean up banner ad before creating a new one.
        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
        }
        // Create a smart banner at the top of the screen.
        this.bannerView = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Top);
        // Register for ad events.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        // A new BannerView is created on every call, so these handlers are attached to the new
        // view only.
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
        // Load a banner ad.
        this.bannerView.LoadAd(this.CreateAdRequest());
    }

    private string adInterstitialUnitId = "ca-app-pub-0000000000000000/1111111111";
    private void RequestInterstitial()
    {

        if (isTest) {
            adInterstitialUnitId = "ca-app-pub-3940256099942544/1033173712";
        }
        // Clean up interstitial ad before creating a new one.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }

        // Create an interstitial.
        this.interstitial = new InterstitialAd(adInterstitialUnitId);

        // Register for ad events.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        this.interstitial.LoadAd(this.CreateAdRequest());
    }

    // Shows the interstitial ad if it is available to be shown.
    public void ShowInterstitial()
    {
        // Showing does nothing when no ad is loaded. A new interstitial is requested only after a
        // close or a failed load.
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet");
        }
    }






    private string adRewardUnitId = "ca-app-pub-0000000000000000/2222222222";
    bool m_videoCache = false;
    public bool IsVideoCached()
    {
        return m_videoCache;
    }
    void RequestRewardBasedVideo()
    {
        if (isTest) {
            adRewardUnitId = "ca-app-pub-3940256099942544/5224354917";
        }

        // Cleared before loading so IsVideoCached reports false until HandleRewardBasedVideoLoaded
        // sets it again.
        m_videoCache = false;
        // Frame stamp of the last request, used by ShowRewardBasedVideo to limit how often it
        // re-requests.
        this.lastRequestFrame = Time.frameCount;
        this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), this.adRewardUnitId);
    }

    /// <summary>
    /// The callback gets true only from HandleRewardBasedVideoRewarded. Asking while nothing is
    /// loaded, failed load, close without reward and leaving the app all give false. Each handler
    /// clears the callback, so it is answered at most once.
    /// </summary>
    public void ShowRewardBasedVideo(Action<bool> callback)
    {

        // If an earlier callback is still pending, it is answered false before the new caller
        // replaces it.
        if(this.videoAdCallback != null && callback != null)
            this.videoAdCallback(false);

        this.videoAdCallback = callback;
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
            UIFlyTipManger.Instance.FlyTip("watch video ~");
        }
        else
        {
            MonoBehaviour.print("Reward based video ad is not ready yet");
            //test client need timer
            if (isTest) {
                callback(false);
            }
            // Outside test mode the caller is answered false too, before the callback is dropped.
            else if (callback != null) {
                callback(false);
            }
            this.videoAdCallback = null;
            UIFlyTipManger.Instance.FlyTip("未加载好！");
            // Re-requests only when more than 300 frames have passed since the last request, about
            // 5 seconds at 60 fps, so repeated taps do not start a load each time.
            if ((Time.frameCount - this.lastRequestFrame) > 60 * 5) {
                RequestRewardBasedVideo();
            }
        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
        // The flag records whether the banner is still live. The 3 second timer destroys it only
        // if no close or failure cleared the flag in the meantime and no newer banner replaced it.
        this.bannerAdExist = true;
        BannerView loaded = this.bannerView;
        //Timer
        RunAfter.runAfter(gameObject, () =>
        {
            if (this.bannerAdExist && this.bannerView == loaded)
            {
                this.bannerView.Destroy();
            }
        }, 3f);
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
        this.bannerAdExist = false;
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
        this.bannerAdExist = false;
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }
    #endregion

    #region Interstitial  callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");
        UIFlyTipManger.Instance.FlyTip("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: "+ args.Message);
        UIFlyTipManger.Instance.FlyTip("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        //Timer
        RunAfter.runAfter(gameObject, () =>
        {
            this.RequestInterstitial();
        }, 3f);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
        //again
        this.RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }
    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        this.m_videoCache = true;
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");

        UIFlyTipManger.Instance.FlyTip("视频缓冲成功 loaded ~ " + args);
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        UIFlyTipManger.Instance.FlyTip("请求视频失败~ " + args.Message);
        MonoBehaviour.print("HandleRewardBasedVideoFailedToLoad event received with message: "+ args.Message);

        // A pending caller is answered false so it does not wait for a video that will not come.
        if (this.videoAdCallback != null)
        {
            this.videoAdCallback(false);
            this.videoAdCallback = null;
        }
        //Timer
        RunAfter.runAfter(gameObject, () =>
        {
            this.RequestRewardBasedVideo();
        }, 1f);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// Seconds of waiting imposed after each video closes.
    /// </summary>
    private int m_gapTime = 40;
    private float m_leftWatchVideo = 0f;
    void Update()
    {
        // Counts down in real frame time and is clamped so it never goes below zero.
        if (this.m_leftWatchVideo > 0)
        {
            this.m_leftWatchVideo -= Time.deltaTime;
            this.m_leftWatchVideo = Math.Max(0f, this.m_leftWatchVideo);
        }
    }
    public int GetLeftWatchVideoTime()
    {
        // Truncates the remainder. For example, 0.7 seconds left returns 0, so callers see zero
        // just before the wait ends.
        return (int)this.m_leftWatchVideo;
    }
    private float testCache = 25f;
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Closing without a reward reports false. If the reward already fired, the callback is
        // already null and nothing more is sent.
        if (this.videoAdCallback != null)
        {
            this.videoAdCallback(false);
            this.videoAdCallback = null;
        }
        // The wait starts and the next video is requested as soon as the current one closes.
        this.m_leftWatchVideo = this.m_gapTime;
        this.RequestRewardBasedVideo();
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (this.videoAdCallback != null)
        {
            this.videoAdCallback(true);
            this.videoAdCallback = null;
        }

        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        if (this.videoAdCallback != null)
        {
            this.videoAdCallback(false);
            this.videoAdCallback = null;
        }
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion
    void OnDestroy()
    {
        Instance = null;
        // The rewarded video ad is shared and outlives this object, so its handlers are removed here.
        if (this.rewardBasedVideo != null)
        {
            this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
        }
    }

}

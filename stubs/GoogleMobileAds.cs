// Stand-in for the Google Mobile Ads SDK, an ad service that is not rebuilt here. A load fills at once (a test
// may turn MobileAds.Fill off to have loads fail), and showing a loaded ad raises its events straight away.
// Each step logs one line, and MobileAds keeps the ads shown and whether a banner is up, so a run shows which
// ad is on screen.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool Fill = true;
        public static bool BannerUp;
        public static readonly List<string> Shown = new List<string>();

        public static void Initialize(string appId)
        {
            Debug.Log("[ads] initialized " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public Builder AddKeyword(string keyword) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// What the three kinds of ad share: their events, the load and the show.
    /// </summary>
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        private readonly string m_kind;
        private bool m_loaded;

        protected Ad(string kind)
        {
            m_kind = kind;
        }

        public bool IsLoaded()
        {
            return m_loaded;
        }

        protected void Load()
        {
            m_loaded = MobileAds.Fill;
            Debug.Log("[ads] " + m_kind + (m_loaded ? " loaded" : " failed to load: no fill"));
            if (m_loaded)
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public void Show()
        {
            if (!m_loaded)
                return;
            m_loaded = false;
            MobileAds.Shown.Add(m_kind);
            Debug.Log("[ads] " + m_kind + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Watched();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Watched()
        {
        }

        public virtual void Destroy()
        {
            m_loaded = false;
            Debug.Log("[ads] " + m_kind + " destroyed");
        }
    }

    /// <summary>
    /// On screen from its fill until Destroy: a banner is never shown, so being loaded is being up.
    /// </summary>
    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) : base("banner")
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
            if (IsLoaded())
            {
                MobileAds.BannerUp = true;
                MobileAds.Shown.Add("banner");
            }
        }

        public override void Destroy()
        {
            if (IsLoaded())
                MobileAds.BannerUp = false;
            base.Destroy();
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base("interstitial")
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd() : base("rewarded video")
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load();
        }

        /// <summary>
        /// The video plays to its end, so the reward comes before the close.
        /// </summary>
        protected override void Watched()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}

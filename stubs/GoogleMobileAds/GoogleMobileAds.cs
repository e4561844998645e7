// Stand-in for the Google Mobile Ads SDK (namespace GoogleMobileAds.Api), an ad service that is not
// rebuilt here. Written from src/GoogleMobileAdsHandler.cs: every load succeeds at once and raises
// its loaded event; showing an ad prints a line and raises its events in the order an ad runs.
using System;
using UnityEngine;

// The failure and leaving events are there for the handler to subscribe; every load succeeds and
// nobody leaves the app, so they are never raised.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
                return;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded && !destroyed; }

        // Shown once: it opens and, the player having closed it, closes.
        public void Show()
        {
            if (!IsLoaded())
            {
                Debug.Log("[ads] interstitial not loaded");
                return;
            }
            loaded = false;
            Debug.Log("[ads] interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    public class BannerView
    {
        readonly AdPosition position;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        // A loaded banner shows itself.
        public void LoadAd(AdRequest request)
        {
            if (destroyed)
                return;
            Debug.Log("[ads] banner shown at " + position);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            if (!destroyed)
                Debug.Log("[ads] banner removed");
            destroyed = true;
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        // Watched to the end: opening, started, rewarded, closed.
        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("[ads] rewarded video not loaded");
                return;
            }
            loaded = false;
            Debug.Log("[ads] rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

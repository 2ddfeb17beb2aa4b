// Stand-in of Google's Mobile Ads SDK for Unity (the 3.x API): no ads are served, so every LoadAd
// fails at once through OnAdFailedToLoad. StandInAd's static members are for tests only.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public abstract class StandInAd
    {
        static readonly List<StandInAd> live = new List<StandInAd>();
        /// <summary>Test only: later loads succeed instead of failing.</summary>
        public static bool Serve;
        protected bool loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected StandInAd() => live.Add(this);

        public void LoadAd(AdRequest request)
        {
            loaded = Serve;
            if (!Serve) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public void Destroy() => live.Remove(this);

        /// <summary>Test only: the user leaves the app through every ad not destroyed.</summary>
        public static void LeaveApplication()
        {
            foreach (var ad in live.ToArray()) ad.OnAdLeavingApplication?.Invoke(ad, EventArgs.Empty);
        }
    }

    public class BannerView : StandInAd
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
    }

    public class InterstitialAd : StandInAd
    {
        public InterstitialAd(string adUnitId) { }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (loaded) UnityEngine.Debug.Log("interstitial ad shown");
            loaded = false;
        }
    }
}

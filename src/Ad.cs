using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Asks for a banner and an interstitial once (the references are static, shared by the scenes).
/// A banner that fails to load leaves isHideBannerView set, so InputBarArrange grows the bar.
/// </summary>
public class Ad : RalneDex.Common.Singleton<Ad>
{
    public string BannerAdUnitId = "ca-app-pub-3940256099942544/6300978111";
    public string InterstitialAdUnitId = "ca-app-pub-3940256099942544/1033173712";

    public static BannerView bannerView;
    public static InterstitialAd interstitial;
    public static bool isHideBannerView;

    void Start()
    {
        if (bannerView == null && !isHideBannerView)
        {
            bannerView = new BannerView(BannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
            bannerView.OnAdFailedToLoad += (sender, e) =>
            {
                print("banner failed to load: " + e.Message);
                isHideBannerView = true;
            };
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        if (interstitial == null)
        {
            interstitial = new InterstitialAd(InterstitialAdUnitId);
            interstitial.OnAdLeavingApplication += (sender, e) =>
            {
                if (InputBarArrange.Instance != null)
                    InputBarArrange.Instance.Interstitial_OnAdLeavingApplication(sender, e);
            };
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
    }

    public void ShowAd(string placement)
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
}

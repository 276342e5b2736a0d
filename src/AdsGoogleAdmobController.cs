using System;
using GoogleMobileAds.Api;

/// <summary>
/// The joint to AdMob: banner, interstitial and rewarded video, with the unit ids of the DataManager settings.
/// Rewarded events go to the listener.
/// </summary>
public class AdsGoogleAdmobController
{
    private IAdsListener _listener;
    private BannerView _bannerView;
    private InterstitialAd _interstitial;
    private RewardedAd _rewardedAd;

    public void SetListener(IAdsListener listener)
    {
        _listener = listener;
    }

    /// <summary>
    /// Position 1 is the bottom of the screen, any other the top.
    /// </summary>
    public void OnLoadedBannerGoogleAdmob(int position)
    {
        DestroyBanner();
        _bannerView = new BannerView(AdUnitId("Admob_BannerId"), AdSize.Banner, position == 1 ? AdPosition.Bottom : AdPosition.Top);
        _bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void DestroyBanner()
    {
        if (_bannerView != null)
        {
            _bannerView.Destroy();
            _bannerView = null;
        }
    }

    public void OnRequestAdInterstitialGoogleAdmob()
    {
        _interstitial = new InterstitialAd(AdUnitId("Admob_InterstitialId"));
        _interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// Shows the interstitial when it is loaded, then requests the next one.
    /// </summary>
    public void OnShowAdInterstitialGoogleAdmob()
    {
        if (_interstitial.IsLoaded())
        {
            _interstitial.Show();
            OnRequestAdInterstitialGoogleAdmob();
        }
    }

    public void OnRequestAdRewardedGoogleAdmob()
    {
        _rewardedAd = new RewardedAd(AdUnitId("Admob_RewardedId"));
        _rewardedAd.OnAdLoaded += HandleRewardedAdLoaded;
        _rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        _rewardedAd.OnAdClosed += HandleRewardedAdClosed;
        _rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    public void OnShowAdRewardedGoogleAdmob()
    {
        if (_rewardedAd.IsLoaded())
            _rewardedAd.Show();
    }

    private void HandleRewardedAdLoaded(object sender, EventArgs args)
    {
        _listener.OnRewardedAdsLoaded();
    }

    private void HandleUserEarnedReward(object sender, Reward reward)
    {
        _listener.OnWatchEndRewardedAds();
    }

    private void HandleRewardedAdClosed(object sender, EventArgs args)
    {
        _listener.HandleRewardBasedVideoClosed();
    }

    private static string AdUnitId(string settingName)
    {
        return DataManager.Instance.GetStringWithName(settingName).ValueString;
    }
}

// Stand-in for the Google Mobile Ads (AdMob) SDK, with only what AdsGoogleAdmobController calls: keeps what is
// loaded and shown and raises the events on a later frame; an empty ad unit id fails to load.
using System;
using UnityEngine;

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

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request) => StandInLog.Reply("AdMob banner", adUnitId, () => StandInLog.Add("AdMob banner shown at " + position), null);
        public void Destroy() => StandInLog.Add("AdMob banner destroyed");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        protected virtual string Kind => "AdMob interstitial";

        public void LoadAd(AdRequest request) => StandInLog.Reply(Kind, adUnitId, () =>
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }, null);

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            StandInLog.Add(Kind + " shown");
            PlayerLoop.Later(() =>
            {
                // Every shown rewarded ad pays here, just before closing; in real AdMob the user
                // must watch it through to earn.
                Watched();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        protected virtual void Watched() { }
    }

    public class RewardedAd : InterstitialAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId) { }

        protected override string Kind => "AdMob rewarded";
        /// <summary>
        /// The reward is fixed at one "coins" here; real AdMob pays the type and amount set for the
        /// ad unit.
        /// </summary>
        protected override void Watched() => OnUserEarnedReward?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
    }
}

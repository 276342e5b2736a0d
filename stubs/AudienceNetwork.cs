// Stand-in for the Audience Network (FAN) ads SDK: keeps what is loaded and shown and fires the callbacks the
// game sets on a later frame, never inside the call that asked.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }

    public enum AdPosition { BOTTOM }

    public class AdView
    {
        readonly string placementId;
        bool disposed;
        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;

        public AdView(string placementId, AdSize size)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject) { }
        public void LoadAd() => StandInLog.Reply("FAN banner", placementId, () => AdViewDidLoad?.Invoke(), AdViewDidFailWithError);

        public bool Show(AdPosition position)
        {
            StandInLog.Add("FAN banner shown at " + position);
            return true;
        }

        public void Dispose()
        {
            disposed = true;
            StandInLog.Add("FAN banner disposed");
        }

        public static implicit operator bool(AdView view) => view != null && !view.disposed;
    }

    public class InterstitialAd
    {
        readonly string placementId;
        bool loaded;
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, InterstitialAdDidClose;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject) { }

        public void LoadAd() => StandInLog.Reply("FAN interstitial", placementId, () =>
        {
            loaded = true;
            InterstitialAdDidLoad?.Invoke();
        }, InterstitialAdDidFailWithError);

        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            StandInLog.Add("FAN interstitial shown");
            // Impression and close come together a frame later here, where a real interstitial
            // closes only when the user dismisses it.
            PlayerLoop.Later(() =>
            {
                InterstitialAdWillLogImpression?.Invoke();
                InterstitialAdDidClose?.Invoke();
            });
            return true;
        }

        /// <summary>
        /// Empty here, so a disposed ad can still be shown; the real Dispose releases the native
        /// ad.
        /// </summary>
        public void Dispose() { }
    }
}

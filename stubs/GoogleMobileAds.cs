// Stand-in for the mobile ads service, not its SDK: no network and no ads. A load succeeds when it is
// given a request and a non-empty ad unit id, else it raises OnAdFailedToLoad. A shown interstitial or
// video prints one line and is closed at once, as if the user closed it.
using System;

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
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    /// <summary>
    /// Not in the SDK: the loading and closing that the stand-in's ads share.
    /// </summary>
    public abstract class Ad
    {
        private bool loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public bool IsLoaded()
        {
            return loaded;
        }

        protected void Load(AdRequest request, string adUnitId)
        {
            loaded = request != null && !string.IsNullOrEmpty(adUnitId);
            if (!loaded && OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
        }

        /// <summary>
        /// An ad is shown once; the next show needs a new load.
        /// </summary>
        protected bool Shown(string what)
        {
            if (!loaded) return false;
            loaded = false;
            Console.WriteLine("[ads] showing " + what);
            return true;
        }

        protected void Closed()
        {
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Load(request, adUnitId);
        }

        public void Show()
        {
            Console.WriteLine(IsLoaded() ? "[ads] banner shown: " + size + " at " + position : "[ads] banner shown: empty, no ad loaded");
        }

        public void Hide()
        {
            Console.WriteLine("[ads] banner hidden");
        }

        public void Destroy() { }
    }

    public class InterstitialAd : Ad
    {
        private readonly string adUnitId;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load(request, adUnitId);
        }

        public void Show()
        {
            if (Shown("interstitial")) Closed();
        }

        public void Destroy() { }
    }

    /// <summary>
    /// One shared object, loaded again for each video.
    /// </summary>
    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        internal RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load(request, adUnitId);
        }

        public void Show()
        {
            if (!Shown("rewarded video")) return;
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            Closed();
        }
    }
}

using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    static AdsManager Start()
    {
        App.Start(0, 0, null);
        return App.Get<AdsManager>("AdsManager");
    }

    /// <summary>
    /// Splitting gives one more piece than there are matches: "a X b X" split on "X" gives three
    /// pieces, so a count of 2.
    /// </summary>
    static int Count(string output, string line)
    {
        return output.Split(line).Length - 1;
    }

    static void InOrder(string output, params string[] lines)
    {
        int at = 0;
        foreach (string line in lines)
        {
            // Each search starts where the previous line was found, so order is enforced; two
            // equal expected lines can match the same occurrence.
            at = output.IndexOf(line, at);
            Assert.True(at >= 0, line + " missing or out of order in:\n" + output);
        }
    }

    [Fact]
    public void BannerWaitsThreeSecondsThenLoadsHiddenAndIsShown()
    {
        AdsManager ads = Start();
        // After 2.5 s the banner show has been asked for but not yet requested; the next 2.5 s
        // must bring the request, then the hide and the show.
        string first = App.Output(() => App.Run(2.5f));
        Assert.Contains("Show Banner", first);
        Assert.DoesNotContain("Request BannerAd", first);

        InOrder(App.Output(() => App.Run(2.5f)), "Request BannerAd", "[ads] banner hidden", "[ads] banner shown: Banner at Bottom");

        // A later load of the shown banner fails, as the service reports it: the rebuilt banner is
        // shown again.
        ads.BannerFailedToLoad(null, new AdFailedToLoadEventArgs());
        InOrder(App.Output(() => App.Run(2.5f)), "Request BannerAd", "[ads] banner hidden", "[ads] banner shown: Banner at Bottom");
    }

    [Fact]
    public void FailedBannerLoadIsRetriedEveryTwoSeconds()
    {
        // With TEST off the banner load fails; three requests and failures in 9 s fit a first
        // request near 3 s and retries near 5 and 7 s.
        Start().TEST = false;
        string output = App.Output(() => App.Run(9));

        Assert.Equal(3, Count(output, "Request BannerAd"));
        Assert.Equal(3, Count(output, "BannerFailedToLoad Event Received"));
        Assert.DoesNotContain("[ads] banner shown: Banner", output);
    }

    [Fact]
    public void InterstitialShowsOnceItsCooldownHasPassedAndLoadsTheNext()
    {
        Start();
        Assert.DoesNotContain("Show InterstitialAd", App.Output(() => App.Run(5.5f)));
        InOrder(App.Output(() => App.Run(1)), "Show InterstitialAd", "[ads] showing interstitial", "InterstitialClosed Event Received", "Request InterstitialAd");
        Assert.DoesNotContain("Show InterstitialAd", App.Output(() => App.Run(5)));
        Assert.Equal(1, Count(App.Output(() => App.Run(1.5f)), "Show InterstitialAd"));
    }

    [Fact]
    public void InterstitialCooldownShorterThanTheFirstLoadWaitsForTheAd()
    {
        // A 1 s cooldown is not enough on its own: no ad is loaded before about 4 s, so nothing is
        // shown by 3 s.
        Start().MinTimeBetweenInterstitials = 1;
        Assert.DoesNotContain("Show InterstitialAd", App.Output(() => App.Run(3)));
        Assert.Contains("Show InterstitialAd", App.Output(() => App.Run(1)));
    }

    [Fact]
    public void RewardedVideoRewardsClosesAndLoadsTheNextEvenWithAdsDisabled()
    {
        AdsManager ads = Start();
        ads.MinTimeBetweenVideoReward = 5;
        App.Run(1);
        ads.DisableAds();
        // At 4.5 s the 5 s video cooldown has not passed; at 6 s it has, although ads were
        // disabled at 1 s.
        App.Run(3.5f);
        Assert.False(ads.IsVideorewardReady());
        App.Run(1.5f);
        Assert.True(ads.IsVideorewardReady());

        InOrder(App.Output(ads.ShowVideorewardAd), "Show VideorewardAd", "[ads] showing rewarded video", "VideoRewarded Event Received", "VideoClosed Event Received", "Request VideoRewardAd");
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        Assert.False(ads.IsVideorewardReady());
    }

    [Fact]
    public void SecondAdsManagerDestroysItself()
    {
        AdsManager first = Start();
        App.Run(0.1f);
        // The new manager wakes on the next frame, after the first one.
        new GameObject("AdsManager 2").AddComponent<AdsManager>();
        App.Run(0.1f);

        Assert.Same(first, AdsManager.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(AdsManager)));
        Assert.Null(GameObject.Find("AdsManager 2"));
    }

    [Fact]
    public void DisablingAdsHidesTheBannerAndTheButtonsAndLowersTheSlider()
    {
        AdsManager ads = Start();
        // Five seconds let the banner load and show before ads are disabled.
        App.Run(5);
        float sliderUp = GameObject.Find("SliderTolerance").transform.localPosition.y;

        InOrder(App.Output(ads.DisableAds), "Hide Banner", "[ads] banner hidden");
        Assert.Equal("desactivate", PlayerPrefs.GetString("AdsState"));
        string output = App.Output(() =>
        {
            ads.ShowBannerAd();
            ads.RequestBannerAd(AdSize.Banner);
            ads.RequestInterstitialAd();
            App.Run(8);
        });
        // Neither these direct calls nor 8 s of frames may reach the manager's events or the
        // service.
        Assert.DoesNotContain("ADS EVENT", output);
        Assert.DoesNotContain("[ads]", output);

        foreach (string button in new[] { "NoAds", "RestorePurchases" })
        {
            Assert.False(App.Get<Image>(button).enabled);
            Assert.False(App.Get<Button>(button).enabled);
        }
        // The slider drops by the SliderDecalage of 150 set in BuildScene.
        Assert.Equal(sliderUp - 150, GameObject.Find("SliderTolerance").transform.localPosition.y);
    }
}

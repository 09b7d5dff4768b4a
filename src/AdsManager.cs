/*
 * Keeps one persistent ad controller that loads, shows and hides a banner, an interstitial and a
 * rewarded video through the Google Mobile Ads plugin. Awake picks the app ID, ad unit IDs and
 * request for the current platform and TEST flag, hooks the rewarded-video events and can start
 * the first requests. A request made within 3 seconds of startup, or a load that reports failure,
 * sets a fail flag, and Update retries it after WaitTime. Timers limit how often interstitials and
 * videos may show. A PlayerPrefs "AdsState" value of "desactivate" stops the banner and
 * interstitial methods.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    [Header("Test Phase :")]
    public bool TEST;

    [Header("Android :")]
    public string AppId_Android;
    public string BannerID_publication_Android;
    public string InterstitialID_publication_Android;
    public string VideoID_publication_Android;

    [Header("iOS :")]
    public string AppId_iOS;
    public string BannerID_publication_iOS;
    public string InterstitialID_publication_iOS;
    public string VideoID_publication_iOS;

    [Header("Time Parameter :")]
    public float MinTimeBetweenInterstitials;
    public float MinTimeBetweenVideoReward;
    /// <summary>
    /// Starting values for those timers, so the first ad can come before a full cooldown: with a
    /// minimum of 30 and a start of 20, the first interstitial may show after about 10 seconds.
    /// </summary>
    public float StarttimeTimerBetweenInterstitials;
    public float StarttimeTimerBetweenVideoReward;

    [Header("BannerSize Parameter :")]
    public bool IsLargeBanner;

    [Header("Request On Start :")]
    public bool RequestBannerOnStart;
    public bool RequestIntersitialOnStart;
    public bool RequestVideoRewardOnStart;

    private string BannerID_test_Android = "ca-app-pub-3940256099942544/6300978111";
    private string InterstitialID_test_Android = "ca-app-pub-3940256099942544/1033173712";
    private string VideoID_test_Android = "ca-app-pub-3940256099942544/5224354917";

    private string BannerID_test_iOS = "ca-app-pub-3940256099942544/2934735716";
    private string InterstitialID_test_iOS = "ca-app-pub-3940256099942544/4411468910";
    private string VideoID_test_iOS = "ca-app-pub-3940256099942544/1712485313";


    /*
    //Local variable
    */
    private string BannerID;
    /// <summary>
    /// IDs in use, chosen once in Awake; on platforms other than Android and iOS neither branch
    /// runs and they stay null.
    /// </summary>
    private string InterstitialID;
    private string VideoID;

    /// <summary>
    /// One request built in Awake and reused for every load of every ad type.
    /// </summary>
    private AdRequest request;
    private InterstitialAd interstitialAd;
    private BannerView bannerAd;
    private RewardBasedVideoAd videorewardAd;

    /// <summary>
    /// Size from the last RequestBannerAd call, saved even when that request is deferred, so the
    /// retry in Update uses it.
    /// </summary>
    private AdSize BannerSize;

    private float TimerBetweenInterstitial;
    private float TimerBetweenVideoReward;

    /// <summary>
    /// Set by a failed load or a request made too early; Update waits WaitTime seconds, clears the
    /// flag and requests again.
    /// </summary>
    private bool FailIntersitial;
    private bool FailVideoReward;
    private bool FailBanner;

    private float WaitTime = 2f;
    private float TimerFailIntersitial;
    private float TimerFailVideoReward;
    private float TimerFailBanner;

    /// <summary>
    /// MustShowBanner makes Update call ShowBannerAd on the next frame; IsBannerShown records
    /// whether the banner should be visible so a rebuilt one is shown again.
    /// </summary>
    private bool MustShowBanner;
    private bool IsBannerShown;



    /*
    //Instance singleton
    */
    public static AdsManager Instance { get; set; }

    private void Awake()
    {
        DontDestroyOnLoad(this);

        // If FindObjectsOfType sees more than one AdsManager, this copy destroys its GameObject
        // and returns before Instance or any ad setup is touched.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;


        if(Application.platform == RuntimePlatform.Android)
        {
            MobileAds.Initialize(AppId_Android);
        }else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            MobileAds.Initialize(AppId_iOS);
        }



        if (Application.platform == RuntimePlatform.Android)
        {

            if(TEST)
            {
                BannerID = BannerID_test_Android;
                InterstitialID = InterstitialID_test_Android;
                VideoID = VideoID_test_Android;

                // The test request registers the simulator and one device as test devices.
                request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("A0E0462BF85FDDA0").Build(); //Request de type test
            }
            else
            {
                BannerID = BannerID_publication_Android;
                InterstitialID = InterstitialID_publication_Android;
                VideoID = VideoID_publication_Android;

                request = new AdRequest.Builder().Build(); //Request de type normale
            }
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {

            if (TEST)
            {
                BannerID = BannerID_test_iOS;
                InterstitialID = InterstitialID_test_iOS;
                VideoID = VideoID_test_iOS;

                request = new AdRequest.Builder().Build(); //Request de type test
            }
            else
            {
                BannerID = BannerID_publication_iOS;
                InterstitialID = InterstitialID_publication_iOS;
                VideoID = VideoID_publication_iOS;

                request = new AdRequest.Builder().Build(); //Request de type normale
            }
        }

        // The rewarded-video object is the plugin's shared instance, so its handlers are attached
        // once here rather than on each load.
        videorewardAd = RewardBasedVideoAd.Instance;

        videorewardAd.OnAdRewarded += VideoRewarded;
        videorewardAd.OnAdFailedToLoad += VideoFailedToLoad;
        videorewardAd.OnAdClosed += VideoClosed;


        if (RequestBannerOnStart)
        {
            if(IsLargeBanner)
            {
                RequestBannerAd(AdSize.SmartBanner);
            }
            else
            {
                RequestBannerAd(AdSize.Banner);
            }

        }
        if (RequestIntersitialOnStart)
        {
            RequestInterstitialAd();
        }
        if (RequestVideoRewardOnStart)
        {
            RequestVideorewardAd();
        }

        // The timers only gate showing, so the requests above are not delayed by these starting
        // values.
        TimerBetweenInterstitial = StarttimeTimerBetweenInterstitials;
        TimerBetweenVideoReward = StarttimeTimerBetweenVideoReward;
    }

    private void Update()
    {
        
        // Both cooldown timers grow every frame, even while an ad is open; only the close handlers
        // set them back to zero.
        TimerBetweenInterstitial += Time.deltaTime;
        TimerBetweenVideoReward += Time.deltaTime;


        // Retry trace: a request 0.5 s after startup is deferred; the flag must stay set for more
        // than 2 s, so the retry near 2.5 s is still under 3 s and is deferred again, and the one
        // near 4.5 s goes through.
        if (FailIntersitial == true)
        {
            TimerFailIntersitial += Time.deltaTime;
            if (TimerFailIntersitial > WaitTime)
            {
                FailIntersitial = false;
                TimerFailIntersitial = 0;
                RequestInterstitialAd();
            }
        }

        if (FailVideoReward == true)
        {
            TimerFailVideoReward += Time.deltaTime;
            if (TimerFailVideoReward > WaitTime)
            {
                FailVideoReward = false;
                TimerFailVideoReward = 0;
                RequestVideorewardAd();
            }
        }

        if (FailBanner == true)
        {
            TimerFailBanner += Time.deltaTime;
            if (TimerFailBanner > WaitTime)
            {
                FailBanner = false;
                TimerFailBanner = 0;
                // This reuses the size from the last RequestBannerAd call. A banner that was shown
                // is shown again once it is rebuilt.
                RequestBannerAd(BannerSize);
                if (IsBannerShown) ShowBannerAd();
            }
        }


        // While no banner exists, ShowBannerAd sets this flag again, so the show is retried every
        // frame until a banner has been created.
        if(MustShowBanner)
        {
            MustShowBanner = false;
            ShowBannerAd();
        }
        
        
    }

    public void RequestBannerAd(AdSize NewBannerSize)
    {
        if (PlayerPrefs.GetString("AdsState") != "desactivate") //si la désactivation des pub n'est pas enclenchée
        {
            // Saved before the startup check so a deferred request keeps the size it asked for.
            BannerSize = NewBannerSize;

            // Loads are held back for the first 3 seconds of real time; earlier calls only set
            // FailBanner for Update to retry.
            if (Time.realtimeSinceStartup > 3)
            {
                print("ADS EVENT : -------------------------------------------------- Request BannerAd");

                // The old view is destroyed before it is replaced, so only the newest banner view
                // is kept.
                if (bannerAd != null)
                {
                    bannerAd.Destroy();
                }

                bannerAd = new BannerView(BannerID, BannerSize, AdPosition.Bottom);
                bannerAd.OnAdFailedToLoad += BannerFailedToLoad;

                bannerAd.LoadAd(request);
                // A new banner starts hidden; ShowBannerAd, or the retry in Update when
                // IsBannerShown is set, makes it visible.
                bannerAd.Hide();
            }
            else
            {
                FailBanner = true;
            }
            
        }
    }
        
    public void ShowBannerAd()
    {
        if (PlayerPrefs.GetString("AdsState") != "desactivate") //si la désactivation des pub n'est pas enclenchée
        {
            print("ADS EVENT : -------------------------------------------------- Show Banner");
            if (bannerAd != null)
            {
                bannerAd.Show();
                IsBannerShown = true;
            }
            else
            {
                // No banner yet: the show is handed to Update instead of being dropped.
                MustShowBanner = true;
            }
        }


    }

    public void HideBanner()
    {
        if (PlayerPrefs.GetString("AdsState") != "desactivate") //si la désactivation des pub n'est pas enclenchée
        {
            print("ADS EVENT : -------------------------------------------------- Hide Banner");
            if (bannerAd != null)
            {
                bannerAd.Hide();
                IsBannerShown = false;
            }
        }
    }

    public void RequestInterstitialAd()
    {
        if (PlayerPrefs.GetString("AdsState") != "desactivate") //si la désactivation des pub n'est pas enclenchée
        {
            if (Time.realtimeSinceStartup > 3)
            {
                print("ADS EVENT : -------------------------------------------------- Request InterstitialAd");

                if (interstitialAd != null)
                {
                    interstitialAd.Destroy();
                }

                // A new InterstitialAd is built for each load, with its failure and close handlers
                // attached before LoadAd.
                interstitialAd = new InterstitialAd(InterstitialID);
                interstitialAd.OnAdFailedToLoad += InterstitialFailedToLoad;

                interstitialAd.OnAdClosed += InterstitialClosed;
                interstitialAd.LoadAd(request);
            }
            else
            {
                FailIntersitial = true;
            }
        }
    }
       
    /// <summary>
    /// False until a request has created the interstitial.
    /// </summary>
    public bool IsInterstitialAdReady()
    {
        if (PlayerPrefs.GetString("AdsState") != "desactivate") //si la désactivation des pub n'est pas enclenchée
        {
            // Both the cooldown and the loaded state must hold: with a minimum of 30, an
            // interstitial closed 10 seconds ago gives false even if the next one is loaded.
            if(TimerBetweenInterstitial > MinTimeBetweenInterstitials)
            {
                if (interstitialAd != null && interstitialAd.IsLoaded())
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        
    }

    public void ShowInterstitialAd()
    {
        if (PlayerPrefs.GetString("AdsState") != "desactivate")
        {
            // Nothing happens if no interstitial is ready; this method never requests one.
            if (IsInterstitialAdReady())
            {
            print("ADS EVENT : -------------------------------------------------- Show InterstitialAd");
            interstitialAd.Show();
            }
        }
    }

    public void RequestVideorewardAd()
    {
        if (Time.realtimeSinceStartup > 3)
        {
            print("ADS EVENT : -------------------------------------------------- Request VideoRewardAd");
            // The shared video instance is reloaded; the result comes back through the handlers
            // hooked in Awake.
            videorewardAd.LoadAd(request, VideoID);
        }
        else
        {
            FailVideoReward = true;
        }
     
    }

    public bool IsVideorewardReady()
    {
        // Same rule as interstitials: the video must be loaded and its cooldown must have passed.
        if(TimerBetweenVideoReward > MinTimeBetweenVideoReward)
        {
            if (videorewardAd.IsLoaded())
                return true;
            else
                return false;
        }
        else
        {
            return false;
        }
    }

    public void ShowVideorewardAd()
    {
        if(IsVideorewardReady())
        {
            print("ADS EVENT : -------------------------------------------------- Show VideorewardAd");
            videorewardAd.Show();
        }
        
    }

    //Event Banner
    public void BannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {    
        print("ADS EVENT : -------------------------------------------------- BannerFailedToLoad Event Received");
        FailBanner = true;
    }

    //Event Intersitial
    public void InterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("ADS EVENT : -------------------------------------------------- InterstitialFailedToLoad Event Received");
        FailIntersitial = true;
    }

    public void InterstitialClosed(object sender, System.EventArgs args)
    {
        print("ADS EVENT : -------------------------------------------------- InterstitialClosed Event Received");
        // Closing restarts the cooldown and loads the next interstitial at once, so one can be
        // ready when the cooldown ends.
        ResetTimerBetweenInterstitial();
        RequestInterstitialAd();
    }

    //Event Video
    public void VideoRewarded(object sender, Reward args)
    {
        // The handler only logs the reward event.
        print("ADS EVENT : -------------------------------------------------- VideoRewarded Event Received");
    }

    public void VideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("ADS EVENT : -------------------------------------------------- VideoFailedToLoad Event Received");
        FailVideoReward = true;
    }

    public void VideoClosed(object sender, System.EventArgs args)
    {
        print("ADS EVENT : -------------------------------------------------- VideoClosed Event Received");
        // As with interstitials, closing restarts the video cooldown and loads the next video.
        ResetTimerBetweenVideoReward();
        RequestVideorewardAd();
    }


    //Resets
    public void ResetTimerBetweenInterstitial()
    {
        TimerBetweenInterstitial = 0;
    }

    public void ResetTimerBetweenVideoReward()
    {
        TimerBetweenVideoReward = 0;
    }


    //DisableAds
    public void DisableAds()
    {
        // The banner is hidden before the flag is written, because HideBanner does nothing once
        // AdsState holds "desactivate"; the value is stored in PlayerPrefs, where the banner and
        // interstitial methods check it.
        HideBanner();
        PlayerPrefs.SetString("AdsState", "desactivate");
    }


}

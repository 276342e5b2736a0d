/*
 * Sets up three ad networks (AppLovin, AdMob through AdsGoogleAdmobController, and Audience
 * Network) and schedules a local notification. It also fetches game tasks from a web endpoint.
 * Start must run first, because it reads the remote config, creates the AdMob controller, and
 * preloads ads. The public show methods then pick a network by stepping through comma-separated
 * order lists. Per-network "loaded" flags are set by load callbacks and cleared when an ad is
 * shown or a reward is granted. Rewards from AdMob and AppLovin both reach the IAdsWatchEnd
 * listener through UnityMainThreadDispatcher.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System;
using static Assets.SimpleAndroidNotifications.NotificationManager;

using AudienceNetwork;



using UnityEngine.Networking;


/// <summary>
/// InitAds registers this object as the AdMob controller's listener, so the controller's load,
/// reward and close callbacks come back here.
/// </summary>
public class GameMasterAds : MonoBehaviour, IAdsListener
{
    /// <summary>
    /// Created by InitAds during Start; LoadBanner, DestroyAllAds and the AdMob cache and show
    /// methods use it, so they need Start to have run.
    /// </summary>
    private AdsGoogleAdmobController _adsGoogleAdmobController;
    /// <summary>
    /// Set only through SetListenerWatchEnd and called without a null check by the reward and close
    /// callbacks, so it must be set before any rewarded ad ends.
    /// </summary>
    private IAdsWatchEnd _watchEnd;
    public static GameMasterAds Instance;



    private GameObject _rewardDialog;
    /// <summary>
    /// Set by OnRewardedAdsLoaded and cleared as soon as an AdMob rewarded ad is shown.
    /// </summary>
    private bool _rewardLoadedAdmob;
    private bool _canEarnReward;
    /// <summary>
    /// Set on the LOADEDREWARDED AppLovin event and cleared when a reward is approved.
    /// </summary>
    private bool _rewardedLoadedApplovin;

    /// <summary>
    /// Cursor into _sortRewared; it advances after every ShowRewardedVideo call and wraps back to
    /// 0.
    /// </summary>
    private int sortAd;
    private int _sortAdInter;
    /// <summary>
    /// Parsed from InterstitialSort: 1 is AppLovin, 3 is AdMob, 4 is Audience Network, and 2 shows
    /// nothing.
    /// </summary>
    private int[] _sortInterstitial;
    /// <summary>
    /// Parsed from RewardedSort: 1 is AdMob with an AppLovin fallback, 2 is AppLovin, and 3 shows
    /// nothing.
    /// </summary>
    private int[] _sortRewared;
    /// <summary>
    /// A value of 1 blocks banners and interstitials, but rewarded videos still show.
    /// </summary>
    private int _iapNoAds;



    /// <summary>
    /// Filled in step with TASK_SCORE_INSTALLID, so the same index in both lists is the same task;
    /// both stay null unless RequestTaskGame reaches its request branch.
    /// </summary>
    public static List<int> TASK_SCORE;
    public static List<GameTask> TASK_SCORE_INSTALLID;
    public void SetListenerWatchEnd(IAdsWatchEnd watchEnd)
    {
        _watchEnd = watchEnd;
    }

    /// <summary>
    /// The first instance becomes Instance, and any later duplicate destroys its own GameObject;
    /// DontDestroyOnLoad keeps the object across scene loads.
    /// </summary>
    public void GetInstance()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// True when either network reports a loaded rewarded ad.
    /// </summary>
    public bool GetReloadedRewarded()
    {
        if (GetReloadedAdmob() || GetReloadedRewardedApplovin())
            return true;
        return false;
    }

    public bool GetReloadedAdmob()
    {
        return _rewardLoadedAdmob;
    }

    public bool GetReloadedRewardedApplovin()
    {
        return _rewardedLoadedApplovin;
    }

    private void Awake()
    {
        GetInstance();
    }

    // Use this for initialization
    void Start()
    {
        // The SDK is initialised before InitApplovinNet sets its key and starts preloading.
        AppLovin.InitializeSdk();
        // Must come first, because LoadBanner reads _iapNoAds and the show methods index the sort
        // arrays.
        InitValueConfig();
        InitApplovinNet();
        LoadInterstitialFAN();
        // Must precede LoadBanner, which may use the AdMob controller created here.
        InitAdmobNet();
        LoadBanner();
        InitNotificationAlarm();
        StartCoroutine(RequestTaskGame());
    }

    private void InitValueConfig()
    {
        String valueInterstitial = DataManager.Instance.GetStringWithName(
            "InterstitialSort").ValueString;
        String valueRewarded = DataManager.Instance.GetStringWithName(
            "RewardedSort").ValueString;

        // For example, "3,1,4" becomes {3,1,4}; int.Parse throws FormatException on any item that
        // is not an integer, which would stop Start before the later networks initialise.
        string[] itemInterstitial = valueInterstitial.Split(',');
        string[] itemRewardedt = valueRewarded.Split(',');

        _sortInterstitial = Array.ConvertAll(itemInterstitial, int.Parse);
        _sortRewared = Array.ConvertAll(itemRewardedt, int.Parse);

        // Without a saved key the game behaves as if no-ads was not bought.
        if (PlayerPrefs.HasKey("Game.noAds"))
            _iapNoAds = PlayerPrefs.GetInt("Game.noAds");
        else
            _iapNoAds = 0;
    }

    void InitAdmobNet()
    {
        InitAds();
        CacheRewardVideo();
        CacheInterstitialAdmob();
    }

    void InitApplovinNet()
    {
        String sdKey = DataManager.Instance.GetStringWithName("ApplovinId").ValueString;
        AppLovin.SetSdkKey(sdKey);
        // The AppLovin plugin sends its events as Unity messages to the GameObject with this name,
        // where they arrive in onAppLovinEventReceived.
        AppLovin.SetUnityAdListener("GameMasterAds");
        AppLovin.LoadRewardedInterstitial();
        AppLovin.PreloadInterstitial();
    }

    void InitNotificationAlarm()
    {
        string[] arrayNoti = {"1 minutes Check-in today!",
             "New Offer Wall !",
             "All ready game play!"};

        // Fires 12 hours after launch, with a title picked at random from the three strings and a
        // fixed Id of 1.
        var param = new NotificationParams
        {
            Id = 1,
            Delay = TimeSpan.FromHours(12),
            Title = arrayNoti[UnityEngine.Random.Range(0, arrayNoti.Length)],
            Message = "Let's open app and completed all task",
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Heart,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        };
        SendCustom(param);
    }

    public void LoadBanner()
    {
        if (_iapNoAds == 1)
            return;
        // 1 is Audience Network, 2 is AdMob, and 3 picks one of them at random; any other value
        // shows no banner.
        int value = DataManager.Instance.GetStringWithName("BannerCategory").ValueInt;
        if (value == 1)
        {
            LoadBannerFAN();
        }
        else if (value == 2)
        {
            _adsGoogleAdmobController.OnLoadedBannerGoogleAdmob(1);
        }
        else if (value == 3)
        {
            // Random.Range with ints returns 0 to 99, so values 0 to 49 (50 of 100) choose
            // Audience Network.
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                LoadBannerFAN();
            }
            else
            {
                _adsGoogleAdmobController.OnLoadedBannerGoogleAdmob(1);
            }
        }
    }

    /// <summary>
    /// Removes both banners, then rereads the no-ads state from product info so later LoadBanner
    /// and ShowInterstital calls honour a purchase.
    /// </summary>
    public void DestroyAllAds()
    {
        _adsGoogleAdmobController.DestroyBanner();
        if (adView)
            adView.Dispose();

        _iapNoAds = DataManager.Instance.GetProductInfo(IAPManager.noAdsProduct).Active;
    }

    public void CacheInterstitialAdmob()
    {
        _adsGoogleAdmobController.OnRequestAdInterstitialGoogleAdmob();
    }

    public void CacheRewardVideo()
    {
        _adsGoogleAdmobController.OnRequestAdRewardedGoogleAdmob();
    }

    /// <summary>
    /// With RewardedSort "1,2": sortAd 0 gives AdMob and sortAd becomes 1; the next call gives
    /// AppLovin and sortAd becomes 2, which is past the last index, so it resets to 0. The cursor
    /// advances even when nothing is shown.
    /// </summary>
    public void ShowRewardedVideo()
    {
        Debug.Log("ShowRewardedVideo--------------->");
        if (_sortRewared[sortAd] == 1)
        {
            ShowRewardedVideoAdmob();
        }
        else if (_sortRewared[sortAd] == 2)
        {
            ShowRewardedApplovin();
        }
        else if (_sortRewared[sortAd] == 3)
        {
        }
        sortAd++;
        if (sortAd > _sortRewared.Length - 1)
            sortAd = 0;
    }

    /// <summary>
    /// With InterstitialSort "1,3,4", successive calls cycle through AppLovin, AdMob and Audience
    /// Network, then wrap.
    /// </summary>
    public void ShowInterstital()
    {
        if (_iapNoAds == 1)
            return;
        if (_sortInterstitial[_sortAdInter] == 1)
        {
            if (AppLovin.HasPreloadedInterstitial())
            {
                AppLovin.ShowInterstitial();
            }
            else
            {
                // When nothing is preloaded, this turn only starts a preload and shows no ad.
                AppLovin.PreloadInterstitial();
            }
        }
        else if (_sortInterstitial[_sortAdInter] == 2)
        {
        }
        else if (_sortInterstitial[_sortAdInter] == 3)
        {
            ShowInterstitialAdmob();
        }
        else if (_sortInterstitial[_sortAdInter] == 4)
        {
            ShowInterstitialFAN();
        }
        _sortAdInter++;
        if (_sortAdInter > _sortInterstitial.Length -1 )
            _sortAdInter = 0;
    }

    public void ShowRewardedVideoAdmob()
    {
        // Prefers AdMob when its reward is loaded; otherwise it falls back to AppLovin, but only
        // if an AppLovin rewarded ad is preloaded.
        if (_rewardLoadedAdmob)
        {
            _adsGoogleAdmobController.OnShowAdRewardedGoogleAdmob();
            // Cleared right away, so a second call cannot reuse the same AdMob ad before
            // OnRewardedAdsLoaded reports a new one.
            _rewardLoadedAdmob = false;
        }
        else
        {
            if (AppLovin.IsPreloadedInterstitialVideo())
            {
                AppLovin.ShowRewardedInterstitial();
            }
        }
    }

    /// <summary>
    /// Leaves _rewardedLoadedApplovin unchanged; that flag is cleared only on REWARDAPPROVED.
    /// </summary>
    public void ShowRewardedApplovin()
    {
        if (AppLovin.IsPreloadedInterstitialVideo())
        {
            AppLovin.ShowRewardedInterstitial();
        }
    }

    public void ShowInterstitialAdmob()
    {
        _adsGoogleAdmobController.OnShowAdInterstitialGoogleAdmob();
    }

    void InitAds()
    {
        _adsGoogleAdmobController = new AdsGoogleAdmobController();
        _adsGoogleAdmobController.SetListener(this);
    }

    public void OnWatchEndRewardedAds()
    {
        RequestUIThread();
    }
    public void OnRewardedAdsLoaded()
    {
        _rewardLoadedAdmob = true;
    }

    public void HandleRewardBasedVideoClosed()
    {
        _watchEnd.OnCloseVideo();
    }

    /// <summary>
    /// The Contains checks run in order, and REWARDAPPROVEDINFO is tested before REWARDAPPROVED
    /// because the shorter name is a substring of the longer one; an info event therefore does not
    /// grant a reward.
    /// </summary>
    void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
            _rewardedLoadedApplovin = true;
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            // Preloads the next interstitial once the shown one is hidden.
            AppLovin.PreloadInterstitial();
        }
        else if (ev.Contains("REWARDAPPROVED"))
        {
            RequestUIThread();
            _rewardedLoadedApplovin = false;
        }
        else if (ev.Contains("CLICKED"))
        {
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // Loads the next rewarded ad once the shown one is hidden.
            AppLovin.LoadRewardedInterstitial();
        }
    }

    /// <summary>
    /// Queues RequestAPIThread on UnityMainThreadDispatcher, so the reward listener runs from the
    /// dispatcher instead of inside the SDK callback.
    /// </summary>
    public void RequestUIThread()
    {
        UnityMainThreadDispatcher.Instance().Enqueue(RequestAPIThread());
    }

    /// <summary>
    /// Notifies the listener once, then ends after one frame.
    /// </summary>
    IEnumerator RequestAPIThread()
    {
        _watchEnd.OnRewared();
        yield return null;
    }


    /// <summary>
    /// Holds the Audience Network banner; each LoadBannerFAN call assigns a new one.
    /// </summary>
    AdView adView;
    private void LoadBannerFAN()
    {
        // Create a banner's ad view with the placement ID from the remote configuration.

        string bannerFANID = DataManager.Instance.GetStringWithName("FAN_BannerId").ValueString;
        adView = new AdView(bannerFANID, AdSize.BANNER_HEIGHT_50);

        // Register the ad view for logging.
        adView.Register(gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        adView.AdViewDidLoad = (delegate ()
        {
            Debug.Log("Ad view loaded.");
            // Now that the Ad view is successfully loaded, show it on the bottom of the screen
            adView.Show(AdPosition.BOTTOM);
        });
        adView.AdViewDidFailWithError = delegate (string error)
        {
            Debug.Log("Ad view failed to load with error: " + error);
        };
        adView.AdViewWillLogImpression = (delegate ()
        {
            Debug.Log("Ad view logged impression.");
        });
        adView.AdViewDidClick = (delegate ()
        {
            Debug.Log("Ad view clicked.");
        });

        // Initiate a request to load an ad.
        adView.LoadAd();
    }

    /// <summary>
    /// Disposes both Audience Network ads when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (adView)
        {
            adView.Dispose();
        }
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }

        Debug.Log("AdViewTest was destroyed!");
    }

    InterstitialAd interstitialAd;
    /// <summary>
    /// Set by the interstitial load delegate and cleared on show; ShowInterstitialFAN does nothing
    /// while it is false.
    /// </summary>
    bool isLoaded;

    public void ShowInterstitialFAN()
    {
        if (isLoaded)
        {
            interstitialAd.Show();
            isLoaded = false;
        }
    }

    /// <summary>
    /// Called once from Start and again from every close delegate, which rebuilds and reloads the
    /// interstitial.
    /// </summary>
    public void LoadInterstitialFAN()
    {
        string intertitialFANID = DataManager.Instance.GetStringWithName("FAN_InterstitialId").ValueString;
        interstitialAd = new InterstitialAd(intertitialFANID);
        interstitialAd.Register(gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitialAd.InterstitialAdDidLoad = (delegate ()
        {
            Debug.Log("Interstitial ad loaded.");
            isLoaded = true;
        });
        interstitialAd.InterstitialAdDidFailWithError = (delegate (string error)
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);
        });
        interstitialAd.InterstitialAdWillLogImpression = (delegate ()
        {
            Debug.Log("Interstitial ad logged impression.");
        });
        interstitialAd.InterstitialAdDidClick = (delegate ()
        {
            Debug.Log("Interstitial ad clicked.");
        });

        interstitialAd.InterstitialAdDidClose = (delegate ()
        {
            // Each close disposes the shown InterstitialAd and builds a new one for the next show.
            interstitialAd.Dispose();
            LoadInterstitialFAN();
        });
        // Initiate a request to load an ad.
        interstitialAd.LoadAd();
    }

    /// <summary>
    /// A null launch intent, or an exception (which the catch only logs), counts as not installed.
    /// UnityPlayer's currentActivity exists only on Android.
    /// </summary>
    public bool CheckInstallParkageName(string bundleID)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log(" ********LaunchOtherApp ");

        AndroidJavaObject LaunchIntent = null;
        try
        {
            LaunchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception e)
        {
            Debug.Log("exception" + e.Message);
        }
        if (LaunchIntent == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs the request only when a specific other app is installed; otherwise it yields once and
    /// ends, leaving both static lists null.
    /// </summary>
    public IEnumerator RequestTaskGame()
    {

        if (CheckInstallParkageName("com.prirolor.cashout") == false)
        {
            
            yield return null;
        }
        else
        {
            TASK_SCORE = new List<int>();
            TASK_SCORE_INSTALLID = new List<GameTask>();
            string androidId = StringUtils.GetUUIDAndroid();
            // The using declaration disposes the request when the coroutine finishes.
            using var uwr = UnityWebRequest.Get(StringUtils.GAME_TASK);
            uwr.SetRequestHeader("H-Offer-version", "1.0");
            // The device's Android id is sent as the token header.
            uwr.SetRequestHeader("H-Offer-token", androidId);
            yield return uwr.SendWebRequest();
            if (uwr.isNetworkError)
            {
                yield break;
            }
            Debug.Log("Received: " + uwr.downloadHandler.text);
            // An empty JSON array means there are no tasks; the coroutine ends with both lists
            // empty.
            if (uwr.downloadHandler.text == "[]")
            {
                yield break;
            }
            // Any non-200 response skips parsing, so the lists stay empty.
            if (uwr.responseCode == 200)
            {
                // JsonUtility cannot parse a top-level array, so "[{...}]" is wrapped as
                // {"gameTasks":[{...}]} to fill GameTaskAPI.gameTasks.
                string jsonParser = "{\"gameTasks\":" + uwr.downloadHandler.text + "}";
                GameTaskAPI gameTaskAPI = JsonUtility.FromJson<GameTaskAPI>(jsonParser);

                // collect the open install tasks for this game
                for (int i = 0; i < gameTaskAPI.gameTasks.Length; i++)
                {
                   
                    // Keeps tasks with status -1 for one fixed package name; of those, only type 1
                    // adds its value to TASK_SCORE and the whole task to TASK_SCORE_INSTALLID.
                    if (gameTaskAPI.gameTasks[i].status == -1
                        && (gameTaskAPI.gameTasks[i].package_name == "com.allavel.game.lolo2018"))
                    {
                        switch (gameTaskAPI.gameTasks[i].type)
                        {
                            case 1:
                            {
                                TASK_SCORE.Add(gameTaskAPI.gameTasks[i].value);
                                    TASK_SCORE_INSTALLID.Add(gameTaskAPI.gameTasks[i]);
                                    break;
                            }
                            default:
                                break;
                        }
                    }
                }

                // Update ui in game
                GameTaskOffer.Instance.DetectTaskOfferGame();

                // Logs only the first score, and only after the UI has been refreshed.
                if (TASK_SCORE.Count > 0)
                    Debug.Log("Task :" + TASK_SCORE[0]);
            }
        }
        

    }
}

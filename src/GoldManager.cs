using UnityEngine;

/// <summary>
/// The player's gold, kept in PlayerPrefs. Kept across scenes as GameMasterAds is; it is the listener that the
/// rewarded video pays through.
/// </summary>
public class GoldManager : MonoBehaviour, IAdsWatchEnd
{
    private const string GoldKey = "Game.gold";
    private static GoldManager _instance;

    // Gold for one watched rewarded video.
    public int reward = 10;

    public static int count()
    {
        return PlayerPrefs.GetInt(GoldKey);
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        GameMasterAds.Instance.SetListenerWatchEnd(this);
    }

    public void OnRewared()
    {
        PlayerPrefs.SetInt(GoldKey, count() + reward);
        Debug.Log("Gold: " + count());
    }

    /// <summary>
    /// Nothing else asks AdMob for the next rewarded video once one has been shown.
    /// </summary>
    public void OnCloseVideo()
    {
        GameMasterAds.Instance.CacheRewardVideo();
    }
}

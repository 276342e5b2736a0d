/// <summary>
/// What the AdMob controller tells the ads manager about rewarded videos.
/// </summary>
public interface IAdsListener
{
    void OnRewardedAdsLoaded();
    void OnWatchEndRewardedAds();
    void HandleRewardBasedVideoClosed();
}

/// <summary>
/// Told when a rewarded video has paid out and when it has closed.
/// </summary>
public interface IAdsWatchEnd
{
    void OnRewared();
    void OnCloseVideo();
}

namespace Dorderel
{
    public enum InterstitialKind
    {
        Any
    }

    /// <summary>
    /// Finished is the same result as Completed: the ad was watched to its end.
    /// </summary>
    public enum AdResult
    {
        NotReady,
        Completed,
        Skipped,
        Failed,
        Finished = Completed
    }

    public delegate void InterstitialCallback(AdResult result);

    public delegate void RewardedAdCallback(AdResult result, string type, double amount);

    /// <summary>
    /// An ad network that the AdvertisementManager mediates. Order places it in the list, and -1 makes
    /// it the fallback.
    /// </summary>
    public interface IAdManager
    {
        int Order { get; }

        bool isInterstitialReady();

        void ShowInterstitialByKind(InterstitialKind kind, InterstitialCallback callback);

        bool IsRewardedVideoReady();

        void ShowRewardedVideo(RewardedAdCallback callback);
    }
}

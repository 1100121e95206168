// Stand-in for an ad network (not a real one): it registers with the AdvertisementManager in Start,
// "shows" an ad by writing it to the log, and reports it watched to the callback on a later frame.
using UnityEngine;
using Dorderel;

public class AdNetworkStandIn : MonoBehaviour, IAdManager
{
	public int order;
	public bool isReady = true;
	private InterstitialCallback interstitialCallback;
	private RewardedAdCallback rewardedCallback;
	private float shownAt;

	public int Order { get { return order; } }

	void Start()
	{
		AdvertisementManager.Instance.RegisterAdManager(this);
	}

	void Update()
	{
		if (Time.time <= shownAt) return;
		InterstitialCallback interstitial = interstitialCallback;
		RewardedAdCallback rewarded = rewardedCallback;
		interstitialCallback = null;
		rewardedCallback = null;
		if (interstitial != null) interstitial(AdResult.Completed);
		if (rewarded != null) rewarded(AdResult.Completed, "virtual_currency", 1);
	}

	public bool isInterstitialReady()
	{
		return isReady;
	}

	public void ShowInterstitialByKind(InterstitialKind kind, InterstitialCallback callback)
	{
		print("Ad network " + gameObject.name + ": showing an interstitial");
		interstitialCallback = callback;
		shownAt = Time.time;
	}

	public bool IsRewardedVideoReady()
	{
		return isReady;
	}

	public void ShowRewardedVideo(RewardedAdCallback callback)
	{
		print("Ad network " + gameObject.name + ": showing a rewarded video");
		rewardedCallback = callback;
		shownAt = Time.time;
	}
}

using System.Collections.Generic;
using System.Linq;
using Dorderel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class AdTests : GameTest
{
	/// <summary>
	/// Fields are set before the single frame so they are in place when it runs; networks are named
	/// by index, so orders 0, 1, -1 give Network0, Network1 and Network2 in that order.
	/// </summary>
	static AdNetworkStandIn[] Ads(string mediation, bool primes, int level, params int[] orders)
	{
		var manager = Scenes.Add<AdvertisementManager>("AdvertisementManager");
		Engine.SetField(manager, "mediationType", mediation);
		Engine.SetField(manager, "usePrimesSelector", primes);
		Engine.SetField(manager, "level", level);
		AdNetworkStandIn[] networks = orders.Select((order, i) => Scenes.Add<AdNetworkStandIn>("Network" + i)).ToArray();
		for (int i = 0; i < orders.Length; i++) networks[i].order = orders[i];
		Engine.Frame();
		return networks;
	}

	/// <summary>
	/// Keeps only what the call appended to log; the call's bool result is dropped.
	/// </summary>
	string Shows(System.Func<bool> show)
	{
		int start = log.Length;
		show();
		return log.Substring(start);
	}

	[Fact]
	public void TheLoadingScreenFillsThenLoadsTheNamedScene()
	{
		Scenes.Register();
		Engine.LoadScene("Loading");
		Engine.Run(1f);
		Assert.InRange(Scenes.splash.loadingImage.fillAmount, 0.2f, 0.3f);
		// The label must show the fill truncated to a whole percent, so a fill of 0.257 reads
		// "25%".
		Assert.Equal((int)(Scenes.splash.loadingImage.fillAmount * 100) + "%", Scenes.splash.loadingText.text);
		// With the default loading type the scene is still Loading five seconds in and Mission by
		// six.
		Engine.Run(4f);
		Assert.Equal("Loading", Engine.sceneName);
		Engine.Run(1f);
		Assert.Equal("Mission", Engine.sceneName);

		Engine.LoadScene("Loading");
		// With Real loading and a two-second delay, the switch must fall between 1.9 and 2.1
		// seconds.
		Scenes.splash.loadingType = SplashLoader.loading.Real;
		Scenes.splash.loadingDelay = 2f;
		Engine.Run(1.9f);
		Assert.Equal("Loading", Engine.sceneName);
		Engine.Run(0.2f);
		Assert.Equal("Mission", Engine.sceneName);
	}

	[Fact]
	public void AMenuButtonShowsAnInterstitialThenLoadsItsScene()
	{
		Ads("FirstServed", false, 0, 0);
		Engine.RegisterScene("Play", () => Scenes.Make("Play"));
		Scenes.Add<MainMenu>("Menu").BtnController("Play");
		// No interstitial before 1.9 seconds, one by 2.1, and the Play scene loaded by 2.6.
		Engine.Run(1.9f);
		Assert.DoesNotContain("showing an interstitial", log);
		Engine.Run(0.2f);
		Assert.Contains("Ad network Network0: showing an interstitial", log);
		Engine.Run(0.5f);
		Assert.Equal("Play", Engine.sceneName);
	}

	[Fact]
	public void InterstitialsFollowThePlayCounterPrimesAndLevel()
	{
		Ads("FirstServed", false, 3, 0);
		// At level 3 only the third call shows, and the count saved under DORDEREL_levels is then
		// 3.
		Assert.False(AdvertisementManager.ShowInterstitial());
		Assert.False(AdvertisementManager.ShowInterstitial());
		Assert.True(AdvertisementManager.ShowInterstitial());
		Assert.Equal(3, PlayerPrefs.GetInt("DORDEREL_levels"));
		Assert.False(AdvertisementManager.ShowInterstitial(2));
		Assert.True(AdvertisementManager.ShowInterstitial(3));

		Engine.SetField(AdvertisementManager.Instance, "usePrimesSelector", true);
		Engine.SetField(AdvertisementManager.Instance, "level", 10);
		// With primes on and level 10, levels 1 and 7 are refused and 8 and 25 shown; the saved
		// count still reads 3, so these calls given a level left it alone.
		Assert.False(AdvertisementManager.ShowInterstitial(1));
		Assert.False(AdvertisementManager.ShowInterstitial(7));
		Assert.True(AdvertisementManager.ShowInterstitial(8));
		Assert.True(AdvertisementManager.ShowInterstitial(25));
		Assert.Equal(3, PlayerPrefs.GetInt("DORDEREL_levels"));
	}

	[Fact]
	public void ProvidersAreTriedInOrderThenTheFallbackAndAFailureStillCallsBack()
	{
		AdNetworkStandIn[] networks = Ads("FirstServed", false, 0, 0, 1, -1);
		string shown = Shows(() => AdvertisementManager.ShowInterstitial(1)) + Shows(() => AdvertisementManager.ShowInterstitial(1));
		// Split gives one piece more than there are matches, so 3 pieces means Network0 served
		// both interstitials.
		Assert.Equal(3, shown.Split("Network0: showing an interstitial").Length);
		Assert.DoesNotContain("NO Interstitial ready", shown);
		// As networks go unready, rewarded videos move to Network1 and then to Network2 (order
		// -1), and interstitials go to the fallback provider once Network0 and Network1 are both
		// unready.
		networks[0].isReady = false;
		Assert.Contains("Network1: showing a rewarded video", Shows(() => AdvertisementManager.ShowRewardedVideo(null)));
		networks[1].isReady = false;
		Assert.Contains("Interstitial from fallback provider", Shows(() => AdvertisementManager.ShowInterstitial(1)));
		Assert.Contains("Network2: showing a rewarded video", Shows(() => AdvertisementManager.ShowRewardedVideo(null)));

		Engine.Run(0.3f);
		networks[2].isReady = false;
		// Starting at NotReady, the check after the 0.3-second run proves the callback reported
		// Failed although ShowInterstitial returned false.
		AdResult result = AdResult.NotReady;
		Assert.False(AdvertisementManager.IsInterstitialReady());
		Assert.False(AdvertisementManager.ShowInterstitial(1, r => result = r));
		Engine.Run(0.3f);
		Assert.Equal(AdResult.Failed, result);
	}

	[Fact]
	public void SequentialAndRandomMediationMoveTheCursor()
	{
		Ads("Sequential", false, 0, 0, 1);
		string shown = string.Concat(Enumerable.Range(0, 4).Select(i => Shows(() => AdvertisementManager.ShowInterstitial(1))));
		// Newlines become spaces because . in a regular expression does not match a newline, and
		// the pattern spans several log entries.
		Assert.Matches("Network0.*Network1.*Network0.*Network1", shown.Replace("\n", " "));
		shown = string.Concat(Enumerable.Range(0, 3).Select(i => Shows(() => AdvertisementManager.ShowRewardedVideo(null))));
		Assert.Matches("Network0.*Network1.*Network0", shown.Replace("\n", " "));

		Engine.SetField(AdvertisementManager.Instance, "mediationType", "Random");
		Assert.All(Enumerable.Range(0, 20), i => Assert.True(AdvertisementManager.ShowInterstitial(1)));
	}

	[Fact]
	public void TheShowMessagesShowAdsAndCallBackWithTheResult()
	{
		Ads("FirstServed", true, 0, 0);
		var results = new List<string>();
		var posted = new List<string>();
		MessageManager.main.AddObserver(AdvertisementManager.PauseMusicMessageID, m => posted.Add(m.ID));
		MessageManager.main.AddObserver(AdvertisementManager.UnpauseMusicMessageID, m => posted.Add(m.ID));
		InterstitialCallback interstitial = r => results.Add("interstitial " + r);
		RewardedAdCallback rewarded = (r, type, amount) => results.Add("rewarded " + (r == AdResult.Finished) + " " + type + " " + amount);
		// Results stay empty until the 0.5-second run; then the rewarded result precedes the
		// interstitial one, and the music is paused twice and resumed twice.
		MessageManager.main.PostNotification(AdvertisementManager.ShowInterstitialMessageID, new Dictionary<string, object> { { "level", 8 }, { "callback", interstitial } });
		MessageManager.main.PostNotification(AdvertisementManager.ShowRewardedMessageID, new Dictionary<string, object> { { "callback", rewarded } });
		Assert.Empty(results);
		Engine.Run(0.5f);
		Assert.Equal(new[] { "rewarded True virtual_currency 1", "interstitial Completed" }, results);
		Assert.Equal(new[] { AdvertisementManager.PauseMusicMessageID, AdvertisementManager.PauseMusicMessageID, AdvertisementManager.UnpauseMusicMessageID, AdvertisementManager.UnpauseMusicMessageID }, posted);

		MessageManager.main.PostNotification(AdvertisementManager.ShowInterstitialMessageID, new Dictionary<string, object> { { "level", 7 }, { "callback", interstitial } });
		// Level 7 is refused, and Failed is already recorded with no time passing.
		Assert.Equal("interstitial Failed", results.Last());
	}

	[Fact]
	public void TheNoAdsPurchaseStopsInterstitialsButNotRewardedVideos()
	{
		Ads("FirstServed", false, 0, 0);
		var store = Scenes.Add<IAPManager>("IAPManager");
		store.catalog.Add(new IAPManager.IAP { sku = "NoAds", isNoAdsPurchase = true });
		Engine.Frame();
		// The first purchase, before AcceptPaymentsForTest(true), leaves interstitials ready;
		// after accepting and 0.1 seconds they stop while rewarded videos still show.
		store.BuyProduct("NoAds");
		Assert.True(AdvertisementManager.IsInterstitialReady());
		AppStore.AcceptPaymentsForTest(true);
		store.BuyProduct("NoAds");
		Engine.Run(0.1f);
		Assert.Contains("HL: NO ADS purchased.", log);
		Assert.False(AdvertisementManager.IsInterstitialReady());
		Assert.False(AdvertisementManager.ShowInterstitial(1));
		Assert.True(AdvertisementManager.ShowRewardedVideo(null));
	}

	[Fact]
	public void PriceLabelsShowTheStorePrice()
	{
		var store = Scenes.Add<IAPManager>("IAPManager");
		store.catalog.Add(new IAPManager.IAP { sku = "PackHealth", localizedPriceString = "$0.99" });
		store.catalog.Add(new IAPManager.IAP { sku = "Credits", localizedPriceString = "$1.99", amount = 500 });
		Text[] labels = new[] { "PackHealth", "Credits", "Unknown" }.Select(sku =>
		{
			var text = Scenes.Add<Text>(sku);
			text.text = "unchanged";
			text.gameObject.AddComponent<IAPText>().IAP_sku = sku;
			return text;
		}).ToArray();
		// After one frame the known skus get a price line and a reward line, e.g. amount 500 gives
		// "Get 500cr", while the unknown sku keeps its text.
		Engine.Frame();
		Assert.Equal("<size=14>Buy $0.99</size>\nGet 100% Health", labels[0].text);
		Assert.Equal("<size=14>Buy $1.99</size>\nGet 500cr", labels[1].text);
		Assert.Equal("unchanged", labels[2].text);
	}
}

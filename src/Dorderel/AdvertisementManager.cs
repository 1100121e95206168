/*
 * Routes interstitial and rewarded ad requests, which arrive as static calls or as MessageManager
 * messages, to a list of registered IAdManager providers plus one optional fallback. A single
 * scene instance holds the providers. Each show walks the list from a cursor, uses the first ready
 * provider, falls back if none is ready, then moves the cursor according to the mediation type.
 * Providers report through a wrapping callback that posts analytics and music-unpause
 * notifications and parks the result. A coroutine started in Start then hands that result to the
 * caller's callback on a later 0.2 second tick, and interstitials can be gated by a level rule and
 * by a no-ads flag kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dorderel
{
    /// <summary>
    /// Works as a scene singleton: the first instance to wake becomes Instance and the static API
    /// reads its fields, so static calls made while no instance exists return false.
    /// </summary>
    [DisallowMultipleComponent()]
    public class AdvertisementManager : MonoBehaviour
    {
        /// <summary>
        /// Messages with these IDs reach the observers built in OnEnable. A ShowInterstitial
        /// message may carry "callback" and "level" data entries, and a ShowRewarded message a
        /// "callback" entry.
        /// </summary>
        public const string ShowInterstitialMessageID = "AdvertisementManager.ShowInterstitial";
        public const string ShowRewardedMessageID = "AdvertisementManager.ShowRewarded";
        public const string PauseMusicMessageID = "AdvertisementManager.PauseMusic";
        public const string UnpauseMusicMessageID = "AdvertisementManager.UnpauseMusic";

        public const string RewardedAdDidCompleteWithReward = "AdvertisementManager.RewardedAdDidCompleteWithReward";

        public const string GDPR_UserConsent = "AdvertisementManager.UserConsent";
        private static AdvertisementManager _instance;
        public static AdvertisementManager Instance { get { return _instance; } }

        /// <summary>
        /// Ordered providers, placed by RegisterAdManager according to IAdManager.Order. The
        /// fallback provider is kept apart from this list.
        /// </summary>
        private List<IAdManager> _adManagers = new List<IAdManager>();


        [SerializeField]
        private bool enableInterstitial = true;
        public bool EnableInterstitial
        {
            get { return enableInterstitial; }
        }

        [SerializeField]
        private bool usePrimesSelector = true;
        public bool UsePrimesSelector
        {
            get { return usePrimesSelector; }
        }

        /// <summary>
        /// The code reads this value in two places. It is the threshold for the persisted play
        /// counter when no level is passed, and the first level that gets ads when a level is
        /// passed and the primes rule is off.
        /// </summary>
        [SerializeField, Tooltip("Si se usa el método de números primos, este número indica el número de niveles jugados (se incrementa cada vez que se llama a la función ShowInterstitial). Si no se usa el método de números primos, este número indica el primer nivel a partir del cual se mostrarán anuncios.")]
        private int level;
        public int Level { get { return level; } }

        [SerializeField]
        private bool enableRewardedVideo = true;
        public bool EnableRewardedVideo
        {
            get { return enableRewardedVideo; }
        }

        /// <summary>
        /// Chooses where the next provider search starts: FirstServed always restarts at 0,
        /// Sequential starts one past the previous start, and Random picks a random index.
        /// </summary>
        private enum MediationType
        {
            FirstServed,
            Sequential,
            Random
        }

        [Header("Add components that comply with the IAdManager interface."),
        Header("Assign an order to each IAdManager, beginning with 0."),
        Header("If one IAdManager must be used as fallback, assign Order = -1.")]
        [SerializeField]
        private MediationType mediationType;
        /// <summary>
        /// Start positions for the next provider search, one per ad type. The search loops wrap an
        /// out-of-range value back to 0.
        /// </summary>
        private int nextIndexForInterstitial = 0;
        private int nextIndexForRewarded = 0;

        public int videoRewardAmount = 0;

        /// <summary>
        /// Tried only after every ordered provider reports not ready. It is set by registering with
        /// a negative Order, and a later such registration replaces it.
        /// </summary>
        private IAdManager fallbackManager;
        private bool isDebugBuild;

        private MessageObserver showInterstitialMessageObserver;
        private MessageObserver showRewardedMessageObserver;

        private MessageObserver noAdsPurchasedMessageObserver;
        /// <summary>
        /// Pending deliveries: the wrapping callbacks store the caller's callback and the last
        /// result here, and InvokeCallbacks consumes them, one slot per ad type.
        /// </summary>
        private RewardedAdCallback rewardedAdCallback;
        private InterstitialCallback interstitialCallback;
        private AdResult callbackAdResult;

        /// <summary>
        /// A second instance destroys its own GameObject and leaves the first one as Instance.
        /// </summary>
        void Awake()
        {
            if ((_instance != null) && (_instance != this))
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;

            isDebugBuild = Debug.isDebugBuild;

        }
       
        void Start()
        {
            StartCoroutine(InvokeCallbacks());
        }

        /// <summary>
        /// Waits in real time, so delivery continues when Time.timeScale is zero. Callers'
        /// callbacks therefore run from this coroutine, up to 0.2 seconds after the provider
        /// reports, and never inside the provider's own callback.
        /// </summary>
        IEnumerator InvokeCallbacks()
        {
            while(true)
            {
                yield return new WaitForSecondsRealtime(.2f);
                if (rewardedAdCallback != null)
                {
                    // Rewarded callers always receive the type "virtual_currency" and an amount of
                    // 1, whatever the provider passed to the wrapper.
                    rewardedAdCallback(callbackAdResult,"virtual_currency",1);
                    // Cleared after the call so that each stored callback runs only once.
                    rewardedAdCallback = null;
                }

                if (interstitialCallback != null)
                {
                    interstitialCallback(callbackAdResult);
                    interstitialCallback = null;
                }

                
            }
        }

        /// <summary>
        /// The observers are kept in fields so that OnDisable can hand the same delegate instances
        /// to RemoveObserver.
        /// </summary>
        void OnEnable()
        {
            showInterstitialMessageObserver = (Message message) =>
            {
                if (message.ID != ShowInterstitialMessageID)
                {
                    return;
                }

                InterstitialCallback callback = null;
                int level = 0;

                if (message.data != null)
                {
                    if (message.data.ContainsKey("callback"))
                    {
                        // If the entry holds another type, "as" yields null and the ad is shown
                        // without a callback.
                        callback = message.data["callback"] as InterstitialCallback;
                    }
                }
                if (message.data != null)
                {
                    if (message.data.ContainsKey("level"))
                    {
                        // The value must be a boxed int, which this cast unboxes. With no "level"
                        // entry the level stays 0, and that selects the persisted counter rule.
                        level = (int)message.data["level"];
                    }
                }
                ShowInterstitial(level, callback);
            };
            MessageManager.main.AddObserver(ShowInterstitialMessageID, showInterstitialMessageObserver);

            showRewardedMessageObserver = (Message message) =>
            {
                if (message.ID != ShowRewardedMessageID)
                {
                    return;
                }

                RewardedAdCallback callback = null;
                if (message.data != null)
                {
                    if (message.data.ContainsKey("callback"))
                    {
                        callback = message.data["callback"] as RewardedAdCallback;
                    }
                }

                ShowRewardedVideo(callback);
            };
            MessageManager.main.AddObserver(ShowRewardedMessageID, showRewardedMessageObserver);


            // Sets the no-ads flag when the purchased SKU's IAP entry has isNoAdsPurchase set.
            // Messages without data and SKUs with no IAP entry are ignored.
            noAdsPurchasedMessageObserver = (Message message) =>
            {
                if (message.ID != IAPManager.PurchaseSuccessMessageID)
                {
                    return;
                }

                if (message.data == null) return;

                string sku = message.data["sku"] as string;
                IAPManager.IAP iap = IAPManager.Instance.GetIAP(sku);

                if (iap == null) return;

                if (iap.isNoAdsPurchase)
                {
                    NoAdsPurchased();
                }
            };
            MessageManager.main.AddObserver(IAPManager.PurchaseSuccessMessageID, noAdsPurchasedMessageObserver);
        }

        void OnDisable()
        {
            MessageManager.main.RemoveObserver(ShowInterstitialMessageID, showInterstitialMessageObserver);
            MessageManager.main.RemoveObserver(ShowRewardedMessageID, showRewardedMessageObserver);
            MessageManager.main.RemoveObserver(IAPManager.PurchaseSuccessMessageID, noAdsPurchasedMessageObserver);
        }

        /// <summary>
        /// Order is clamped to the end of the list, so with two providers an Order of 5 appends at
        /// index 2. Inserting at an occupied index shifts later providers back, so registration
        /// order matters: Order 1 then Order 0 yields the list [second, first].
        /// </summary>
        public void RegisterAdManager(IAdManager adManager)
        {
            int order = adManager.Order;

            if (order > _adManagers.Count) order = _adManagers.Count;

            if (order < 0)
            {
                fallbackManager = adManager;
            }
            else
            {
                _adManagers.Insert(order, adManager);
            }
        }

        /// <summary>
        /// True if any ordered provider or the fallback has an interstitial ready. Unlike
        /// ShowInterstitial, this ignores the level rule and leaves the play counter untouched.
        /// </summary>
        public static bool IsInterstitialReady()
        {
            if ((Instance == null) || !_instance.enableInterstitial || _instance.isNoAdsPurchased()) return false;

            for (int i = 0; i < _instance._adManagers.Count; i++)
            {
                if (_instance._adManagers[i].isInterstitialReady()) return true;
            }

            return IsFallbackManagerInterstitialReady();
        }

        private static bool IsFallbackManagerInterstitialReady()
        {
            if (_instance.fallbackManager == null)
            {
                return false;
            }

            return _instance.fallbackManager.isInterstitialReady();
        }


        /// <summary>
        /// With no level (0 or less), each call increments and saves the counter under
        /// "DORDEREL_levels", so with Level 3 the first two calls return false and every later call
        /// returns true. The counter only moves past the early return, that is, while interstitials
        /// are on and no-ads is unset. With a positive level and the primes rule on, level 9 shows
        /// an ad and level 7 does not.
        /// </summary>
        static bool WillShowInterstitial(int currentLevel)
        {
            if ((Instance == null) || !_instance.enableInterstitial || _instance.isNoAdsPurchased()) return false;

            if (currentLevel <= 0)
            {
                int levels = PlayerPrefs.GetInt("DORDEREL_levels", 0) + 1;
                PlayerPrefs.SetInt("DORDEREL_levels", levels);
                PlayerPrefs.Save();
                return (levels >= _instance.Level);
            }
            else
            {
                if (_instance.usePrimesSelector)
                {
                    return !_instance.IsPrimeNumber(currentLevel);
                }
                else
                {
                    return (currentLevel >= _instance.Level);
                }
            }
        }


        /// <summary>
        /// Unlike provider results, the gated-out Failed result is delivered at once on the calling
        /// thread, not deferred to InvokeCallbacks.
        /// </summary>
        public static bool ShowInterstitial(int currentLevel = 0, InterstitialCallback callback = null, InterstitialKind kind = InterstitialKind.Any)
        {
            if (!WillShowInterstitial(currentLevel))
            {
                // No ad is shown, and the caller still hears so, as when no provider is ready.
                if (callback != null) callback(AdResult.Failed);
                return false;
            }

            return _instance._ShowInterstitial(currentLevel, callback, kind);
        }

        private bool _ShowInterstitial(int currentLevel = 0, InterstitialCallback callback = null, InterstitialKind kind = InterstitialKind.Any)
        {
            // The wrapper only records the result: it posts analytics just for Completed, always
            // posts the unpause message, and leaves the caller's callback to the coroutine.
            InterstitialCallback dorderelCallback = (AdResult result) =>
            {
                if (result == AdResult.Completed)
                {
                    MessageManager.main.PostNotification("AnalyticsManager.TrackInterstitial");
                }
                MessageManager.main.PostNotification(UnpauseMusicMessageID);
                callbackAdResult = result;
                interstitialCallback = callback;
            };

            bool shown = false;
            // Visits each provider once, starting at the cursor and wrapping: with three providers
            // and the cursor at 2 it tries 2, then 0, then 1.
            int auxIndex = nextIndexForInterstitial;
            for (int i = 0; i < _adManagers.Count; i++)
            {

                if (auxIndex >= _adManagers.Count) auxIndex = 0;

              

                if (_adManagers[auxIndex].isInterstitialReady())
                {
                    Debug.Log("DORDEREL: Interstitial from provider "+auxIndex);
                    shown = true;
                    _adManagers[auxIndex].ShowInterstitialByKind(kind, dorderelCallback);
                    // Music is paused only after the ad has been handed to a provider; the wrapper
                    // posts the matching unpause.
                    MessageManager.main.PostNotification(PauseMusicMessageID);

                    break;
                }

                auxIndex++;
            }

            if (!shown && IsFallbackManagerInterstitialReady())
            {
                Debug.Log("DORDEREL: Interstitial from fallback provider");
                _instance.fallbackManager.ShowInterstitialByKind(kind, dorderelCallback);
                MessageManager.main.PostNotification(PauseMusicMessageID);

                shown = true;
            }
            else if (!shown)
            {
                Debug.Log("DORDEREL: NO Interstitial ready");
            }


            // The cursor moves whether or not an ad was shown. Sequential wraps it here, so it
            // always stays below the provider count. Random.Range's upper bound is exclusive, and
            // with no providers it yields 0.
            switch (mediationType)
            {
                case MediationType.FirstServed:
                    nextIndexForInterstitial = 0;
                    break;
                case MediationType.Sequential:
                    nextIndexForInterstitial++;
                    if (nextIndexForInterstitial >= _adManagers.Count) nextIndexForInterstitial = 0;
                    break;
                case MediationType.Random:
                    nextIndexForInterstitial = Random.Range(0, _adManagers.Count);
                    break;
            }
            // A failed search also goes through the wrapper, so the caller's callback is deferred
            // to the coroutine and an unpause message is posted.
            if (!shown)
            {
                dorderelCallback(AdResult.Failed);
            }
            return shown;
        }

        /// <summary>
        /// The no-ads flag is not consulted here or when showing, so rewarded videos stay available
        /// after a no-ads purchase.
        /// </summary>
        public static bool IsRewardedVideoReady()
        {
            if ((Instance == null) || !_instance.EnableRewardedVideo) return false;

            for (int i = 0; i < _instance._adManagers.Count; i++)
            {
              
                if (_instance._adManagers[i].IsRewardedVideoReady()) return true;
            }

            return IsFallbackManagerRewardedVideoReady();
        }

        private static bool IsFallbackManagerRewardedVideoReady()
        {
            return (_instance.fallbackManager != null && _instance.fallbackManager.IsRewardedVideoReady());            
        }

        /// <summary>
        /// Returns false without calling the callback when there is no instance or rewarded video
        /// is off. Only a failed provider search reports Failed to the callback.
        /// </summary>
        public static bool ShowRewardedVideo(RewardedAdCallback callback)
        {
            if ((Instance == null) || !_instance.enableRewardedVideo) return false;

          
            return _instance._ShowRewardedVideo(callback);
           
        }


        private bool _ShowRewardedVideo(RewardedAdCallback callback)
        {
          
            // Tracks every result, Failed included, and discards the provider's type and amount.
            RewardedAdCallback dorderelCallback = (AdResult result, string type, double amount) =>
            {
                MessageManager.main.PostNotification("AnalyticsManager.TrackRewardedVideo");
                MessageManager.main.PostNotification(UnpauseMusicMessageID);
                callbackAdResult = result;
                rewardedAdCallback = callback;
            };

            bool shown = false;
            int auxIndex = nextIndexForRewarded;

            // Same wrapping search as for interstitials, starting at the rewarded cursor.
            for (int i = 0; i < _instance._adManagers.Count; i++)
            {
                if (auxIndex >= _adManagers.Count) auxIndex = 0;


                if (_instance._adManagers[auxIndex].IsRewardedVideoReady())
                {
                    Debug.Log("DORDEREL: Rewarded Video from provider "+auxIndex);
                    shown = true;
                    _instance._adManagers[auxIndex].ShowRewardedVideo(dorderelCallback);
                    MessageManager.main.PostNotification(PauseMusicMessageID);

                    break;
                }

                auxIndex++;

            }
            
            if (!shown && IsFallbackManagerRewardedVideoReady())
            {
                Debug.Log("DORDEREL: Rewarded Video from fallback provider ");
                _instance.fallbackManager.ShowRewardedVideo(dorderelCallback);
                MessageManager.main.PostNotification(PauseMusicMessageID);
                shown = true;
            }
            
            switch (mediationType)
            {
                case MediationType.FirstServed:
                    nextIndexForRewarded = 0;
                    break;
                case MediationType.Sequential:
                    nextIndexForRewarded++;
                    // As for interstitials, this cursor wraps here, so it always stays below the
                    // provider count.
                    if (nextIndexForRewarded >= _adManagers.Count) nextIndexForRewarded = 0;
                    break;
                case MediationType.Random:
                    nextIndexForRewarded = Random.Range(0, _adManagers.Count);
                    break;
            }

            if (!shown)
            {
                Debug.Log("DORDEREL: Rewarded Video not shown ");
                dorderelCallback(AdResult.Failed,"virtual_currency",1);
            }

            return shown;
        }

        void ShowConsentWindow()
        {
        }

        /// <summary>
        /// Returns true for every number up to 3, so levels 1 to 3 never get an ad under the primes
        /// rule. Trial division runs up to the rounded-up square root: for 25 the bound is 5 and 25
        /// % 5 is 0, so it is not prime; for 7 the bound is 3 and no divisor is found.
        /// </summary>
        bool IsPrimeNumber(int number)
        {
            if (number <= 3)
            {
                return true;
            }

            var boundary = Mathf.CeilToInt(Mathf.Sqrt(number));

            for (int i = 2; i <= boundary; ++i)
            {
                if (number % i == 0)
                    return false;
            }

            return true;
        }


        string noAdsPlayerPrefsKey = "1UP.AdvertisementManager.NO_ADS";
        /// <summary>
        /// Defers the write to the main thread through the dispatcher, where Unity allows
        /// PlayerPrefs access. The flag reads as unset until the queued action runs.
        /// </summary>
        public void NoAdsPurchased()
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                PlayerPrefs.SetString(noAdsPlayerPrefsKey, bool.TrueString);
                PlayerPrefs.Save();
                Debug.Log("HL: NO ADS purchased.");
            });
        }

        /// <summary>
        /// A missing key falls back to FalseString, so it reads as not purchased.
        /// </summary>
        public bool isNoAdsPurchased()
        {
            string value = PlayerPrefs.GetString(noAdsPlayerPrefsKey, bool.FalseString);
            return bool.Parse(value);
        }
    }
}

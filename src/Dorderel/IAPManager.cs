using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Dorderel
{
    /// <summary>
    /// Holds the catalog of in-app purchases and buys them through the store, posting the result as
    /// PurchaseSuccessMessageID or PurchaseFailMessageID with the purchase's "sku".
    /// </summary>
    public class IAPManager : MonoBehaviour
    {
        public const string PurchaseSuccessMessageID = "IAPManager.PurchaseSuccess";
        public const string PurchaseFailMessageID = "IAPManager.PurchaseFail";

        public static IAPManager Instance { get; private set; }

        [System.Serializable]
        public class IAP
        {
            public string sku;
            public bool isNoAdsPurchase;
            public string localizedPriceString;
            public int amount;
        }

        public List<IAP> catalog = new List<IAP>();

        void Awake()
        {
            Instance = this;
        }

        public IAP GetIAP(string sku)
        {
            return catalog.Find(iap => iap.sku == sku);
        }

        public void BuyProduct(string sku)
        {
            string failureReason;
            if (AppStore.Purchase(sku, out failureReason))
            {
                MessageManager.main.PostNotification(PurchaseSuccessMessageID, new Dictionary<string, object> { { "sku", sku } });
            }
            else
            {
                MessageManager.main.PostNotification(PurchaseFailMessageID, new Dictionary<string, object> { { "sku", sku }, { "failure_reason", failureReason } });
            }
        }
    }
}

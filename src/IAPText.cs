/*
 * Once at start, fills the attached Text with the price of the purchase named by IAP_sku and what
 * it grants: full health for PackHealth, otherwise its credit amount.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class IAPText : MonoBehaviour {
	public string IAP_sku;
	
	void Start () {
		Dorderel.IAPManager.IAP iap = Dorderel.IAPManager.Instance.GetIAP(IAP_sku);
		// An unknown sku leaves the Text's existing content untouched.
		if(iap == null) {
			return;
		}
		
		Text text = GetComponent<Text>();
        if (IAP_sku == "PackHealth")
        {
            text.text = "<size=14>Buy " + iap.localizedPriceString + "</size>\n" + "Get 100% Health";
        }
        else
        {
		    text.text = "<size=14>Buy " + iap.localizedPriceString + "</size>\n" + "Get "+iap.amount+"cr";
        }
	}
}

/*
 * Handles an in-app deal purchase: on success it parses the store receipt JSON, takes the Google
 * Play receipt and signature from its Payload and sends them to the game server, closing when the
 * server replies. Failures show a notice, and back reports the deal as rejected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using MiniJSON;


public class InappDealWindow : MonoBehaviour {

	private LegendaryGlobals.INAPP_DEALS_ID dealId;

	public void SetupInappDeal(LegendaryGlobals.INAPP_DEALS_ID _dealId) {
		this.dealId = _dealId;
	}

	public void OnPurchaseFailed(Product _item, PurchaseFailureReason reason) {
		ImmortalUIManager.instance.NotificationPanel.Show("Purchase failed, try again later!", 3);
		Debug.Log(_item.definition.id + ": PRUCHASE FAILED! ... Reason? :" + reason.ToString());
	}

	public void OnItemPurchased(Product _item) {
		Debug.Log("ITEM_RECEIPT: " + _item.receipt);


		string receiptStr = string.Empty;
		string signaturetStr = string.Empty;

		var dict = Json.Deserialize(_item.receipt) as Dictionary<string, object>;
		foreach(KeyValuePair<string,object> pair in dict) {
			Debug.Log(pair.ToString());
		}

		// The receipt's Payload is itself a JSON string, so it is deserialized a second time.
		var payloadDict = Json.Deserialize((string)dict["Payload"]) as Dictionary<string, object>;
		Debug.Log("Payload je :");
		foreach (KeyValuePair<string,object> pair in payloadDict) {
			Debug.Log(pair.ToString());
		}

		// When the payload has no json key, both strings stay empty and are still sent.
		if(payloadDict.ContainsKey("json")) {
			receiptStr = (string) payloadDict["json"];
			signaturetStr = (string) payloadDict["signature"];
			Debug.Log("receiptStr JE :" + receiptStr);
			Debug.Log("signaturetStr JE :" + signaturetStr);
		}

		//write it to parameters
		GameSparksManager.instance.BuyGoodsGooglePlay(signaturetStr, receiptStr, OnBuyGooglePlay);
	}

	private void OnBuyGooglePlay(bool result) {
		Destroy(gameObject);
		Debug.Log("BOUGHT!");
	}
		
	public void BackButtonClicked() {
		GameSparksManager.instance.InappDealRejected(dealId, null);
		Destroy(gameObject);
	}
}

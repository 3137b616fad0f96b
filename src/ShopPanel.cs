/*
 * The shop menu panel. Each time it is shown it toggles the daily reward object, and it touches
 * the codeless IAP listener in Start. On a failed purchase it shows a notification. On a
 * successful purchase it parses the receipt JSON with MiniJSON, takes the nested "Payload" JSON,
 * and passes its "json" and "signature" strings to GameSparksManager.BuyGoodsGooglePlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using MiniJSON;

public class ShopPanel : MenuPanel {

    public GameObject DailyReward_GO;
    public void InitializeIAPButtonManager()
    {
        CodelessIAPStoreListener storeListen = CodelessIAPStoreListener.Instance;

    }

    public override void HidePanel()
    {
        base.HidePanel();
    }

    public override void ShowPanel(MenuPanel lastPanel)
    {
        // The daily reward object is shown only while the daily staged reward is not active.
        DailyReward_GO.SetActive(!GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DailyStagedRewards.IsDailyRewardActive());
        base.ShowPanel(lastPanel);
    }

    void Start ()
    {
        InitializeIAPButtonManager();
    }

    public void OnPurchaseFailed(Product _item, PurchaseFailureReason reason)
    {
        ImmortalUIManager.instance.NotificationPanel.Show("Purchase failed, try again later!", 3);
        Debug.Log(_item.definition.id + ": PRUCHASE FAILED! ... Reason? :" + reason);
    }

    /// <summary>
    /// The receipt is a JSON object whose "Payload" is a JSON string of its own. When that payload
    /// has a "json" key, its "json" and "signature" fields are sent; otherwise both strings stay
    /// empty and are sent anyway.
    /// </summary>
    public void OnItemPurchased(Product _item)
    {
        Debug.Log("ITEM_RECEIPT: " + _item.receipt);

        string receiptStr = string.Empty;
        string signaturetStr = string.Empty;

        var receipt = Json.Deserialize(_item.receipt) as Dictionary<string, object>;

        foreach(KeyValuePair<string, object> item in receipt)
        {
            Debug.Log(item.ToString());
        }

        var payload = Json.Deserialize((string)receipt["Payload"]) as Dictionary<string, object>;

        Debug.Log("Payload je :");

        foreach (KeyValuePair<string, object> item in payload)
        {
            Debug.Log(item.ToString());
        }

        if (payload.ContainsKey("json"))
        {
            receiptStr = (string)payload["json"];
            // Reads "signature" only after "json" is found, on the assumption that the two come
            // together.
            signaturetStr = (string)payload["signature"];

            Debug.Log("receiptStr JE :" + receiptStr);
            Debug.Log("signaturetStr JE :" + signaturetStr);
        }

        GameSparksManager.instance.BuyGoodsGooglePlay(signaturetStr, receiptStr, OnBuyGooglePlay);
    }

    private void OnBuyGooglePlay(bool result)
    {
        Debug.Log("BOUGHT!");
    }
}

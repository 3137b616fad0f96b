/*
 * Fills one shop entry from the IAP catalog product named by its IAPButton each time the entry is
 * enabled. It sets the title, amount, description and localized price, all taken from the product
 * metadata.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using TMPro;

public class ShopItemUI : MonoBehaviour {

    public IAPButton InappButton;

    public GameObject BestDeal_GO;

    public GameObject MostPopular_GO;

    public Text Price_Text;
    public Text Amount_Text;

    public Text Title_Text;
    public Text Description_1_Text;
    public Text Description_2_Text;
    public Text Description_3_Text;

    /// <summary>
    /// Amount and title use the first space-separated word of the localized product title. Example:
    /// "500 Gems Pack" gives the amount "500" and the title "500 Gems". The gold product gets "
    /// Gold" instead, and the daily gems product gets a fixed title.
    /// </summary>
    public void OnEnable()
    {
        if (InappButton.productId == "com.brivavia.legendary.dailygems")
        {
            Title_Text.text = "AMAZING DEAL!";
        }
        else if (InappButton.productId == "com.brivavia.legendary.gold100000")
        {
            Title_Text.text = CodelessIAPStoreListener.Instance.GetProduct(InappButton.productId).metadata.localizedTitle.Split(' ')[0] + " Gold";
        }
        else
        {
            Title_Text.text = CodelessIAPStoreListener.Instance.GetProduct(InappButton.productId).metadata.localizedTitle.Split(' ')[0] + " Gems";
        }

        Amount_Text.text = CodelessIAPStoreListener.Instance.GetProduct(InappButton.productId).metadata.localizedTitle.Split(' ')[0];
        Description_1_Text.text = CodelessIAPStoreListener.Instance.GetProduct(InappButton.productId).metadata.localizedDescription;

        Price_Text.text = CodelessIAPStoreListener.Instance.GetProduct(InappButton.productId).metadata.localizedPriceString;
    }

    void Start ()
    {
        
    }
	
	void Update () {
		
	}
}

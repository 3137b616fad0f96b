/*
 * One store entry. Assigning Item builds a GameItem from the definition, spawns a reward view for
 * it and refreshes the price, stock and button. A purchase sends the item UID to GameSparks behind
 * the loading screen. The callback grants the content, records the purchase locally and subtracts
 * the price. It removes the entry when a non-resetable item is sold out, then refreshes the parent
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class StoreItemEntryUI : MonoBehaviour
{

    public GameItems.GameItem GameItemUI;
    public Text Price_Text;
    public Text StockSize_Text;
    public GameObject GameItemPlace_GO;
    public GameObject GameItemPrefab;
    public Image PriceCurrecy_Image;
    public Button Purchase_Button;
    public GameStorePanel ParentPanel;
    

    StoreItemsDefinitions.StoreItemDefinition item;

    public StoreItemsDefinitions.StoreItemDefinition Item
    {
        get
        {
            return item;
        }
        set
        {

            item = value;
            // Every assignment runs Setup, which spawns a new reward view under GameItemPlace_GO.
            Setup();
        }
    }


    void Setup()
    {

        GameItemUI = new GameItems.GameItem(this.Item.ItemId.ToString(), (int)this.Item.Count, (int)this.Item.Rarity);

        GenericRewardUI rewardUI = Utils.CreateGameObject<GenericRewardUI>(GameItemPrefab, GameItemPlace_GO.transform);

        rewardUI.Item = GameItemUI;

        RefreshItemUI();
        
    }

    public void RefreshItemUI()
    {
        if(Item.PriceCurrecy==LegendaryGlobals.VC_TYPE.GOLD)
        {
            // Gold prices are shortened with FormatToKilos, and other currencies use the shared
            // number format.
            Price_Text.text = Utils.FormatToKilos((int)Item.Price);
        }
        else
        {
            Price_Text.text = Item.Price.ToString(Utils.MyStringFormat);
        }
        
        StockSize_Text.text = Item.GetStockLeftCount().ToString() +" "+ ScriptLocalization.Get("Term_Left");
        PriceCurrecy_Image.sprite = ImageManager.instance.GetVCIcon(Item.PriceCurrecy);
        // The button is enabled only when stock is left and the balance covers the price. When
        // stock has run out, the stock text is replaced and greyed.
        if (Item.GetStockLeftCount() > 0 && (int)Item.Price<= GameInfoManager.instance.PlayerCurrecy.GetVCBalance(Item.PriceCurrecy))
        {
            StockSize_Text.color = Color.white;
            Purchase_Button.interactable = true;
        }
        else
        {
            if (Item.GetStockLeftCount() <= 0)
            { StockSize_Text.text = ScriptLocalization.Get("Term_OutOfStock");

               StockSize_Text.color = Color.gray;
            }


            Purchase_Button.interactable = false;
        }
    }

    public void PurchaseButton_Clicked()
    {
        ImmortalUIManager.instance.LoadingScreen.Show();
        GameSparksManager.instance.PurchaseStoreItem(Item.ItemUID, OnPurchasedStoreItem);
        // The button stays disabled while the request is pending, which blocks a second click.
        Purchase_Button.interactable = false;
    }

    void OnPurchasedStoreItem(GameItems result)
    {
        
        if (result != null)
        {
            GameItems.GameItem purchasedItem = result.Items[0];


            result.GiveContent(true, false, true, true);

            Debug.Log("Item Pruchased! :");
            // The purchase is added to the local list before the stock text is rebuilt from
            // GetStockLeftCount.
            GameInfoManager.instance.PlayerStorePurchases.StorePurchasesList.Add(new PlayerStorePurchases.StorePurchase(Item.ItemUID));


            StockSize_Text.text = Item.GetStockLeftCount().ToString()+" "+ ScriptLocalization.Get("Term_Left"); ;

            GameInfoManager.instance.PlayerCurrecy.SubVC(item.PriceCurrecy, item.Price);


            if (!Item.IsResetable && Item.GetStockLeftCount() <= 0)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            Debug.Log("Error Pruchasing item!");
        }

        // These run on success and failure alike, so the loading screen is hidden either way.
        ParentPanel.RefreshItemsAvailability();
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }
}

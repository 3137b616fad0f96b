/*
 * Store shortcut button: Setup looks up the store definition by id to set the icon and the
 * currency the label shows, and a click opens that store.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class EventStoreButtonUI : MonoBehaviour {

    public Image Icon;
    public VC_Label displayerVC;

    private LegendaryGlobals.STORE_ID StoreId;

    private StoreScriptable StoreUIData;

    public void Setup(LegendaryGlobals.STORE_ID _storeId)
    {
        StoreId = _storeId;
        StoreUIData = AssetManager.instance.StoreManager.GetStore(StoreId);

        Debug.Log("nastavuju store button: " + StoreUIData.StoreIcon_Image.name + " : " +  StoreUIData.StoreId.ToString());

        displayerVC.VC_Type = StoreUIData.StoreVCToShow; 
		Icon.sprite = StoreUIData.StoreIcon_Image;
    }


    public void ButtonClicked()
    {
        // The store id saved by Setup selects which store opens.
        ImmortalUIManager.instance.ShowGameStore(StoreId);


    }


}

/*
 * Lists the items of one store, chosen by StoreID, and for the event store also the reward packs
 * of the current event. Setup stores the id, sets the title and creates one currency label for
 * each currency the store definition lists. RefreshItems rebuilds the item and pack rows from
 * GameInfoManager's definitions on every show, on GameSparks data changes and after a full data
 * reload. RefreshItemsAvailability only updates rows that already exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameStorePanel : MenuPanel
{

    #region setup 

    // reset labels 
    public GameObject RestockTime_GO;       // used by in game and special storea 
    public GameObject RestockAndEventTime_GO;


    public Text Title_Text;


    public GameObject StoreItemEntry_Prefab;
    public GameObject StoreItemsList_GO;

    public GameObject PackItemEntry_Prefab;
    public GameObject PacksList_GO;

    public LegendaryGlobals.STORE_ID StoreID;


    public RectTransform ContentToReload;


    public GameObject VCLabelPrefab;
    public GameObject VCLabelsList_GO;

    /// <summary>
    /// RefreshItems creates these rows and clears them on the next rebuild.
    /// </summary>
    private List<StoreItemEntryUI> StoreItemsUIList = new List<StoreItemEntryUI>();
    #endregion

    public override void GamesparksDataChanged()
    {
        RefreshItems();
        base.GamesparksDataChanged();
    }



    #region  listen for all data reload 
    public void OnEnable()
    {
        // The subscription is paired with OnDisable, so reloads rebuild the list only while the
        // panel is enabled.
        GameInfoManager.instance.OnAllDataFromGSReloaded += RefreshItems;
    }

    public void OnDisable()
    {
        GameInfoManager.instance.OnAllDataFromGSReloaded -= RefreshItems;
    }

    #endregion
    #region getting necessary data 

    public void Setup(LegendaryGlobals.STORE_ID storeId)
    {
        // StoreID decides which definitions and packs RefreshItems lists, so Setup must run before
        // ShowPanel to switch stores.
        StoreID = storeId;



        Title_Text.text = Utils.GetLocalizedText("Stores", StoreID.ToString()).ToUpper();

        Utils.DestroyAllChildren(VCLabelsList_GO.transform);
 

        foreach (LegendaryGlobals.VC_TYPE vc in AssetManager.instance.StoreManager.GetStore(storeId).CurrenciesToShow)
        {
            GameObject g = Utils.CreateGameObject(VCLabelPrefab, VCLabelsList_GO.transform);
            g.GetComponentInChildren<VC_Label>().VC_Type = vc; 
        }


    }



    public override void ShowPanel(MenuPanel lastPanel)
    {
        RefreshItems();

        base.ShowPanel(lastPanel);


    }




    // spawnuje itemy pokazdy , pokud je obchod vubec otevren - to je nutno pro storu of the day,jinak neni spravne zajistena funkce StoreResets 

    private void RefreshItems()
    {
        // The row list and both containers are emptied first, so every refresh starts from
        // nothing.
        StoreItemsUIList.Clear();
        Utils.DestroyAllChildren(StoreItemsList_GO.transform);
        Utils.DestroyAllChildren(PacksList_GO.transform);

        // add new ITEM entries 
        foreach (StoreItemsDefinitions.StoreItemDefinition item in GameInfoManager.instance.StoreItemsDefinitions.GetStoresItemDefinitionForStore(StoreID))
        {
            // A sold-out item is still listed if it is resetable. An item with stock 0 that is not
            // resetable is hidden.
            if (item.GetStockLeftCount()>0 || item.IsResetable)
            {
                StoreItemEntryUI newItemEntry = Utils.CreateGameObject<StoreItemEntryUI>(StoreItemEntry_Prefab, StoreItemsList_GO.transform);

                newItemEntry.ParentPanel = this;
                newItemEntry.Item = item;

                StoreItemsUIList.Add(newItemEntry);
            }
        }



        // The event store swaps the restock label for the restock-and-event label. It lists only
        // packs that are available and belong to the current event number.
        if (StoreID == LegendaryGlobals.STORE_ID.EVENT_STORE)
        {
            RestockTime_GO.SetActive(false);
            RestockAndEventTime_GO.SetActive(true);

            Utils.DestroyAllChildren(PacksList_GO.transform);

            foreach (RewardPackDefinitions.RewardPackDefinition pack in GameInfoManager.instance.RewardPackDefinitions.RewardPacks)
            {
                if (pack.IsPackAvailable == true && pack.EventNumber == GameInfoManager.instance.EventInfo.EventNumber)
                {
                    RewardPackButtonUI newPackEntry = Utils.CreateGameObject<RewardPackButtonUI>(PackItemEntry_Prefab, PacksList_GO.transform);

                    newPackEntry.RewardPack = pack;
                }
            }
        }
        else
        {
            RestockTime_GO.SetActive(true);
            RestockAndEventTime_GO.SetActive(false);
        }



    }

    public void RefreshItemsAvailability()
    {

        foreach (StoreItemEntryUI item in StoreItemsUIList)
        {
            // Unity's null check skips rows destroyed since the last rebuild.
            if (item != null)
            {
                item.RefreshItemUI();
            }
        }
    }

    #endregion


    #region setup 
   





    public override void HidePanel()
    {
        base.HidePanel();
    }

    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {

        // The layout of ContentToReload is recomputed immediately, before the base fade-out
        // starts.
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContentToReload);
        base.OnFadeOutStarted(panelWeFadeFrom);
    }

    #endregion








}

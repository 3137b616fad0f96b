/*
 * Lists the player's items as clickable rows and opens a description card for the clicked item.
 * ShowPanel with onlyGifts rebuilds the list before the base show. HidePanel destroys the latest
 * description card before hiding.
 */
using UnityEngine;

public class InventoryPanel : MenuPanel
{
    //Classes
    public GameObject ItemsList_GO;
    public GameObject ItemEntryIU_Prefab;
    public GameObject ItemDescription_Prefab;
    public GameObject ItemDescriptionPlace_GO;
    //Instance
    GameObject ItemDescription_GO;

    //Methods

    /// <param name="lastPanel"></param>
    public void ShowPanel(MenuPanel lastPanel, bool onlyGifts)
    {
        // Rows are built before the base ShowPanel runs, so the panel appears already filled.
        SpawnItems(onlyGifts);
        //Then show
        ShowPanel(lastPanel);
    }

    void SpawnItems(bool onlyGifts)
    {

        Utils.DestroyAllChildren(ItemsList_GO.transform);

        foreach (GameItems.GameItem gameItem in GameInfoManager.instance.PlayerItems.Items)
        {
            // An item is skipped when it is NONE, when only gifts are asked for and it is not
            // sendable, when it is a portrait, or when its count is zero or less.
            if (gameItem.ItemId == LegendaryGlobals.ITEM_ID.NONE) continue;
            
            if(gameItem.ItemDefinition.IsSendable==false && onlyGifts== true)
            {
                continue;
            }

            //Dont show portraits
            if (gameItem.ItemDefinition.ItemType != LegendaryGlobals.ITEM_TYPE.PORTRAIT && gameItem.Count>0)
            {
                //Create gameObject for that 
                ItemEntryUI itemEntryUI= Utils.CreateGameObject<ItemEntryUI>(ItemEntryIU_Prefab, ItemsList_GO.transform);
                
                itemEntryUI.ItemInfo = gameItem;
                itemEntryUI.OnClicked+= ShowItemDescription;
                
                //Gift on TOP
                if(itemEntryUI.ItemInfo.ItemDefinition.IsSendable==true)
                {
                    // Each sendable row moves to the top as it is created, so sendable items end
                    // up first in reverse order. For example, sendable A and then B gives B, A,
                    // and then the rest.
                    itemEntryUI.transform.SetAsFirstSibling();
                }
     
            }

        }
    }

    /// <summary>
    /// Show description of rewards, the item entry will call it
    /// </summary>
    /// <param name="itemToShow"></param>
    public void ShowItemDescription(GameItems.GameItem itemToShow)
    {
        //Create EntryUI
        ItemDescriptionUI itemDescriptionUI = Utils.CreateGameObject<ItemDescriptionUI>(ItemDescription_Prefab, ItemDescriptionPlace_GO.transform);
        itemDescriptionUI.Setup(itemToShow,SendItemsPanel.SEND_TYPE.PLAYER_INVENTORY);
        // Only the latest card is remembered, and HidePanel destroys just that one.
        ItemDescription_GO = itemDescriptionUI.gameObject;
    }

    public override void HidePanel()
    {
        if (ItemDescription_GO != null)
        {
            Destroy(ItemDescription_GO);
        }
        
        base.HidePanel();
    }
}

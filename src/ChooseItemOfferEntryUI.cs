/*
 * Shows one selectable item: assigning Item spawns a GenericRewardUI from RewardPrefab under
 * ItemPlace_GO to display it, and a button press passes this entry to the OnItemClicked
 * subscriber.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ChooseItemOfferEntryUI: MonoBehaviour
{
    public GameObject RewardPrefab;

    public GameObject ItemPlace_GO;
    public Action<ChooseItemOfferEntryUI> OnItemClicked;

    private GameItems.GameItem item;

    public GameItems.GameItem Item
    {
        get
        {
            return item;
        }

        set
        {
            item = value;
            // Each assignment creates a new reward child under ItemPlace_GO.
            Setup();
        }
    }



    private void Setup()
    {
        GenericRewardUI rewardUI = Utils.CreateGameObject<GenericRewardUI>(RewardPrefab, ItemPlace_GO.transform, false, false); 
        rewardUI.Item = Item;
    }

    public void ButtonClicked()
    {
        // With no subscriber the click does nothing.
        if (OnItemClicked != null)
            OnItemClicked(this);
    }

}

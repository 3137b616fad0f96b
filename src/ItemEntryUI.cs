/*
 * One inventory row showing an item's name, count, icon and sendability markers; clicks are
 * reported through the OnClicked action. Assigning ItemInfo subscribes to the item's
 * OnCountChanged, and OnDestroy unsubscribes. In between, the count label tracks the item, and the
 * row removes itself when the count reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ItemEntryUI : MonoBehaviour
{
    //Classes
    public Text Title_Text;
    public Text Amount_Text;
    public Image Icon_Image;
    public GameObject Sendable_GO;
    public GameObject Particle_SendableOnly;
    public GameObject Particle_SendableAndConsumable;
    /// <summary>
    /// Set by the owning panel; ButtonClicked does nothing while it has no subscriber.
    /// </summary>
    public Action<GameItems.GameItem> OnClicked;


    //Properties
    GameItems.GameItem itemInfo;

    public GameItems.GameItem ItemInfo
    {
        get
        {
            return itemInfo;
        }

        set
        {
            itemInfo = value;

            //Sendable image enable
            Sendable_GO.SetActive(ItemInfo.ItemDefinition.IsSendable);
            
            //Particles
            Particle_SendableOnly.SetActive(!ItemInfo.ItemDefinition.IsConsumable && ItemInfo.ItemDefinition.IsSendable);
            Particle_SendableAndConsumable.SetActive(ItemInfo.ItemDefinition.IsConsumable && ItemInfo.ItemDefinition.IsSendable);

            
            //OnCount Changed
            itemInfo.OnCountChanged += OnCountChanged;

            //Title
            Title_Text.text = ItemInfo.ItemDefinition.ItemName;

            //Amount
            Amount_Text.text = ItemInfo.Count.ToString() + "x";

            //Get Icon
            Icon_Image.sprite = ItemInfo.ItemDefinition.UIData.GetPortrait();
        }
    }

    public void ButtonClicked()
    {
        if (OnClicked != null)
        {
            OnClicked(ItemInfo);
        }
    }


    //Methods
    void OnCountChanged()
    {
        Amount_Text.text = ItemInfo.Count.ToString() + "x";
        // Only a count of exactly zero removes the row. For example, claiming the last of one item
        // drops the count to 0 and destroys the row.
        if (ItemInfo.Count == 0)
        {
            Destroy(gameObject);
        }
    }

    public void OnDestroy()
    {
        itemInfo.OnCountChanged -= OnCountChanged;
    }
}

/*
 * Read-only hint card for an item. Assigning Item fills the localized name and description and
 * spawns a non-interactive reward preview under ItemPlace_GO. It offers no actions other than
 * closing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ItemHintUI : MonoBehaviour
{

    //Classes
    //Texts
    public Text Name_Loc;
    public Text Desc_Loc;
    public GameObject ItemPlace_GO;
    GenericRewardUI RewardUI;
    public GameObject GenericReward_Prefab;

    //Variables
    GameItems.GameItem item;

    //Properties
    public GameItems.GameItem Item
    {

        get
        {
            return item;
        }

        // Each assignment runs Setup, so the texts follow the latest item and a new preview is
        // spawned.
        set
        {
            item = value;
            Setup();
        }
    }

    void Setup()
    {
        //Get localized name
        Name_Loc.text = string.Format(I2.Loc.ScriptLocalization.Get("Items/" + Item.ItemDefinition.ItemId));

        //Get localized description
        Desc_Loc.text = string.Format(I2.Loc.ScriptLocalization.Get("ItemDescriptions/" + Item.ItemDefinition.ItemId));

        //Spawn reward
        RewardUI = Utils.CreateGameObject<GenericRewardUI>(GenericReward_Prefab, ItemPlace_GO.transform);
        // Interactivity is switched off before the item is handed to the preview.
        RewardUI.SetAsInteractable(false);
        RewardUI.Item = item;
    }

    /// <summary>
    /// Closes us
    /// </summary>
    public void BackButtonClicked()
    {
        Destroy(gameObject);
    }
}

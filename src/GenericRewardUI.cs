/*
 * Fills one reward slot from a GameItem. Assigning Item moves the count listener from the old item
 * to the new one, hides every part, then shows the layout for the item type. VC, ITEM, POINTS and
 * DUMMY get an amount and background, PORTRAIT gets a player portrait, CARD gets a newly created
 * hero card and CARD_CHANCE gets a chance display. Later count changes rewrite only the amount
 * text, and OnDestroy detaches the listener. Clicks open the craft window for items with craft
 * materials and spawn an item hint for the rest.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericRewardUI : MonoBehaviour
{
	public Sprite VC_Background_Sprite;
	public Sprite ITEM_Background_Sprite;
	public Sprite POINTS_Background_Sprite;	
	public Image Background_Image;

	public Text Owned_Amount_Text;
	public Text Name_Text;

	public Text Reward_Amount_Text;
	public Image Reward_Portrait_Image;
	public Image Player_Portrait_Image;
	public GameObject Reward_GO;
	public GameObject Portrait_GO;
	public CardChanceUI CardChance;
	public GameObject HeroCardPrefab;
	public GameObject HeroCardPlace_GO;
	public GameObject Sendable_GO;
	public GameObject Particle_SendableOnly;
	public GameObject Particle_SendableAndConsumable;
	public HeroCardMediumUI Card;
	public Button ClickButton;
	public GameObject ItemCount_GO;
	/// <summary>
	/// This is the backing field; its OnCountChanged event holds this slot's handler while the item
	/// is assigned.
	/// </summary>
	private GameItems.GameItem item;

    public GameItems.GameItem Item
    {
        get
        {
            return item;
        }

        set
        {
            // The item shown before stops updating this slot.
            if (item != null)
            {
                item.OnCountChanged -= OnCountChanged;
            }
            item = value;


			// Optional parts are skipped when null; Background_Image is always used without a
			// check, as are Reward_GO in the plain layout and Portrait_GO for portraits.
			if (HeroCardPlace_GO != null)
			{
				HeroCardPlace_GO.SetActive(false);
			}
			if (CardChance != null)
			{
				CardChance.gameObject.SetActive(false);
			}
			if (Portrait_GO != null)
			{
				Portrait_GO.gameObject.SetActive(false);
			}
			if (Sendable_GO != null)
			{
				Sendable_GO.SetActive(false);
			}
			if (Particle_SendableOnly != null )
			{
				Particle_SendableOnly.SetActive (false);
			}
			if (Particle_SendableAndConsumable != null )
			{
				Particle_SendableAndConsumable.SetActive (false);
			}
			if (Reward_GO != null)
			{
				Reward_GO.gameObject.SetActive(false);
			}
			if (ItemCount_GO != null)
			{
				ItemCount_GO.SetActive(false);	
			}
			Background_Image.gameObject.SetActive(false);

			// Resets the background to the item sprite; the plain layout below may replace it.
			Background_Image.sprite = ITEM_Background_Sprite;


			// This subscription pairs with the unsubscribe above, so only the current item updates
			// the amount text; assigning null throws here.
			Item.OnCountChanged += OnCountChanged;
			// The send badge and its particles are set only when all three exist: a sendable
			// consumable shows the combined particle, a sendable-only item shows the other, and an
			// unsendable item shows neither.
			if (Sendable_GO != null && Particle_SendableOnly != null && Particle_SendableAndConsumable != null )
			{
				Sendable_GO.SetActive (Item.ItemDefinition.IsSendable);
				Particle_SendableOnly.SetActive (
					!Item.ItemDefinition.IsConsumable && 
					Item.ItemDefinition.IsSendable
				);
				Particle_SendableAndConsumable.SetActive (
					Item.ItemDefinition.IsConsumable && 
					Item.ItemDefinition.IsSendable
				);

			}
			// VC, ITEM, POINTS and DUMMY share the plain reward layout and differ only in
			// background sprite.
			if (Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.VC ||
                Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.ITEM ||
                Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.POINTS ||
			                Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.DUMMY)
            {
                Reward_GO.SetActive(true);
                Background_Image.gameObject.SetActive(true);

                if (Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.ITEM)
                {
                    Background_Image.sprite = ITEM_Background_Sprite;
                }
                else if (Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.VC)
                {
                    Background_Image.sprite = VC_Background_Sprite;
                }
                else if (Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.POINTS)
                {
                    Background_Image.sprite = POINTS_Background_Sprite;
                }
				else if (Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.DUMMY)
				{
					Background_Image.sprite = POINTS_Background_Sprite;
				}
				Reward_Portrait_Image.sprite = Item.ItemDefinition.UIData.GetPortrait();

                // The amount uses Utils.MyStringFormat, the same format the update handler and
                // owned amount use.
                Reward_Amount_Text.text = Item.Count.ToString(Utils.MyStringFormat);
				if (ItemCount_GO != null)
				{
					// A count of -1 hides both the count and the send badge.
					if( Item.Count == -1)
					{
						if (Sendable_GO != null)
						{
							Sendable_GO.SetActive (false);
						}
						ItemCount_GO.SetActive (false);	
					}
					else
					{
						ItemCount_GO.SetActive(true);	
					}

				}
				// DUMMY items never show a count or a send badge, whatever the count check above
				// chose.
				if (Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.DUMMY)
				{
					if (ItemCount_GO != null)
					{
						ItemCount_GO.SetActive(false);
					}
					if (Sendable_GO != null)
					{
						Sendable_GO.SetActive (false);
					}

				}
			}
			else if (Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.PORTRAIT)
            {
                Background_Image.gameObject.SetActive(true);
                Portrait_GO.gameObject.SetActive(true);
                Player_Portrait_Image.sprite = Item.ItemDefinition.UIData.GetPortrait();
            }
            else if (Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.CARD)
            {
                // Old children are cleared first, so reassigning a card item leaves exactly one
                // card.
                Utils.DestroyAllChildren(HeroCardPlace_GO.transform);
                Card = Utils.CreateGameObject<HeroCardMediumUI>(HeroCardPrefab, HeroCardPlace_GO.transform, false, false);
                Debug.Log("RARITY JE : " + Item.Rarity);
                // The display card takes the item id as its card id and the item's rarity; the
                // other arguments are fixed values.
                Card.PlayerCard = new PlayerCards.PlayerCard("x", Item.ItemId.ToString(), (int)Item.Rarity, 0, 0);
                HeroCardPlace_GO.SetActive(true);
            }
            else if (Item.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.CARD_CHANCE)
            {
                // Count and Rarity are cast to int for the chance display.
                CardChance.Amount = (int)Item.Count;
                CardChance.Portrait.sprite = Item.ItemDefinition.UIData.Portrait;
                CardChance.Rarity = (int)Item.Rarity;
                CardChance.gameObject.SetActive(true);

            }
            if (Name_Text != null)
            {
                Name_Text.text = Item.ItemDefinition.ItemName;
            }
            if (Owned_Amount_Text != null)
            {
                Owned_Amount_Text.text = Item.GetPlayerOwnedAmount().ToString(Utils.MyStringFormat);
                // The text is green when the player owns at least the item's count and red
                // otherwise, so owning 3 against a count of 5 shows red.
                if (Item.GetPlayerOwnedAmount() >= Item.Count)
                {
                    Owned_Amount_Text.color = Color.green;
                }
                else
                {
                    Owned_Amount_Text.color = Color.red;
                }

            }
        }
    }

    /// <summary>
    /// Rewrites only the amount text; the owned amount and other parts keep the values set at
    /// assignment.
    /// </summary>
    void OnCountChanged()
    {
        Reward_Amount_Text.text = Item.Count.ToString(Utils.MyStringFormat);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Clicked()
    {
        // Items with any craft materials open the craft window, which returns to the last panel;
        // other items show the item hint. This reads the backing field, so an item must be
        // assigned first.
        if (item.ItemDefinition.CraftMaterials.Items.Count > 0)
        {
            MainMenuManager.instance.CraftWindow.SetupPanel(Item);
            MainMenuManager.instance.CraftWindow.ShowPanel(ImmortalUIManager.instance.LastPanel);
        }
        else
        {
            AssetManager.instance.SpawnItemHint(Item);
        }

    }

    /// <summary>
    /// Detaching here stops a destroyed slot from being called on later count changes.
    /// </summary>
    public void OnDestroy()
    {
        if (Item != null)
        {
            Item.OnCountChanged -= OnCountChanged;

        }
    }

    public void ItemButtonClicked()
    {
        AssetManager.instance.SpawnItemHint(Item);

    }

    public void SetAsInteractable(bool interactable)
    {
        ClickButton.interactable = interactable;
    }
}

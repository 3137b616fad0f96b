/*
 * Draws the medium card tile used in lists: stats, rarity stars, awaken rank, slayer badges,
 * experience bar and the in-use, reserved and highlight overlays. RefreshCardAppearience rebuilds
 * all of it; Start calls it once and the base class hooks call it when the card or its data
 * changes. Many references are optional and null-checked, but the state objects, portrait, slayer
 * badges and button are required. Inherited flags plus a private forced-lock flag decide the
 * overlays and button state on every refresh. A click goes first to a subscribed callback, then to
 * the main menu, and otherwise to the card info panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using static PlayerCards;

public class HeroCardMediumUI : HeroCardUI
{
	public GameObject HeroExpBarPrefab;
	public EnergyBar ExpBar;
	public GameObject ExpBarParent_GO;
	public GameObject Awaken_GO;
	public StarsPanel Stars;
	public Text Name_Text;
	public Text Power_Text;
	public Text Middle_Text;
	public Text Left_Text;
	public Text Right_Text;
	public Text Max_Level;
	public Text Level;
	public Image Rim_Image;
	public Sprite Potion_Rim_Sprite;
	public Sprite Normal_Rim_Sprite;
	public Text MiddleDesc_Text;
	public Text LeftDesc_Text;
	public Text RightDesc_Text;
	public Text AwakenRank_Text;
	
	public GameObject GuildDamageBonus_GO;
	public GameObject WorldDamageBonus_GO;
	public GameObject WorldSlayerParticle_GO;
	public GameObject GuildSlayerParticle_GO;
	public Image Class_Image;
	public Image Portrait_Image;
	public Image Middle_Image;
	public Image Left_Image;
	public Image Right_Image;
	public Button CardButton;


	public GameObject Starts_GO;
	public GameObject Stats_GO;
	public GameObject NoneCard_GO;
	public GameObject Disabled_GO;
	public GameObject CardInUse_GO;
	public GameObject CardReservedForPowerUP_GO;
	
	public GameObject HighlightBack_GO;
	public GameObject HighlightArrow_GO;

	public Color Health_Color;
	public Color Attack_Color;
	public Color Mana_Color;
	/// <summary>
	/// Set on each refresh that has a card, and used to tint the experience bar when ShowExpBar
	/// first creates it.
	/// </summary>
	private Color AffinityColor;


	public List<Image> ImagesToColorBasedOnAffinity = new List<Image>();
	/// <summary>
	/// Set by SetCardAsUninteractable and reapplied at the end of every refresh, so it outlasts the
	/// other state.
	/// </summary>
	private bool IsCardForcedUnInteractable;
	/// <summary>
	/// When this is set, clicks go only here and the default menu or panel handling is skipped.
	/// </summary>
	public System.Action<HeroCardUI> OnCardClicked;

	private void Update()
	{
	}
	public void Start() {
		RefreshCardAppearience();
	}

	protected override void OnCardChanged()
	{
		RefreshCardAppearience();
	}

	protected override void OnCardDataChanged()
	{
		RefreshCardAppearience();
	}

	/// <summary>
	/// Maps each stat to its inspector colour, with RECOVERY using Mana_Color; any other stat gets
	/// white.
	/// </summary>
	private Color GetStatColor(LegendaryGlobals.HERO_CARD_STAT stat){
		switch (stat)
		{
			case (LegendaryGlobals.HERO_CARD_STAT.HEALTH):
			return Health_Color;
			case (LegendaryGlobals.HERO_CARD_STAT.ATTACK):
			return Attack_Color;
			case (LegendaryGlobals.HERO_CARD_STAT.RECOVERY):
			return Mana_Color;
			default :
			return Color.white;
		}
	}

	/// <summary>
	/// The highlight flag stays on after this call; nothing in this class clears it.
	/// </summary>
	public void ShowHighlight() {
		IndicateCardHighlight = true;
		RefreshCardAppearience();
	}

	/// <summary>
	///  Refresh Card depends on applied properties;
	///  if there is also a request for indication if card is in use - check if card is a part of selected deck;
	///  set respective properties and image and interactibility of the card.
	/// </summary>
	public void RefreshCardAppearience(){
		// With no card assigned, the content section is skipped, but the overlay reset below still
		// runs.
		if (PlayerCard != null)
		{
			// A NONE card id shows the empty-slot object instead of stats and stars.
			if (PlayerCard.CardId != LegendaryGlobals.CARD_ID.NONE)
			{
				Stats_GO.SetActive(true);
				Starts_GO.SetActive(true);
				NoneCard_GO.SetActive(false);
				//Check if card is a potion
				if (PlayerCard.CardDefinition.IsPotion)
				{
					// Potions hide the stats block. The rim sprite is swapped only when a rim
					// image is wired.
					Stats_GO.SetActive(false);
					if (Rim_Image != null)
						Rim_Image.sprite = Potion_Rim_Sprite;
				}
				else
				{
					if (Rim_Image != null)
						Rim_Image.sprite = Normal_Rim_Sprite;
				}

				//Check for awakening - optional GameObject
				if (Awaken_GO != null){
					if (PlayerCard.AwakenRank > 0)
					{
						Awaken_GO.SetActive(true);
						AwakenRank_Text.text = PlayerCard.AwakenRank.ToString();
					}
					else
					{
						Awaken_GO.SetActive(false);
					}
				}

				//SLAYER Bonus
				GuildDamageBonus_GO.SetActive(false);
				// Both badges are reset first and then switched on if any passive is limited to
				// the WORLD or GUILD group, so a card can show both.
				WorldDamageBonus_GO.SetActive(false);
				foreach (CardSkillsDefinitions.PassiveSkillDefinition passive in PlayerCard.CardDefinition.PassiveSkills){
					if (passive.EventGroupTypeLimit == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD){
						WorldDamageBonus_GO.SetActive(true);
					} else if (passive.EventGroupTypeLimit == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD){
						GuildDamageBonus_GO.SetActive(true);
					}
				}
				// The particles follow the live checks against the current event and server year,
				// while the badges reflect only the skill limits.
				if (WorldSlayerParticle_GO != null) {
					WorldSlayerParticle_GO.SetActive(PlayerCard.CardDefinition.IsWorldSlayerBonusActive());
				}
				if (GuildSlayerParticle_GO != null) {
					GuildSlayerParticle_GO.SetActive(PlayerCard.CardDefinition.IsGuildSlayerBonusActive());
				}

				//Set stats
				if (Name_Text != null){
					Name_Text.text = Utils.GetLocalizedText("CardName", PlayerCard.CardDefinition.CardId.ToString(), null);
				}
				if (Power_Text != null){
					Power_Text.text = Utils.FormatToKilos((int)PlayerCard.TotalPower);
				}
				// The middle, left and right slots show the primary, secondary and tertiary stats
				// in CardDefinition's derived order, each with a matching colour, label and image.
				if (Middle_Text != null){
					Middle_Text.text = Utils.FormatToKilos(PlayerCard.GetStat(PlayerCard.CardDefinition.PrimaryStat));
					Middle_Text.color = GetStatColor(PlayerCard.CardDefinition.PrimaryStat);
					if (MiddleDesc_Text != null)
					{
						MiddleDesc_Text.text = Utils.GetLocalizedText("Stat", PlayerCard.CardDefinition.PrimaryStat.ToString(), null);
					}
				}
				if (Left_Text != null){
					Left_Text.text = Utils.FormatToKilos(PlayerCard.GetStat(PlayerCard.CardDefinition.SecondaryStat));
					Left_Text.color = GetStatColor(PlayerCard.CardDefinition.SecondaryStat);
					if (LeftDesc_Text != null)
					{
						LeftDesc_Text.text = Utils.GetLocalizedText("Stat", PlayerCard.CardDefinition.SecondaryStat.ToString(), null);
					}
				}
				if (Right_Text != null){
					Right_Text.text = Utils.FormatToKilos(PlayerCard.GetStat(PlayerCard.CardDefinition.TetriaryStat));
					Right_Text.color = GetStatColor(PlayerCard.CardDefinition.TetriaryStat);
					if (RightDesc_Text != null)
					{
						RightDesc_Text.text = Utils.GetLocalizedText("Stat", PlayerCard.CardDefinition.TetriaryStat.ToString(), null);
					}
				}

				//SETUP IMage for stats
				if (Middle_Image != null)
				{
					Middle_Image.sprite = AssetManager.instance.ImageManager.GetStatImage(PlayerCard.CardDefinition.PrimaryStat);
				}
				if (Left_Image != null)
				{
					Left_Image.sprite = AssetManager.instance.ImageManager.GetStatImage(PlayerCard.CardDefinition.SecondaryStat);
				}
				if (Right_Image != null)
				{
					Right_Image.sprite = AssetManager.instance.ImageManager.GetStatImage(PlayerCard.CardDefinition.TetriaryStat);
				}

				if (Max_Level != null){
					Max_Level.text = PlayerCard.MaxLevel.ToString();
				}
				if (Level != null){
					Level.text = PlayerCard.Level.ToString();
				}

				Portrait_Image.sprite = PlayerCard.CardUIData.Portrait;
				RefreshExpBar();
				AffinityColor = Utils.GetColorByToken(PlayerCard.CardDefinition.Affinity, true);

				//Stars
				if (Stars != null){
					// Setup takes the current rarity first and the maximum second.
					Stars.Setup ((int)PlayerCard.Rarity, (int)PlayerCard.CardDefinition.RarityMax);
				}

				foreach (Image img in ImagesToColorBasedOnAffinity){
					if (img != null){
						img.color = AffinityColor;
					}
				}
			}
			else
			{
				Stats_GO.SetActive(false);
				Starts_GO.SetActive(false);
				NoneCard_GO.SetActive(true);
			}
		}

		// Overlays and interactivity are reset before the flags are checked, so each refresh
		// starts from an enabled, unmarked card.
		if (Disabled_GO != null){
			Disabled_GO.SetActive(false);
		}

		CardReservedForPowerUP_GO.SetActive(false);
		CardInUse_GO.SetActive(false);
		CardButton.interactable = true;

		// The active-deck check takes precedence, and the any-deck check runs only when
		// IndicateIfCardIsInDeck is false. Both call into PlayerCard, so these flags need a card
		// to be assigned.
		if (IndicateIfCardIsInDeck){
			if (PlayerCard.IsCardUsedInActivePlayerDeck()){
				if (Disabled_GO != null){
					Disabled_GO.SetActive(true);
				}
				CardInUse_GO.SetActive(true);
				CardButton.interactable = false;
			}
		} else if (IndicateIfCardIsInAnyDeck){
			if (PlayerCard.IsCardUsedInAnyPlayerDeck()){
				if (Disabled_GO != null){
					Disabled_GO.SetActive(true);
				}
				CardInUse_GO.SetActive(true);
				CardButton.interactable = false;
			}
		}

		// Reservation is checked after the deck checks and can disable the card on its own.
		if (IsCardReservedForPowerUp){
			if (Disabled_GO != null){
				Disabled_GO.SetActive(true);
			}
			CardReservedForPowerUP_GO.SetActive(true);
			CardButton.interactable = false;
		}

		if (HighlightBack_GO != null){
			HighlightBack_GO.SetActive(IndicateCardHighlight);
		}

		if (HighlightArrow_GO != null){
			HighlightArrow_GO.SetActive(IndicateCardHighlight);
		}


		// Applied last, so a forced lock overrides every earlier setting of interactable.
		if (IsCardForcedUnInteractable){
			CardButton.interactable = false;
		}
	}

	/// <summary>
	/// Shows or hides the containers of the three stat images.
	/// </summary>
	public void ShowAllStats(bool show = true){
		Middle_Image.transform.parent.gameObject.SetActive(show);
		Left_Image.transform.parent.gameObject.SetActive(show);
		Right_Image.transform.parent.gameObject.SetActive(show);
	}
	public void ShowStars(bool show){
		Stars.gameObject.SetActive(show);
	}
	/// <summary>
	/// The bar is created from the prefab only on the first call and tinted with AffinityColor from
	/// the last refresh; later calls reuse it and only update its values and visibility.
	/// </summary>
	public void ShowExpBar(bool _show){
		if (ExpBar == null){
			GameObject expGO = Utils.CreateGameObject(HeroExpBarPrefab, ExpBarParent_GO.transform, false, true, false);
			ExpBar = expGO.GetComponent<EnergyBar>();
			expGO.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().spriteBarColor = AffinityColor;
		}
		RefreshExpBar();
		ExpBarParent_GO.SetActive(_show);
	}

	/// <summary>
	/// Does nothing until ShowExpBar has created the bar. It then sets the current value and
	/// maximum from the card's experience deltas.
	/// </summary>
	private void RefreshExpBar() {
		if (ExpBar != null) {
			ExpBar.SetValueCurrent(PlayerCard.GetExpAmountDelta());
			ExpBar.SetValueMax(PlayerCard.GetExpNeededForNextLevelDelta());
		}
	}

	/// <summary>
	/// Updates the button at once and stores the flag so that later refreshes keep it.
	/// </summary>
	public void SetCardAsUninteractable(bool uninteractable = true){
		IsCardForcedUnInteractable = uninteractable;
		CardButton.interactable = !IsCardForcedUnInteractable;
	}

	/// <summary>
	/// Without a callback, the main menu handles the click when one exists; otherwise the info
	/// panel opens over the active panel, but only for cards whose id is not NONE.
	/// </summary>
	public void CardClicked(){
		Debug.Log("cardClicked");
		if (OnCardClicked == null){
			Debug.Log("OnCardClicked is Null");
			if (MainMenuManager.instance != null){
				MainMenuManager.instance.CardClicked (this.PlayerCard);
			} else {
				if (PlayerCard.CardId != LegendaryGlobals.CARD_ID.NONE){
						ImmortalUIManager.instance.CardInfoPanel.SetupPanel(this.PlayerCard, true);
						ImmortalUIManager.instance.CardInfoPanel.ShowPanel(ImmortalUIManager.instance.ActivePanel);
				}
			}
		} else {
			Debug.Log("OnCardClicked is not null :" + OnCardClicked.GetInvocationList().Length.ToString());
			OnCardClicked.Invoke(this);
		}
	}
}

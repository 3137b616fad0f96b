/*
 * Runs the screen for powering up one hero card: a before card, an after card, and a row of up to
 * six cards chosen to be consumed. Adding or removing a consumed card adds or subtracts its XP and
 * affinity yield, and the after card shows the card's starting XP plus both totals. The power-up
 * button sends the target UID and the consumed UIDs to the server. On success the consumed cards
 * are removed from the player and a fortune favor offer is shown. Its result is added to the
 * card's XP before the panel backs out. SetupPanel must run first, since every later step reads
 * the cards and base XP it sets.
 */
using DG.Tweening;
using JetBrains.Annotations;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpPanel : MenuPanel {

	public Text XPBonus_Text;
	public Text AffinityBonus_Text;
	public GameObject CardsToConsume_GO;

	public HeroCardMediumUI Before_Card;
	public HeroCardMediumUI After_Card;

	public GameObject BeforeCardPlace_GO;
	public GameObject AfterCardPlace_GO;

	public FortuneFavorOffer FortuneFavorOffer;

	public GameObject BonusAddedEffectPrefab;
	public GameObject BonusAddedEffect_GO;

	public Text FortuneBonus_Text;
	public DOTweenAnimation AddBonusEffect_Tween;
	public CardsScrollController Scroller;


	/// <summary>
	/// Cards placed in the consume row. They are kept in step with HiddenCardsToPowerUpList, which
	/// holds the scroller cells reserved for them, so a removal can release the matching cell.
	/// </summary>
	PlayerCards CardsAddedToPowerUp = new PlayerCards();
	List<CardCell_Data> HiddenCardsToPowerUpList = new List<CardCell_Data>();

	PlayerCards.PlayerCard CardToUpgrade;
	/// <summary>
	/// The target card's XP when SetupPanel ran. It is the fixed base for every preview sum, so
	/// adding and removing cards never compounds.
	/// </summary>
	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CardTotalExp = 0;
	public Button PowerUpButton;

	public GameObject TutorialPowerUp_GO;
	public GameObject TutorialArrowPowerUp_GO;



	private const int MAX_POWER_UP_CARDS = 6;

	/// <summary>
	/// Reset in SetupPanel, increased by the server's expGained, and passed on to the fortune favor
	/// offer.
	/// </summary>
	public int TotalExpGained;

	// Use this for initialization
	void Start () {
		
	}

	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt bonusXP;
	/// <summary>
	/// The setter also refreshes the label, which is shown only while the bonus is positive and is
	/// prefixed with "+".
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt BonusXP {
		get
		{
			return bonusXP;
		}
		set
		{
			bonusXP = value;
			XPBonus_Text.gameObject.SetActive(BonusXP > 0);
			XPBonus_Text.text = "+" + BonusXP.ToString(Utils.MyStringFormat) + "XP";
		}
	}

	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt affinityBonusXP;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt AffinityBonusXP
	{
		get
		{
			return affinityBonusXP;
		}
		set
		{
			affinityBonusXP = value;
			AffinityBonus_Text.gameObject.SetActive(AffinityBonusXP > 0);
			AffinityBonus_Text.text = "+" + AffinityBonusXP.ToString(Utils.MyStringFormat) + " AFFINITY BONUS";
		}
	}

	/// <summary>
	/// Rebuilds both preview cards from the prefab, clears earlier consume thumbnails, and zeroes
	/// the bonuses. The button stays disabled until a card is added.
	/// </summary>
	public void SetupPanel(PlayerCards.PlayerCard _cardToUpgrade)
	{
		CardToUpgrade = _cardToUpgrade;

		PowerUpButton.interactable = false;

		Utils.DestroyAllChildren(CardsToConsume_GO.transform);
		Utils.DestroyAllChildren(BeforeCardPlace_GO.transform);
		Utils.DestroyAllChildren(AfterCardPlace_GO.transform);

		Before_Card = Utils.CreateGameObject<HeroCardMediumUI>(AssetManager.instance.Prefab_HeroCardMediumUI, BeforeCardPlace_GO.transform, false, false);
		After_Card = Utils.CreateGameObject<HeroCardMediumUI>(AssetManager.instance.Prefab_HeroCardMediumUI, AfterCardPlace_GO.transform, false, false);

		After_Card.SetCardAsUninteractable(true);
		Before_Card.SetCardAsUninteractable(true);
	
		Before_Card.PlayerCard = CardToUpgrade;
		CardTotalExp = CardToUpgrade.Exp;
		// A new PlayerCard is built from the target's fields, so the preview XP written to
		// After_Card never touches Before_Card's card.
		After_Card.PlayerCard = new PlayerCards.PlayerCard(CardToUpgrade.CardUID, CardToUpgrade.CardId.ToString(),(int)CardToUpgrade.Rarity, (int)CardToUpgrade.Exp,(int)CardToUpgrade.AwakenRank);

		TotalExpGained = 0;
		BonusXP = 0;
		AffinityBonusXP = 0;
		AffinityBonus_Text.color = Utils.GetColorByToken(Before_Card.PlayerCard.CardDefinition.Affinity, true);
		After_Card.ShowExpBar(true);
		Before_Card.ShowExpBar(true);

		TutorialPowerUp_GO.SetActive(false);
		TutorialArrowPowerUp_GO.SetActive(false);
	}

	

	public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
	{
		// Respawns the card list into the scroller for the target card as the panel fades out.
		AllCardsPanel.SpawnCardsEnhanced(Scroller, false, true, false, CardToUpgrade,true);
		base.OnFadeOutStarted(panelWeFadeFrom);
	}

	/// <summary>
	/// Clears both consume lists and marks the finish-power-up and click-to-consume tutorial steps
	/// as failed if they are still open. OnFortuneFavorResults also ends here after a completed
	/// power up.
	/// </summary>
	public override void BackButton_Clicked()
	{
		Debug.Log("PowerUp Panel klika na na back");
		HiddenCardsToPowerUpList.Clear();

		MainMenuManager.instance.MenuState = MainMenuManager.MENU_STATE.NORMAL;
		CardsAddedToPowerUp.CardsList.Clear();

		

		if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_POWER_UP).IsAvailable)
		{
			TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_POWER_UP).MarkAsFailed();
		}

		if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_CONSUME).IsAvailable)
		{
			TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_CONSUME).MarkAsFailed();
		}


		base.BackButton_Clicked();
	}

	/// <summary>
	/// Removes a thumbnail from the consume row. It subtracts the same two yields AddCardToPowerUp
	/// added, using the same calls against the same target. For example, base 1000 with one card
	/// giving 200 and 50 previews 1250, and removing it returns 1000.
	/// </summary>
	public void OnCardInPowerUpPanelClicked(HeroCardUI _card)
	{
		Debug.Log("On Card in power up clicked" + _card.PlayerCard.CardId.ToString());
		AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.SLOT_TICK);

		_card.gameObject.SetActive(false);

		CardCell_Data hiddenCardData = null;
		// Matches the reserved cell by reference to the same PlayerCard object that
		// AddCardToPowerUp stored.
		foreach (CardCell_Data cardData in HiddenCardsToPowerUpList)
		{
			if (cardData.PlayerCard == _card.PlayerCard)
			{
				hiddenCardData = cardData;
			}
		}



		BonusXP -= _card.PlayerCard.GetAmountOfExpGivenWhenConsumed(Before_Card.PlayerCard, true);
		AffinityBonusXP -= _card.PlayerCard.GetAmountOfExpGivenWhenConsumed(Before_Card.PlayerCard,false, true);
		After_Card.PlayerCard.Exp = CardTotalExp + BonusXP + AffinityBonusXP;

		

		hiddenCardData.SetCardReservedForPowerUp(false);
		HiddenCardsToPowerUpList.Remove(hiddenCardData);

		CardsAddedToPowerUp.CardsList.Remove(_card.PlayerCard);
		Destroy(_card.gameObject);
		// Power up stays enabled only while at least one card remains to consume.
		PowerUpButton.interactable = CardsAddedToPowerUp.CardsList.Count > 0;
	}

	/// <summary>
	/// Silently does nothing once six cards are queued. Otherwise it reserves the scroller cell and
	/// adds a small clickable thumbnail, whose click removes it again. It then adds the card's
	/// yields to the preview.
	/// </summary>
	public void AddCardToPowerUp(CardCell_Data _heroCardToAdd)
	{
		if (CardsAddedToPowerUp.CardsList.Count < MAX_POWER_UP_CARDS)
		{
			AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.SLOT_TICK);

			_heroCardToAdd.SetCardReservedForPowerUp(true);
			HiddenCardsToPowerUpList.Add(_heroCardToAdd);

			HeroCardMediumUI newCard = Utils.CreateGameObject(AssetManager.instance.Prefab_HeroCardMediumUI, CardsToConsume_GO.transform, false, true).GetComponent<HeroCardMediumUI>();

			newCard.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
			newCard.PlayerCard = _heroCardToAdd.PlayerCard;
			newCard.OnCardClicked += OnCardInPowerUpPanelClicked;
			
			CardsAddedToPowerUp.CardsList.Add(newCard.PlayerCard);
			
			BonusXP += _heroCardToAdd.PlayerCard.GetAmountOfExpGivenWhenConsumed(Before_Card.PlayerCard, true);
			AffinityBonusXP += _heroCardToAdd.PlayerCard.GetAmountOfExpGivenWhenConsumed(Before_Card.PlayerCard,false,true);
			After_Card.PlayerCard.Exp = CardTotalExp + BonusXP + AffinityBonusXP;
			Debug.Log("Pridavam EXPU karte: (" + BonusXP.ToString() + ")+("+AffinityBonusXP.ToString() +") = "+(BonusXP + AffinityBonusXP).ToString());

			PowerUpButton.interactable = true;

			if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_CONSUME).IsAvailable)
			{
				Debug.Log("Ok Takze Click on consume je finished");
				TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_CONSUME).MarkAsFinished();

				// The highlight is cleared and both change events fire so the highlighted cell
				// redraws without its tutorial marker.
				_heroCardToAdd.IndicateCardHighlight = false;
				_heroCardToAdd.PlayerCard.DataChanged.Invoke();
				_heroCardToAdd.DataChanged.Invoke();
				

				TutorialManager.instance.CheckToShowTutorialMessage();
				
			}

			if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_POWER_UP).IsAvailable)
			{
				Debug.Log("Ok Takze FINISH_POWER_UP je available, ukazuju ho ");
				TutorialPowerUp_GO.SetActive(true);
				TutorialArrowPowerUp_GO.SetActive(true);

			}
		}
	}

	/// <summary>
	/// Shows the loading screen, which OnCardPowerUpped hides. It sends the target UID with six
	/// consumed-card slots that match MAX_POWER_UP_CARDS. With two cards queued, only the first and
	/// second slots are filled and the other four stay empty strings.
	/// </summary>
	public void PowerUpButton_Clicked()
	{
		ImmortalUIManager.instance.LoadingScreen.Show();
		string firstUID = string.Empty;
		string secondUID = string.Empty;
		string thirdUID = string.Empty;
		string fourthUID = string.Empty;
		string fifthUID = string.Empty;
		string sixthUID = string.Empty;
		
		if (CardsAddedToPowerUp.CardsList.Count > 0)
		{
			firstUID = CardsAddedToPowerUp.CardsList[0].CardUID;
		}
		if (CardsAddedToPowerUp.CardsList.Count > 1)
		{
			secondUID = CardsAddedToPowerUp.CardsList[1].CardUID;
		}
		if (CardsAddedToPowerUp.CardsList.Count > 2)
		{
			thirdUID = CardsAddedToPowerUp.CardsList[2].CardUID;
		}
		if (CardsAddedToPowerUp.CardsList.Count > 3)
		{
			fourthUID = CardsAddedToPowerUp.CardsList[3].CardUID;
		}
		if (CardsAddedToPowerUp.CardsList.Count > 4)
		{
			fifthUID = CardsAddedToPowerUp.CardsList[4].CardUID;
		}
		if (CardsAddedToPowerUp.CardsList.Count > 5)
		{
			sixthUID = CardsAddedToPowerUp.CardsList[5].CardUID;
		}

		GameSparksManager.instance.PowerUpCard(Before_Card.PlayerCard.CardUID, firstUID, secondUID, thirdUID, fourthUID, fifthUID, sixthUID, OnCardPowerUpped);

		// The tutorial step is marked finished as soon as the request is sent, before the server
		// replies.
		if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_POWER_UP).IsAvailable)
		{
			TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_POWER_UP).MarkAsFinished();
		}
	}

	/// <summary>
	/// Consumed cards are removed from the player only when result is true. In both cases the queue
	/// is cleared and the fortune favor offer is still shown, with the running TotalExpGained and
	/// the server's bonusAmount.
	/// </summary>
	void OnCardPowerUpped(bool result, int expGained, int bonusAmount)
	{
		Debug.Log("Card Power Upped!Server values - exptGained: "+expGained+" bonusAmount: "+bonusAmount.ToString());
		ImmortalUIManager.instance.LoadingScreen.Hide();

		if (result)
		{
			TotalExpGained += expGained;

			foreach(PlayerCards.PlayerCard playerCard in CardsAddedToPowerUp.CardsList)
			{
				GameInfoManager.instance.RemoveCardFromPlayer(playerCard);
			}
			
		}
		else
		{
			Debug.LogError("ERRROR when power uping cards!: " + result);
		}
		CardsAddedToPowerUp.CardsList.Clear();


		FortuneFavorOffer.Show(Before_Card.PlayerCard.CardUID, TotalExpGained,bonusAmount, OnFortuneFavorResults);
	}

	/// <summary>
	/// Adds the final XP from the offer to the target card and shows the power-up effect. It then
	/// leaves the panel through BackButton_Clicked.
	/// </summary>
	void OnFortuneFavorResults(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt totalExp)
	{
		Debug.Log("ukazuju powerup Effekt, kde karte pridavam : " + totalExp.ToString() +" expu");
		Utils.CreateGameObject<CardPowerUpEffectUI>(AssetManager.instance.PowerUpEffectUIPrefab, ImmortalUIManager.instance.FrontContentParent.transform, false).Setup(Before_Card.PlayerCard, totalExp);

		Before_Card.PlayerCard.Exp += totalExp;
		Debug.Log("vysledna karta ma celkem expu : " + totalExp.ToString());
		BackButton_Clicked();
	}

	/// <summary>
	/// Spawns one bonus effect under BonusAddedEffect_GO each time it is called.
	/// </summary>
	public void BonusExpEffectFinieshed()
	{

		Utils.CreateGameObject(BonusAddedEffectPrefab, BonusAddedEffect_GO.transform, false, true);
	}

	public void PowerUpHelp_Clicked()
	{
		AssetManager.instance.SpawnPromptWindow(null, Utils.GetLocalizedText(string.Empty, "PowerUp_Help"));
	}
}

/*
 * Shows a player's decks of one deck set as swipeable panels, each with five card slots. LoadDecks
 * records whose decks are shown and picks the starting index. For the player's own decks that is
 * the stored active index; for anyone else it is forceIndex. It then writes the name and power and
 * calls RefreshPanel, which builds or refills one DeckPanel per deck. Swiping updates the labels
 * and, only for the player's own decks, stores the new active index. AllDecks and DeckPlaces
 * follow the same indices as Decks.DecksList.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class DecksListUI : MonoBehaviour 
{
	private PlayerDataExtended PlayerExtendedInfo;
	public Decks.DECK_SET DeckSet;

	public GameObject Prefab_DeckPanelPrefab;
	public GameObject Prefab_EmptyCardInDeckPrefab;

	public List<GameObject> DeckPlaces = new List<GameObject>();
	public List<DeckPanel> AllDecks = new List<DeckPanel>();

	public Text DeckName_Text;
	public Text DeckTotalPower_Text;
	public SwipePanel DeckSwipePanel;

	private bool Initialized;
	/// <summary>
	/// When true, every card spawned by later refreshes is made uninteractable; it is reset on each
	/// LoadDecks call.
	/// </summary>
	private ObscuredBool SetDecksAsUninteractable = false;
	/// <summary>
	/// True only when the shown data is the local player's own. It decides whether a swipe saves
	/// the active index.
	/// </summary>
	private bool EditingMyDeck;

	public void Start()
	{
		if(!Initialized)
		{
			// If player data has not loaded yet, waits for the loaded event instead; Initialized
			// limits this to once per component.
			if(GameInfoManager.instance.PlayerInfo.PlayerDataExtended==null)
			{
				GameInfoManager.instance.OnAllDataFromGSLoaded += Listen;
			}
			else
			{
				Listen();
			}
			Initialized = true;
		}
	}
	private void Listen()
	{
	}
	public void OnDestroy()
	{
		GameInfoManager.instance.OnAllDataFromGSLoaded -= Listen;
	}
	public void OnEnable()
	{
		DeckSwipePanel.OnSwipeFinished += OnDeckSwiped;
	}
	public void OnDisable()
	{
		DeckSwipePanel.OnSwipeFinished -= OnDeckSwiped;
	}

	public Deck GetActiveDeck()
	{
		// Relies on AllDecks already holding a panel at the swipe panel's ActiveIndex.
		return AllDecks[DeckSwipePanel.ActiveIndex].OwnerDeck;
    }
	public void LoadDecks(PlayerDataExtended playerExtendedInfo, bool setDecksAsUninteractable = false, int forceIndex = 0)
	{
		// A reference comparison, so only the very PlayerDataExtended instance held by
		// GameInfoManager counts as the player's own.
		EditingMyDeck = playerExtendedInfo == GameInfoManager.instance.PlayerInfo.PlayerDataExtended;
        SetDecksAsUninteractable = setDecksAsUninteractable;
		PlayerExtendedInfo = playerExtendedInfo;
        
        if (EditingMyDeck)
        {
            DeckSwipePanel.ActiveIndex = PlayerExtendedInfo.Decks.GetActiveDeckIndex(DeckSet);            
        }
        else
        {
            DeckSwipePanel.ActiveIndex = forceIndex;
        }        

        DeckName_Text.text = PlayerExtendedInfo.Decks.DecksList[DeckSwipePanel.ActiveIndex].DeckName;
		if(DeckTotalPower_Text!=null)
		{
			// Power is computed in the event context that Deck.GetEventTypeForDeck gives for this
			// deck set.
			DeckTotalPower_Text.text = Utils.GetLocalizedText("Term","Power") + " " + PlayerExtendedInfo.Decks.DecksList[DeckSwipePanel.ActiveIndex].DeckCards.GetTotalPowerAfterBonuses(Deck.GetEventTypeForDeck(DeckSet)).ToString(Utils.MyStringFormat);
		}
		RefreshPanel();
	}
	private void OnDeckSwiped(SwipePanel.SWIPE_DIRECTION _direciton)
	{
        Debug.Log(DeckSwipePanel.ActiveIndex.ToString() + _direciton + " index: " + DeckSwipePanel.ActiveIndex);
       if(EditingMyDeck)
       {
            PlayerExtendedInfo.Decks.SetActiveDeckIndex(DeckSet, DeckSwipePanel.ActiveIndex);
        }
		DeckName_Text.text = PlayerExtendedInfo.Decks.DecksList[DeckSwipePanel.ActiveIndex].DeckName;
		if(DeckTotalPower_Text!=null)
		{
			DeckTotalPower_Text.text = Utils.GetLocalizedText("Term","Power") + " " + PlayerExtendedInfo.Decks.DecksList[DeckSwipePanel.ActiveIndex].DeckCards.GetTotalPowerAfterBonuses(Deck.GetEventTypeForDeck(DeckSet)).ToString(Utils.MyStringFormat);
		}
	}
	public void RefreshPanel()
	{
		// If RefreshPanel runs before any LoadDecks, it falls back to the local player's data.
		// LoadDecks itself ends in RefreshPanel, so on this path the decks are filled once inside
		// LoadDecks and again by the loop below.
		if(PlayerExtendedInfo==null)
		{
			Debug.Log("playerextinfo je null");
			LoadDecks(GameInfoManager.instance.PlayerInfo.PlayerDataExtended);
		}
		for(int i = 0; i < PlayerExtendedInfo.Decks.DecksList.Count; i++)
		{

                SpawnCardsForDeck(i);
		}
	}

	private void SpawnCardsForDeck(int deckIndex)
	{
		// Panels are made lazily: a deck index with no panel yet gets one under the matching
		// DeckPlaces entry, bound to that deck. Existing panels are reused and keep their
		// OwnerDeck. DeckPlaces needs at least as many entries as there are decks.
		if(AllDecks.Count<=deckIndex)
		{
			DeckPanel deckPanel = Utils.CreateGameObject(Prefab_DeckPanelPrefab, DeckPlaces[deckIndex].transform, false, true, false).GetComponent<DeckPanel>();
			deckPanel.OwnerDeck = PlayerExtendedInfo.Decks.DecksList[deckIndex];
			AllDecks.Add(deckPanel);
		}

		// Called from RefreshPanel's loop, the index is always below DecksList.Count, so this
		// branch is taken; the else branch fills the slots with empty placeholder cards.
		if(PlayerExtendedInfo.Decks.DecksList.Count>deckIndex)
		{
			AllDecks[deckIndex].ClearPanel();
			// Each deck fills exactly five slots, so CardPlaces_GO and CardsList need at least
			// five entries.
			for(int j = 0; j < 5; j++)
			{
				HeroCardMediumUI card = Utils.CreateGameObject(AssetManager.instance.Prefab_HeroCardMediumUI, AllDecks[deckIndex].CardPlaces_GO[j].transform, false, true, false).GetComponent<HeroCardMediumUI>();
				card.PlayerCard = PlayerExtendedInfo.Decks.DecksList[deckIndex].DeckCards.CardsList[j];
				if(SetDecksAsUninteractable)
				{
						card.SetCardAsUninteractable(true);
				}
				// The tutorial highlight goes only on the first slot, only while the EQUIP_CARD
				// step is available and only for the local player's decks.
				if(TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.EQUIP_CARD).IsAvailable && j==0 && PlayerExtendedInfo == GameInfoManager.instance.PlayerInfo.PlayerDataExtended)
				{
					card.ShowHighlight();
				}
				AllDecks[deckIndex].CardsInDeck.Add(card);
			}
		}
		else
		{
			Debug.LogWarning("DOPLN PRVNI DECKY DO PF stringu jinak to bude delat bordel!");
			AllDecks[deckIndex].ClearPanel();


			for(int j = 0; j < 5; j++)
			{
				HeroCardMediumUI card2 = Utils.CreateGameObject(Prefab_EmptyCardInDeckPrefab, AllDecks[deckIndex].CardPlaces_GO[j].transform, false, true, false).GetComponent<HeroCardMediumUI>();
			}


		}

	}

}

/*
 * Holds one named five-slot card deck built from card UIDs looked up in the owner's PlayerCards,
 * and maps between deck sets and event group types. The constructor fills the slots in order.
 * Either ChangeCard overload swaps a slot and raises OnCardInDeckChanged, which Decks relays to
 * its own listeners. SaveDeckToGS sends the five slot UIDs with the deck id and name to
 * GameSparksManager.
 */
using System;

public class Deck : Object
{
    public int DeckID;

    public string DeckName;

    public PlayerCards DeckCards = new PlayerCards();

    /// <summary>
    /// Raised after every ChangeCard call, whether or not a slot actually changed; Decks.AddDeck
    /// subscribes to it.
    /// </summary>
    public Action OnCardInDeckChanged;

    public Deck(int _deckID, string _deckName, string _card1UID, string _card2UID, string _card3UID, string _card4UID, string _card5UID, PlayerCards _ownersPlayercards)
    {
        // Subscribes this deck to the game-wide card removal event; OnDestroy removes the handler.
        GameInfoManager.instance.OnCardRemovedFromPlayer += OnCardRemovedFromPlayer;

        DeckID = _deckID;
        DeckName = _deckName;

        // Slots are filled in order, and an empty UID gets a new card built with an empty string
        // and "NONE", so the list always holds five entries and indices 0 to 4 stay valid.
        if (_card1UID != string.Empty)
        {
            DeckCards.CardsList.Add(_ownersPlayercards.GetCard(_card1UID));
        }
        else
        {
            DeckCards.CardsList.Add(new PlayerCards.PlayerCard(string.Empty, "NONE", 0, 0, 0));
        }

        if (_card2UID != string.Empty)
        {
            DeckCards.CardsList.Add(_ownersPlayercards.GetCard(_card2UID));
        }
        else
        {
            DeckCards.CardsList.Add(new PlayerCards.PlayerCard(string.Empty, "NONE", 0, 0, 0));
        }

        if (_card3UID != string.Empty)
        {
            DeckCards.CardsList.Add(_ownersPlayercards.GetCard(_card3UID));
        }
        else
        {
            DeckCards.CardsList.Add(new PlayerCards.PlayerCard(string.Empty, "NONE", 0, 0, 0));
        }

        if (_card4UID != string.Empty)
        {
            DeckCards.CardsList.Add(_ownersPlayercards.GetCard(_card4UID));
        }
        else
        {
            DeckCards.CardsList.Add(new PlayerCards.PlayerCard(string.Empty, "NONE", 0, 0, 0));
        }

        if (_card5UID != string.Empty)
        {
            DeckCards.CardsList.Add(_ownersPlayercards.GetCard(_card5UID));
        }
        else
        {
            DeckCards.CardsList.Add(new PlayerCards.PlayerCard(string.Empty, "NONE", 0, 0, 0));
        }
    }

    private void OnCardRemovedFromPlayer()
    {

    }
    /// <summary>
    /// GUILD and WORLD map to the matching deck set; NONE and any other value fall back to MAIN.
    /// </summary>
    public static Decks.DECK_SET GetDeckTypeForEvent(LegendaryGlobals.EVENT_GROUP_TYPE evenType)
    {
        if (evenType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD)
        {
            return Decks.DECK_SET.GUILD;
        }
        else if(evenType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD)
        {
            return Decks.DECK_SET.WORLD;
        }
        else if(evenType == LegendaryGlobals.EVENT_GROUP_TYPE.NONE)
        {
            return Decks.DECK_SET.MAIN;
        }

        return Decks.DECK_SET.MAIN;
    }

    /// <summary>
    /// Inverse of GetDeckTypeForEvent: MAIN and any unmatched set give NONE.
    /// </summary>
    public static LegendaryGlobals.EVENT_GROUP_TYPE GetEventTypeForDeck(Decks.DECK_SET deckSet)
    {
        if (deckSet == Decks.DECK_SET.GUILD)
        {
            return LegendaryGlobals.EVENT_GROUP_TYPE.GUILD;
        }
        else if(deckSet == Decks.DECK_SET.WORLD)
        {
            return LegendaryGlobals.EVENT_GROUP_TYPE.WORLD;
        }
        else if(deckSet == Decks.DECK_SET.MAIN)
        {
            return LegendaryGlobals.EVENT_GROUP_TYPE.NONE;
        }

        return LegendaryGlobals.EVENT_GROUP_TYPE.NONE;
    }
    

    public void ChangeCard(PlayerCards.PlayerCard _newCard, PlayerCards.PlayerCard _cardToReplace)
    {
        // Every slot equal to _cardToReplace is replaced, so a card held in two slots changes in
        // both; no match leaves the deck as it was but still raises the event.
        for (int i = 0; i < DeckCards.CardsList.Count; i++)
        {
            if (DeckCards.CardsList[i] == _cardToReplace)
            {
                DeckCards.CardsList[i] = _newCard;
            }
        }

        UnityEngine.Debug.Log("Card changed in deck : " + DeckName);

        if (OnCardInDeckChanged != null)
        {
            OnCardInDeckChanged();
        }
    }

    public void ChangeCard(PlayerCards.PlayerCard _newCard, int _placeIndex)
    {
        // For a constructed deck the index must be 0 to 4; an index outside the list's range makes
        // the List indexer throw ArgumentOutOfRangeException.
        DeckCards.CardsList[_placeIndex] = _newCard;

        UnityEngine.Debug.Log("Card changed in deck : " + DeckName);

        if (OnCardInDeckChanged != null)
        {
            OnCardInDeckChanged();
        }
    }

    public void SaveDeckToGS(Action<bool> _OnDeckSaved = null)
    {
        // Reads slots 0 to 4 directly, relying on the five-slot layout the constructor builds.
        GameSparksManager.instance.SavePlayerDeck(DeckID, DeckName,
            DeckCards.CardsList[0].CardUID, DeckCards.CardsList[1].CardUID, DeckCards.CardsList[2].CardUID, DeckCards.CardsList[3].CardUID, DeckCards.CardsList[4].CardUID, _OnDeckSaved);
    }

    private void OnDestroy()
    {
        GameInfoManager.instance.OnCardRemovedFromPlayer -= OnCardRemovedFromPlayer;
    }
}

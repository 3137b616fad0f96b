/*
 * Keeps a player's decks, relays card changes in any of them through one event, and uses
 * PlayerPrefs to remember which deck is active for each deck set.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System;

public class Decks
{
  

    public List<Deck> DecksList = new List<Deck>();

    public Action OnCardInAnyDeckChanged;

    public void SetActiveDeckIndex(DECK_SET deckSet,int deckIndex)
    {
        // Only the local player's own Decks object stores the choice; the key is the set name
        // appended to ActiveDeckIndex, e.g. ActiveDeckIndexWORLD.
        if (this== GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks)
        {
            PlayerPrefs.SetInt("ActiveDeckIndex" + deckSet.ToString(), deckIndex);
        }
    }

    public int GetActiveDeckIndex(DECK_SET deckSet)
    {
        if (this == GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks)
        {

            // PlayerPrefs returns 0 when nothing was saved, so the first deck is the default; any
            // other Decks instance also gets 0.
            return PlayerPrefs.GetInt("ActiveDeckIndex" + deckSet);
        }

        return 0;
    }

    


    public void AddDeck(int _deckID, string _deckName, string _card1UID, string _card2UID, string _card3UID, string _card4UID, string _card5UID, PlayerCards _ownereCards)
    {
       Deck thisDeck= new Deck(_deckID, _deckName, _card1UID, _card2UID, _card3UID, _card4UID, _card5UID, _ownereCards);

       DecksList.Add(thisDeck);

       thisDeck.OnCardInDeckChanged += OnCardInDeckChanged;

    }

    private void OnCardInDeckChanged()
    {
        if(OnCardInAnyDeckChanged!=null)
        {
            OnCardInAnyDeckChanged();
        }
    }
    public enum DECK_SET
    {
        MAIN,
        WORLD,
        GUILD
    }

    public Deck GetActiveDeck(DECK_SET deckSet)
    {
        // A saved index at or beyond the deck count makes the list indexer throw.
        return  DecksList[GetActiveDeckIndex(deckSet)];
    }
}

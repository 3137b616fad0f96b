/*
 * Base for card views: it holds the display flags and the assigned player card, and relays card
 * swaps and card data changes to overridable hooks. The setter moves the DataChanged subscription
 * from the old card to the new one, subscribing only when the new card has a definition, and calls
 * OnCardChanged even when the card is set to null.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroCardUI : MonoBehaviour {
    public bool IndicateIfCardIsInDeck;
    public bool IndicateIfCardIsInAnyDeck;
    public bool IsCardReservedForPowerUp;
    public bool IndicateCardHighlight;

    //GETTING AND SETTING AND NOTIFYING PEOPLE;
    private PlayerCards.PlayerCard playerCard;
    public PlayerCards.PlayerCard PlayerCard {
        get{
            return playerCard;
        }
        set {
            if (playerCard != null){
                if (playerCard.DataChanged != null){
                    playerCard.DataChanged -= OnCardDataChanged;
                }
            }
            playerCard = value;
            if (playerCard != null){
                if (playerCard.CardDefinition != null){
                    playerCard.DataChanged += OnCardDataChanged;
                }
            }
            this.OnCardChanged();
        }
    }
    /// <summary>
    /// Unsubscribes so the card's event no longer refers to the destroyed view.
    /// </summary>
    public void OnDestroy(){
        if (this.PlayerCard != null){
            this.PlayerCard.DataChanged -= OnCardDataChanged;
        }
    }

    protected virtual void OnCardDataChanged(){

    }

    protected virtual void OnCardChanged(){

    }
}

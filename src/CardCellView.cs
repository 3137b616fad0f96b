/*
 * Pairs a card's display flags with a cell view that mirrors them onto a card widget. SetData
 * subscribes the view to the data's DataChanged event. SetCardReservedForPowerUp raises that event
 * only when the reserved flag really changes, and the view then re-copies just that flag and
 * refreshes the widget. A click goes to the view's own handler if one is set, otherwise to the
 * main menu manager when it exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CardCell_Data{
    public PlayerCards.PlayerCard PlayerCard;
    public bool IndicateIfCardIsInDeck;
    public bool IndicateIfCardIsInAnyDeck;
    public bool IsCardReservedForPowerUp;
    public bool IndicateCardHighlight;

    public Action DataChanged;

    /// <summary>
    /// Raises DataChanged only on a real change, so setting true twice in a row triggers a single
    /// refresh.
    /// </summary>
    public void SetCardReservedForPowerUp(bool value)
    {
        Debug.Log("OK SEM TU");
        if (value != IsCardReservedForPowerUp)
        {
            Debug.Log("OK SEM TU2");
            IsCardReservedForPowerUp = value;
            if(DataChanged != null)
            {
                Debug.Log("OK SEM TU3");
                DataChanged();
            }
        }
    }
}

public class CardCellView : MonoBehaviour
{
    public GameObject container;
    public CardCell_Data CellData;
    public HeroCardMediumUI CardUI;
    public Action<CardCell_Data> OnCardCellViewClicked;


    public void SetData (CardCell_Data data){

        // Null data only hides the cell; the earlier CellData and its subscription stay in place.
        container.SetActive(data != null);

        if(data != null)
        {
            // Removing first keeps the data shown before from refreshing this cell, and a repeated
            // SetData with the same data from subscribing twice.
            if (CellData != null)
                CellData.DataChanged -= OnCardDataChanged;
            CellData = data;
            CellData.DataChanged += OnCardDataChanged;


            CardUI.IndicateIfCardIsInDeck = CellData.IndicateIfCardIsInDeck;
            CardUI.IndicateIfCardIsInAnyDeck = CellData.IndicateIfCardIsInAnyDeck;
            CardUI.IsCardReservedForPowerUp = CellData.IsCardReservedForPowerUp;
            CardUI.IndicateCardHighlight = CellData.IndicateCardHighlight;
            CardUI.PlayerCard = CellData.PlayerCard;
        }

    }

    /// <summary>
    /// Only the reserved flag is copied again here; other flag changes on the data are not shown
    /// until SetData runs again.
    /// </summary>
    void OnCardDataChanged()
    {
        CardUI.IsCardReservedForPowerUp = CellData.IsCardReservedForPowerUp;
        CardUI.RefreshCardAppearience();
    }

     public void OnDestroy()
    {
        if(CellData != null){
            CellData.DataChanged -= OnCardDataChanged;
        }
    }


    public void ButtonClicked()
    {
       if(OnCardCellViewClicked == null)
        {
            if (MainMenuManager.instance != null)
            {
                MainMenuManager.instance.CardClicked(CellData);
            }
        }
       else
        {
            OnCardCellViewClicked(CellData);
        }

    }
}

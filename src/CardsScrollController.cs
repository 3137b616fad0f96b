using System;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using TMPro;
using DG.Tweening;

/// <summary>
/// Feeds an EnhancedScroller in which each cell view is one row holding numberOfCellsPerRow cards,
/// while _data stays a flat list with one entry per card.
/// </summary>
public class CardsScrollController : MonoBehaviour, IEnhancedScrollerDelegate
{
    private SmallList<CardCell_Data> _data;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellViewPrefab;
    public int numberOfCellsPerRow = 3;

    // Use this for initialization
    void Start()
    {
        // The scroller asks this delegate for cell counts, sizes and views, so the delegate has to
        // be set before the scroller loads any data.
        scroller.Delegate = this;
    }
    public void Clear()
    {
        Debug.Log("Clearuju Scroller");
        // The list instance is kept and only emptied; it is created by the first AddCardToScroller
        // call.
        if (_data!=null)
        _data.Clear();
    }
    /// <summary>
    /// Appends one card entry. IsCardReservedForPowerUp always starts out false here.
    /// </summary>
    public void AddCardToScroller(PlayerCards.PlayerCard _card, bool _indicateIfCardIsInDeck = false, bool _indicateIfCardIsInAnyDeck = false, bool _indicateCardHighlight = false)
    {
        if (_data == null)
            _data = new SmallList<CardCell_Data>();

            _data.Add(new CardCell_Data
            {
                PlayerCard = _card,
                IndicateIfCardIsInDeck = _indicateIfCardIsInDeck,
                IndicateIfCardIsInAnyDeck = _indicateIfCardIsInAnyDeck,
                IsCardReservedForPowerUp = false,
                IndicateCardHighlight = _indicateCardHighlight
        });
    }
    #region EnhancedScroller Handlers

    /// <summary>
    /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the data size</param>
    /// <returns>The number of cells</returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // Rows = ceil(cards / cards per row), using float division so a partial row still counts.
        // For example, 7 cards with 3 per row gives 3 rows, and the last row holds one card.
        return Mathf.CeilToInt((float)_data.Count / (float)numberOfCellsPerRow);
    }

    /// <summary>
    /// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
    /// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
    /// cell size will be the width.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell size</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <returns>The size of the cell</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {

        // Every row gets the same fixed height of 500, whatever dataIndex is.
        return 500f;
    }

    /// <summary>
    /// Gets the cell to be displayed. You can have numerous cell types, allowing variety in your list.
    /// Some examples of this would be headers, footers, and other grouping cells.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
    /// <returns>The cell for the scroller to use</returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Here dataIndex is a row index. The cast expects cellViewPrefab to carry a
        // TrippleCardCellView.
        TrippleCardCellView cellView = scroller.GetCellView(cellViewPrefab) as TrippleCardCellView;
        // For example, row 2 with 3 per row is named "Cell 6 to 8". In a partial last row the
        // upper number can pass the last card.
        cellView.name = "Cell " + (dataIndex * numberOfCellsPerRow).ToString() + " to " + ((dataIndex * numberOfCellsPerRow) + (numberOfCellsPerRow - 1)).ToString();
        // The cell view receives the flat index of the row's first card, for example 6 for row 2
        // with 3 per row.
        cellView.SetData(ref _data, dataIndex * numberOfCellsPerRow);

        // return the cell to the scroller
        return cellView;
    }

    #endregion
}

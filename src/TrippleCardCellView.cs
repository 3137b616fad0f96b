using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class TrippleCardCellView : EnhancedScrollerCellView
{
	// the view's three card display
	public CardCellView[] cardsCellView;

	//Set cards data 
	public void SetData(ref EnhancedUI.SmallList<CardCell_Data> cards, int startingIndex) 
	{
		// Slots past the end of the list get null and are disabled. For example, with 7 cards and
		// startingIndex 6, slot 0 shows card 6 and slots 1 and 2 are empty.
		for (int i = 0; i < cardsCellView.Length; i++)
		{
			// enable the card cell if there is card data or disable it if there is not
			cardsCellView[i].SetData(startingIndex + i < cards.Count ? cards[startingIndex + i] : null);
		}
	}
}

/*
 * Holds the card views and slot objects for one deck. ClearPanel empties the view list and
 * destroys the contents of every slot so the deck can be filled again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DeckPanel : MonoBehaviour {

	public List<HeroCardMediumUI> CardsInDeck;
	public List<GameObject> CardPlaces_GO = new List<GameObject>();
	public Deck OwnerDeck;
	public void ClearPanel()
	{
		CardsInDeck.Clear();
		foreach(GameObject cardPlace in CardPlaces_GO)
		{
			Utils.DestroyAllChildren(cardPlace.transform);

		}
	}
	void Start () 
	{
	
	}
	void Update () 
	{
	
	}
}

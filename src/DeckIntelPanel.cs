/*
 * Rebuilds the DeckIntel stats cards. SetupAll shows the active main deck three times, once each
 * for no event, world and guild, while SetupEventType shows the active deck picked for one event
 * type. Both destroy existing cards first, then append the deck name to the localized title.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckIntelPanel : MenuPanel {

	private Deck DeckToDisplay;
	public GameObject DeckIntelPrefab;
	public GameObject Parent_GO;
	public Text Title_Text;

	public void SetupAll()
	{
		Utils.DestroyAllChildren(Parent_GO.transform);
		// All three cards use the active MAIN deck; only the event context passed to Setup differs
		// between them.
		DeckToDisplay = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.MAIN);
		DeckIntel deckIntelCore = Utils.CreateGameObject<DeckIntel>(DeckIntelPrefab, Parent_GO.transform, false);
		deckIntelCore.Setup(DeckToDisplay, LegendaryGlobals.EVENT_GROUP_TYPE.NONE);

		DeckIntel deckIntelWorld = Utils.CreateGameObject<DeckIntel>(DeckIntelPrefab, Parent_GO.transform, false);
		deckIntelWorld.Setup(DeckToDisplay, LegendaryGlobals.EVENT_GROUP_TYPE.WORLD);

		DeckIntel deckIntelGuild = Utils.CreateGameObject<DeckIntel>(DeckIntelPrefab, Parent_GO.transform, false);
		deckIntelGuild.Setup(DeckToDisplay, LegendaryGlobals.EVENT_GROUP_TYPE.GUILD);

		Title_Text.text = Utils.GetLocalizedText("","MM_DeckIntel_Title") + " (" + DeckToDisplay.DeckName + ")";
	}
	public void SetupEventType(LegendaryGlobals.EVENT_GROUP_TYPE _eventType)
	{
		Utils.DestroyAllChildren(Parent_GO.transform);
		// Here the deck set comes from the event type, so each event can use its own active deck.
		DeckToDisplay = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Deck.GetDeckTypeForEvent(_eventType));
		DeckIntel deckIntelCore = Utils.CreateGameObject<DeckIntel>(DeckIntelPrefab, Parent_GO.transform, false);
		deckIntelCore.Setup(DeckToDisplay, _eventType);

		Title_Text.text = Utils.GetLocalizedText("","MM_DeckIntel_Title") + " (" + DeckToDisplay.DeckName + ")";
	}
	public override void OnFadeOutFinished()
	{
		// Rebuilds the layout of the spawned cards at once when the fade-out finishes, before the
		// base handling.
		LayoutRebuilder.ForceRebuildLayoutImmediate(Parent_GO.transform as RectTransform);
		base.OnFadeOutFinished();
	}
		
}

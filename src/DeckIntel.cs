/*
 * Fills one stats card for a deck in the context of an event group. It shows attack per affinity,
 * total attack, health, recovery and power after bonuses, and one row per passive skill active for
 * that event. Every figure is passed the same event type, so the bonuses differ between contexts.
 * Passive rows are appended under PassivesParent_GO; DeckIntelPanel creates a new DeckIntel for
 * each setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DeckIntel : MonoBehaviour {

	public Text Power_Text;
	public Text FireAffinityAttack_Text;
	public Text WaterAffinityAttack_Text;
	public Text EarthAffinityAttack_Text;
	public Text DarkAffinityAttack_Text;
	public Text LightAffinityAttack_Text;
	public Text TotalAttack_Text;
	public Text TotalHealth_Text;
	public Text TotalMana_Text;
	public Text Title_Text;

	public GameObject PassivesParent_GO;
	public GameObject PassiveAbilityPrefab;

	public void Setup(Deck _deck ,LegendaryGlobals.EVENT_GROUP_TYPE _eventType)
	{
		// Each label maps to one affinity: Fire to RED, Water to BLUE, Earth to GREEN, Dark to
		// PURPLE and Light to YELLOW. All five values use the ATTACK stat.
		FireAffinityAttack_Text.text = _deck.DeckCards.GetTotalStatByAffinity(LegendaryGlobals.HERO_CARD_STAT.ATTACK, LegendaryGlobals.AFFINITY.RED, _eventType).ToString(Utils.MyStringFormat);
		WaterAffinityAttack_Text.text = _deck.DeckCards.GetTotalStatByAffinity(LegendaryGlobals.HERO_CARD_STAT.ATTACK, LegendaryGlobals.AFFINITY.BLUE, _eventType).ToString(Utils.MyStringFormat);
		EarthAffinityAttack_Text.text = _deck.DeckCards.GetTotalStatByAffinity(LegendaryGlobals.HERO_CARD_STAT.ATTACK, LegendaryGlobals.AFFINITY.GREEN, _eventType).ToString(Utils.MyStringFormat);
		DarkAffinityAttack_Text.text = _deck.DeckCards.GetTotalStatByAffinity(LegendaryGlobals.HERO_CARD_STAT.ATTACK, LegendaryGlobals.AFFINITY.PURPLE, _eventType).ToString(Utils.MyStringFormat);
		LightAffinityAttack_Text.text = _deck.DeckCards.GetTotalStatByAffinity(LegendaryGlobals.HERO_CARD_STAT.ATTACK, LegendaryGlobals.AFFINITY.YELLOW, _eventType).ToString(Utils.MyStringFormat);
		TotalAttack_Text.text = _deck.DeckCards.GetTotalAttackAfterBonuses(_eventType).ToString(Utils.MyStringFormat);
		TotalHealth_Text.text = _deck.DeckCards.GetTotalHealthAfterBonuses(_eventType).ToString(Utils.MyStringFormat);
		// The mana label shows total recovery after bonuses.
		TotalMana_Text.text = _deck.DeckCards.GetTotalRecoveryAfterBonuses(_eventType).ToString(Utils.MyStringFormat);
		Power_Text.text = _deck.DeckCards.GetTotalPowerAfterBonuses(_eventType).ToString(Utils.MyStringFormat);

		Debug.Log("Passivky ktere ovlivnuji : " + _eventType.ToString());

		foreach(PlayerCards.PlayerCard playerCard in _deck.DeckCards.CardsList)
		{
			// Empty slots (NONE) have no definition and add no entry.
			if(playerCard.CardId == LegendaryGlobals.CARD_ID.NONE)
				continue;
			// A card gets one row for each passive its definition reports as active for this
			// event, so one card can add several rows or none.
			foreach(CardSkillsDefinitions.PassiveSkillDefinition passiveSkill in playerCard.CardDefinition.GetPassiveSkillsWhichAreActiveForEvent(_eventType))
			{
				PassiveSkillEntryUI passiveUI = Utils.CreateGameObject<PassiveSkillEntryUI>(PassiveAbilityPrefab, PassivesParent_GO.transform, false);
				passiveUI.Setup(passiveSkill, playerCard, true);
			}
		}

		// The title text is looked up by the event type's name and upper-cased.
		Title_Text.text = Utils.GetLocalizedText("DeckIntelTitle",_eventType.ToString()).ToUpper();
	}
}

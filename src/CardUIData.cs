/*
 * Asset pairing a card ID with the portrait sprite shown for it.
 */
using UnityEngine;

[CreateAssetMenu]
public class CardUIData : ScriptableObject {
	public LegendaryGlobals.CARD_ID cardID;
	public Sprite Portrait;
}

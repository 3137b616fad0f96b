/*
 * Keeps a static handle to the scene's instance and two inspector-filled asset lists. Each lookup
 * scans its list in order and returns the first entry with a matching id, or the default asset
 * when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Card definitions from the server, and the per-card and per-spell UI assets.
/// </summary>
public class CardManager : MonoBehaviour
{
    public static CardManager instance;

    public CardsDefinitions CardsDefinitions;

    public CardUIData DefaultCardUIData;
    public List<CardUIData> CardUIDataList = new List<CardUIData>();

    public HeroSpellData DefaultSpellData;
    public List<HeroSpellData> SpellDataList = new List<HeroSpellData>();

    void Awake()
    {
        // Set in Awake, so other scripts should read it only after this object has awoken; a
        // second instance's Awake replaces it.
        instance = this;
    }

    public CardUIData GetCardUIData(LegendaryGlobals.CARD_ID cardId)
    {
        foreach (CardUIData current in CardUIDataList)
        {
            // A duplicate id later in the list is never returned, because the scan stops at the
            // first match.
            if (current.cardID == cardId)
                return current;
        }
        return DefaultCardUIData;
    }

    public HeroSpellData GetSpellData(LegendaryGlobals.ACTIVE_SKILL_TYPE skillId)
    {
        foreach (HeroSpellData current in SpellDataList)
        {
            if (current.SpellType == skillId)
                return current;
        }
        return DefaultSpellData;
    }
}

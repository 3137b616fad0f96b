/*
 * Builds the list of promo deals offered to the player and maps deal ids to their configured
 * assets. Custom deals are kept locally and filled lazily: the first call to a lookup, add or
 * remove runs Setup, which derives choose-class and guild deals from player data. The active list
 * merges those custom deals with event deals and server deals. Add and remove raise events only
 * when the list really changes, and a profile change that gives the player a hero class drops the
 * choose-class deal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PromoDealsManager : MonoBehaviour 
{
    public PromoDealScriptable DefaultPromoDeal;

    public List<PromoDealScriptable> AllPromoDealsList = new List<PromoDealScriptable>();

    /// <summary>
    /// Deals added at runtime, kept free of duplicates by AddCustomPromoDeal and cleared again
    /// whenever Setup runs.
    /// </summary>
    private List<LegendaryGlobals.PROMO_DEAL> CustomPromoDeals = new List<LegendaryGlobals.PROMO_DEAL>();

    public Action<LegendaryGlobals.PROMO_DEAL> OnPromoDealRemoved;
    public Action<LegendaryGlobals.PROMO_DEAL> OnPromoDealAdded;

    private bool initialized = false;

	public void Start () 
    {
	}

    private void Setup()
    {
        CustomPromoDeals.Clear();
        // The flag is set before the AddCustomPromoDeal calls below, because those calls check it
        // and would otherwise run Setup again recursively.
        initialized = true;

        Debug.Log("GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank: " + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank);
        Debug.Log("GameInfoManager.instance.ServerDefinitions.MinimumRankForClassSelect: " + GameInfoManager.instance.ServerDefinitions.MinimumRankForClassSelect);
        Debug.Log("GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass: " + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass);

        // The choose-class deal needs both conditions: rank at or above the server minimum (rank 5
        // with a minimum of 5 qualifies) and no class picked yet.
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank >= GameInfoManager.instance.ServerDefinitions.MinimumRankForClassSelect && GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass == LegendaryGlobals.HERO_CLASS.NONE)
        {
            AddCustomPromoDeal(LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_CHOOSE_CLASS);
            Debug.Log("Posilam event ze byl pridan PromoDeal");
        }
        if (!GameInfoManager.instance.PlayerInfo.IsInGuild)
        {
            AddCustomPromoDeal(LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_GUILD);
            Debug.Log("Posilam guild promodeal byl pridan");
        }
    }

    public void OnEnable()
    {
        // The subscription follows the component's enabled state, so the choose-class deal is
        // withdrawn on profile changes only while this component is enabled.
        ImmortalUIManager.instance.PlayerProfilePanel.OnPlayerProfileModified += OnPlayerProfileModified;
    }

    public void OnDisable()
    {
        ImmortalUIManager.instance.PlayerProfilePanel.OnPlayerProfileModified -= OnPlayerProfileModified;
    }

    public PromoDealScriptable GetPromoDeal(LegendaryGlobals.PROMO_DEAL _promoDealID)
    {
        if (!initialized)
            Setup();

        // Linear scan where the first asset with a matching id wins; ids with no asset fall back
        // to DefaultPromoDeal.
        foreach(PromoDealScriptable current in AllPromoDealsList)
        {
            if (current.PromoDealId == _promoDealID)
                return current;
        }
        return DefaultPromoDeal;
    }

    public List<LegendaryGlobals.PROMO_DEAL> GetAllActivePromoDeals()
    {
        if (!initialized)
            Setup();

        List<LegendaryGlobals.PROMO_DEAL> result = new List<LegendaryGlobals.PROMO_DEAL>();

        // Sources are appended in a fixed order (custom, then event, then server), and ids that
        // appear in more than one source are kept as separate entries.
        result.AddRange(CustomPromoDeals);
        result.AddRange(GameInfoManager.instance.EventInfo.EventPromoDeals);
        result.AddRange(GameInfoManager.instance.ServerDefinitions.PromoDeals);


        // While the daily staged reward is active, the daily-gems deal is hidden; List.Remove
        // takes out only its first occurrence.
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DailyStagedRewards.IsDailyRewardActive() && result.Contains(LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_DAILY_GEMS))
        {
            result.Remove(LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_DAILY_GEMS);
        }

        return result;
    }

    public void AddCustomPromoDeal(LegendaryGlobals.PROMO_DEAL dealId)
    {
        if (!initialized)
            Setup();

        // Ids that are already present are ignored, so OnPromoDealAdded fires once per distinct
        // deal until that deal is removed.
        if (!CustomPromoDeals.Contains(dealId))
        {
            CustomPromoDeals.Add(dealId);

            if (OnPromoDealAdded != null)
                OnPromoDealAdded(dealId);
        }
    }

    public void RemoveCustomPromoDeal(LegendaryGlobals.PROMO_DEAL dealId)
    {
        if (!initialized)
            Setup();

        Debug.Log("removing promo deal : " + dealId);
        // Removing an absent id does nothing and raises no event.
        if (CustomPromoDeals.Contains(dealId))
        {
            CustomPromoDeals.Remove(dealId);

            if (OnPromoDealRemoved != null)
                OnPromoDealRemoved(dealId);
        }
    }

    private void OnPlayerProfileModified()
    {
        // Once any hero class is set, the choose-class deal is withdrawn, which notifies
        // OnPromoDealRemoved if it was listed.
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass != LegendaryGlobals.HERO_CLASS.NONE)
            RemoveCustomPromoDeal(LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_CHOOSE_CLASS);
    }
}

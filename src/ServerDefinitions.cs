/*
 * Holds game tuning values as anti-cheat obscured numbers, all zero until assigned from outside,
 * plus a list of promo deals whose names are parsed into enum values as they are added.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LegendaryGlobals;
using System;
using System.Collections.Generic;

public class ServerDefinitions
{
    /// <summary>
    /// ObscuredInt and ObscuredFloat keep values masked in memory and convert implicitly to and
    /// from plain numbers, so callers read and assign them like ordinary ints and floats.
    /// </summary>
    public ObscuredInt FortuneFavorRedrawPrice = 0;
    public ObscuredInt DeathReviveCampaignPrice = 0;
    public ObscuredInt MaxGuildMembers = 0;
    public ObscuredInt MinimumRankForGuildJoin = 0;
    public ObscuredInt MinimumRankForClassSelect = 0;
    public ObscuredInt NumberOfRandomGuildsToReturnInGuildSearch = 0;
    public ObscuredInt WorldBossSlayerBonus = 0;
    public ObscuredInt GuildBossSlayerBonus = 0;
    public ObscuredInt MaxGuildChatMessages = 0;
    public ObscuredInt EnergyGenerationAmount = 0;
    public ObscuredInt CardCapacitySize = 0;
    public ObscuredInt CardCapacitySizeIncrement = 0;
    public ObscuredInt CardCapacitySizeIncrementPrice = 0;
    public ObscuredInt CardCapacitySizeIncrementsBoughtLimit = 0;
    public ObscuredInt MaxRallyGuildCharges = 0;
    /// <summary>
    /// Promotion counts exist only for wooden, silver and bronze, and demotion counts only for
    /// bronze, silver and gold. Division sizes cover those four leagues plus a global one.
    /// </summary>
    public ObscuredInt NumberOfTopPlayersPromotion_WOODEN = 0;
    public ObscuredInt NumberOfTopPlayersPromotion_SILVER = 0;
    public ObscuredInt NumberOfTopPlayersPromotion_BRONZE = 0;
    public ObscuredInt NumberOfBottomPlayersDemotion_BRONZE = 0;
    public ObscuredInt NumberOfBottomPlayersDemotion_SILVER = 0;
    public ObscuredInt NumberOfBottomPlayersDemotion_GOLD = 0;
    public ObscuredInt DivisionSize_GOLD = 0;
    public ObscuredInt DivisionSize_SILVER = 0;
    public ObscuredInt DivisionSize_BRONZE = 0;
    public ObscuredInt DivisionSize_GLOBAL = 0;
    public ObscuredInt DivisionSize_WOODEN = 0;
    public ObscuredFloat EnemyCampaignHealthMultiplier = 0;
    public ObscuredInt GuildMarketItemsMax = 0;
    public ObscuredInt MinimumRankForGuildCreate = 0;
    public ObscuredInt MinimumRankForRateMeToShow = 0;
    public ObscuredInt DatabaseVersion = 0;
    public List<PROMO_DEAL> PromoDeals = new List<PROMO_DEAL>();

    public ServerDefinitions()
    {

    }

    /// <summary>
    /// Enum.Parse throws on an unknown name, so nothing is added in that case. The list does not
    /// check for duplicates, so the same deal can be added more than once.
    /// </summary>
    public void AddPromoDeal(string promoDealId)
    {
        PromoDeals.Add((PROMO_DEAL)Enum.Parse(typeof(PROMO_DEAL), promoDealId));
    }
}

/*
 * Handles the server's reply to the game-definitions event. On success it reads each named data
 * list from the response's script data and turns the entries into definition objects. Each
 * finished set is stored on the GameInfoManager singleton, except card definitions, which go to
 * CardManager. Sections run in a fixed order and each assigns its result as soon as it is built,
 * so an exception partway through leaves earlier sets replaced and later ones untouched. Once
 * every set is stored it starts requests for extended player data, inventory and inbox; on error
 * it only logs the errors.
 */
using UnityEngine;

public partial class GameSparksManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Callback for a LogEvent response. HasErrors decides everything: when it is false every
	/// section runs in turn, and when it is true nothing is parsed, stored or requested.
	/// </summary>
	private void GetGameDefinitionsCallback(GameSparks.Api.Responses.LogEventResponse response)
	{
		if (!response.HasErrors)
		{
			// Logs the complete raw JSON before any parsing, so the payload is already in the log
			// if a later section throws.
			Debug.Log("Game definition list retrieved!" + response.JSONString);
			// Ability entries pass their integer and boolean fields as nullable values with no
			// .Value unwrapping, so a null frequency, damage or speed bound goes into the
			// definition as null instead of failing here.
			System.Collections.Generic.List<GameSparks.Core.GSData> enemyAbilitiesDefinitionsList = response.ScriptData.GetGSDataList("enemyAbilities_data");
			EnemyAbilitiesDefinitions enemyAbilitiesDefinitions = new EnemyAbilitiesDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in enemyAbilitiesDefinitionsList)
			{
				enemyAbilitiesDefinitions.EnemyAbilitiesDefinitionsList.Add(new EnemyAbilitiesDefinitions.EnemyAbilityDefinition(gameSparksData.GetString("enemyAbilityId"),gameSparksData.GetInt("frequencyMin"), gameSparksData.GetInt("frequencyMax"),gameSparksData.GetInt("damageMin"), gameSparksData.GetInt("damageMax"), gameSparksData.GetInt("speedMin"), gameSparksData.GetInt("speedMax"), gameSparksData.GetBoolean("isStatic")));
			}
			// The whole EnemyAbilitiesDefinitions object is replaced, not merged, so abilities
			// from an earlier load that are absent from this response disappear.
			GameInfoManager.instance.EnemyAbilitiesDefinitions = enemyAbilitiesDefinitions;


			System.Collections.Generic.List<GameSparks.Core.GSData> cardSkillsActiveDefinitionList = response.ScriptData.GetGSDataList("activeSkills_data");
			System.Collections.Generic.List<GameSparks.Core.GSData> cardSkillsPassiveDefinitionList = response.ScriptData.GetGSDataList("passiveSkills_data");
			// One CardSkillsDefinitions object collects both the active and the passive lists and
			// is stored only once, after both loops have finished.
			CardSkillsDefinitions cardSkillsDefinitions = new CardSkillsDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in cardSkillsActiveDefinitionList)
			{
				// effectAmount, manaCost and the two per-rarity increments are unwrapped with
				// .Value, so each must be non-null for every active skill. The special-effect
				// multiplier, charge range and target range stay nullable, and the string fields
				// pass through as read.
				cardSkillsDefinitions.ActiveSkillDefinitions.Add(new CardSkillsDefinitions.ActiveSkillDefinition(gameSparksData.GetString("spellId"), gameSparksData.GetString("behavior"),
				gameSparksData.GetInt("effectAmount").Value, gameSparksData.GetInt("manaCost").Value, gameSparksData.GetInt("effectIncrementPerRarity").Value,
				gameSparksData.GetInt("manaCostIncrementPerRarity").Value, gameSparksData.GetString("specialEffectCardType"), gameSparksData.GetFloat("specialEffectMultiplier"),
				gameSparksData.GetInt("specialEffectChargesMin"), gameSparksData.GetInt("specialEffectChargesMax"),gameSparksData.GetInt("specialEffectTargetsMin"),
				gameSparksData.GetInt("specialEffectTargetsMax"), gameSparksData.GetString("tokenType")));
			}
			
			foreach (GameSparks.Core.GSData gameSparksData in cardSkillsPassiveDefinitionList)
			{
				// Every numeric and boolean field of a passive skill is unwrapped with .Value, so
				// each one must be non-null. Only skillId and eventGroupTypeLimit, both strings,
				// pass through unchecked.
				cardSkillsDefinitions.PassiveSkillDefinitions.Add(new CardSkillsDefinitions.PassiveSkillDefinition(gameSparksData.GetString("skillId"),
				(gameSparksData.GetInt("effectAmount")).Value, gameSparksData.GetInt("effectIncrementPerLevel").Value, gameSparksData.GetString("eventGroupTypeLimit"),
				gameSparksData.GetBoolean("isAffinityAffected").Value, gameSparksData.GetBoolean("isTypeAffected").Value, gameSparksData.GetBoolean("healthAffected").Value,
				gameSparksData.GetBoolean("attackAffected").Value, gameSparksData.GetBoolean("recoveryAffected").Value, gameSparksData.GetBoolean("isClassSpecific").Value));
			}
			GameInfoManager.instance.CardSkillsDefinitions = cardSkillsDefinitions;

			//DUNGEONS
			System.Collections.Generic.List<GameSparks.Core.GSData> dungeonDefinitionsList = response.ScriptData.GetGSDataList("dungeons_data");
			DungeonDefinitions dungeonDefinitions = new DungeonDefinitions();

			// Unlike most sections, a null dungeon list is tolerated here and leads only to an
			// error log.
			if (dungeonDefinitionsList != null)
			{
				Debug.Log("dungeons_data:" + dungeonDefinitionsList.Count);
				foreach (GameSparks.Core.GSData gameSparksData in dungeonDefinitionsList)
				{
					// The weekday, month-day and xp ranges are passed as nullable, so a dungeon
					// can leave them open. The two event-availability flags and isAvailable are
					// unwrapped and must be present.
					DungeonDefinitions.DungeonDefinition DungeonDefinition = new DungeonDefinitions.DungeonDefinition(gameSparksData.GetString("dungeonId"), gameSparksData.GetString("priceType"), gameSparksData.GetInt("dayInWeekEnabledStart"), gameSparksData.GetInt("dayInWeekEnabledEnd"), gameSparksData.GetInt("dayInMonthEnabledStart"), gameSparksData.GetInt("dayInMonthEnabledEnd"), gameSparksData.GetBoolean("isAvailable").Value, gameSparksData.GetString("heroClass"), gameSparksData.GetInt("xpReqMin"), gameSparksData.GetInt("xpReqMax"), gameSparksData.GetBoolean("isAvailableDuringEvents").Value, gameSparksData.GetBoolean("isAvailableDuringEventsBreaks").Value, gameSparksData.GetString("storeId"));
					System.Collections.Generic.List<GameSparks.Core.GSData> DungeonMissionsList = gameSparksData.GetGSDataList("missions");
					foreach (GameSparks.Core.GSData gameSparksData2 in DungeonMissionsList)
					{
						// The mission receives its owning dungeon through the constructor
						// argument; this loop itself adds the mission to no collection.
						DungeonDefinitions.DungeonMissionDefinition dungeonMissionDefinition = new DungeonDefinitions.DungeonMissionDefinition((gameSparksData2.GetInt("id")).Value, gameSparksData2.GetString("affinity"), gameSparksData2.GetInt("cost").Value, DungeonDefinition);
						// possibleRewards, firstVictoryRewards and guaranteedRewards are read the
						// same way into three separate collections on the mission, reusing one
						// local list variable for all three.
						System.Collections.Generic.List<GameSparks.Core.GSData> PossibleRewardsList = gameSparksData2.GetGSDataList("possibleRewards");
						foreach (GameSparks.Core.GSData gameSparksData3 in PossibleRewardsList)
						{
							dungeonMissionDefinition.PossibleRewards.Add(new GameItems.GameItem(gameSparksData3.GetString("itemId"), gameSparksData3.GetInt("count").Value, gameSparksData3.GetInt("rarity")));
						}
						PossibleRewardsList = gameSparksData2.GetGSDataList("firstVictoryRewards");
						foreach (GameSparks.Core.GSData gameSparksData3 in PossibleRewardsList)
						{
							dungeonMissionDefinition.FirstVictoryRewards.Add(new GameItems.GameItem(gameSparksData3.GetString("itemId"), gameSparksData3.GetInt("count").Value, gameSparksData3.GetInt("rarity")));
						}
						PossibleRewardsList = gameSparksData2.GetGSDataList("guaranteedRewards");
						foreach (GameSparks.Core.GSData gameSparksData3 in PossibleRewardsList)
						{
							dungeonMissionDefinition.GuaranteedRewards.Add(new GameItems.GameItem(gameSparksData3.GetString("itemId"), gameSparksData3.GetInt("count").Value, gameSparksData3.GetInt("rarity")));
						}
						System.Collections.Generic.List<GameSparks.Core.GSData> enemyWaveList = gameSparksData2.GetGSDataList("enemyWaves");
						foreach (GameSparks.Core.GSData gameSparksData3 in enemyWaveList)
						{
							// Wave ids are unwrapped with .Value, so every wave entry needs an id.
							DungeonDefinitions.DungeonMissionDefinition.EnemyWave enemyWave = new DungeonDefinitions.DungeonMissionDefinition.EnemyWave((gameSparksData3.GetInt("id")).Value);
							// The wave is handed to the mission before its enemies are read, and
							// the enemies are then added to this same wave object.
							dungeonMissionDefinition.AddWave(enemyWave);
							System.Collections.Generic.List<GameSparks.Core.GSData> enemiesList = gameSparksData3.GetGSDataList("enemies");
							foreach (GameSparks.Core.GSData gameSparksData4 in enemiesList)
							{
								// Dungeon enemies are built with the campaign BattleEnemy type.
								// Health must be non-null, and the abilities string list is passed
								// as read.
								enemyWave.Enemies.Add(new CampaignMissionDefinitions.BattleEnemy(gameSparksData4.GetString("id"), (gameSparksData4.GetInt("health")).Value, gameSparksData4.GetStringList("abilities")));
							}
						}
					}
					// A dungeon is appended only after all of its missions, rewards and waves have
					// been processed.
					dungeonDefinitions.DungeonDefinitionsList.Add(DungeonDefinition);
				}
				Debug.Log("dungeonDefinitions: " + dungeonDefinitions.DungeonDefinitionsList.Count);
				// This assignment sits inside the non-null branch. When the list is null, the
				// freshly created empty DungeonDefinitions is discarded and GameInfoManager keeps
				// whatever dungeon set it held before.
				GameInfoManager.instance.DungeonDefinitions = dungeonDefinitions;
			}
			else
			{
				// Parsing continues after this log, so a response without dungeon data still loads
				// every later section.
				Debug.LogError("DUNGEON DATA NOT FOUND!!!!");
			}

			//GOODIE TIMERS
			System.Collections.Generic.List<GameSparks.Core.GSData> goodieTimersDefList = response.ScriptData.GetGSDataList("goodieTimers_data");
			GoodieTimersDefinitions goodieTimersDefinitions = new GoodieTimersDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in goodieTimersDefList)
			{
				// duration is read as a long and unwrapped, as are price and the two availability
				// flags. The weekday range, event number and xp range stay nullable.
				GoodieTimersDefinitions.GoodieTimersDefinition goodieTimer = new GoodieTimersDefinitions.GoodieTimersDefinition(gameSparksData.GetString("timerId"), gameSparksData.GetLong("duration").Value, (gameSparksData.GetInt("price")).Value, gameSparksData.GetString("priceType"), gameSparksData.GetInt("dayInWeekEnabledStart"), gameSparksData.GetInt("dayInWeekEnabledEnd"), gameSparksData.GetInt("event"), gameSparksData.GetBoolean("isAvailable").Value, gameSparksData.GetString("heroClass"), gameSparksData.GetInt("xpReqMin"), gameSparksData.GetInt("xpReqMax"), gameSparksData.GetBoolean("isAvailableOnlyDuringEvents").Value);
				// The timer is registered before its reward lists are filled; the rewards are then
				// added to that same object.
				goodieTimersDefinitions.GoodieTimersList.Add(goodieTimer);
				System.Collections.Generic.List<GameSparks.Core.GSData> rewardsList = gameSparksData.GetGSDataList("rewardsGuaranteed");
				foreach (GameSparks.Core.GSData gsData in rewardsList)
				{
					// Goodie timer rewards go through GameItems.AddItem, while dungeon and
					// campaign rewards use List.Add on their collections.
					goodieTimer.RewardsGuaranteed.AddItem(new GameItems.GameItem(gsData.GetString("itemId"), (gsData.GetInt("count")).Value, gsData.GetInt("rarity")));
				}
				rewardsList = gameSparksData.GetGSDataList("rewardsRandom");
				foreach (GameSparks.Core.GSData gsData in rewardsList)
				{
					goodieTimer.RewardsRandom.AddItem(new GameItems.GameItem(gsData.GetString("itemId"), (gsData.GetInt("count")).Value, gsData.GetInt("rarity")));
				}
			}
			GameInfoManager.instance.GoodieTimersDefinitions = goodieTimersDefinitions;

			//STAGED REWARDS
			System.Collections.Generic.List<GameSparks.Core.GSData> DailyStagedRewardsDefinitionsList = response.ScriptData.GetGSDataList("dailyStagedRewards_data");
			DailyStagedRewardsDefinitions dailyStagedRewardsDefinitions = new DailyStagedRewardsDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in DailyStagedRewardsDefinitionsList)
			{
				// Only the id and the day count are read for a staged reward; durationDays must be
				// non-null.
				DailyStagedRewardsDefinitions.DailyStagedRewardsDefinition dailyStagedReward = new DailyStagedRewardsDefinitions.DailyStagedRewardsDefinition(gameSparksData.GetString("id"), gameSparksData.GetInt("durationDays").Value);
				dailyStagedRewardsDefinitions.DailyStagedRewardsList.Add(dailyStagedReward);
			}
			GameInfoManager.instance.DailyStagedRewardsDefinitions = dailyStagedRewardsDefinitions;

			//HERO CLASSES
			System.Collections.Generic.List<GameSparks.Core.GSData> heroClassesDefinitionsList = response.ScriptData.GetGSDataList("heroClasses_data");
			HeroClassesDefinitions heroClassesDefinitions = new HeroClassesDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in heroClassesDefinitionsList)
			{
				// talentEffectAmount is unwrapped and must be present for every hero class.
				heroClassesDefinitions.HeroClassesList.Add(new HeroClassesDefinitions.HeroClassDefinition(gameSparksData.GetString("heroClass"), (gameSparksData.GetInt("talentEffectAmount")).Value, gameSparksData.GetString("talentEnemyTypeAffected")));
			}
			GameInfoManager.instance.HeroClassDefinitions = heroClassesDefinitions;

			//SERVER DEFINITIONS DATA
			System.Collections.Generic.List<GameSparks.Core.GSData> serverDefinitionsList = response.ScriptData.GetGSDataList("serverDefinitions_data");
			// Only the first element of the server definitions list is read; the list needs at
			// least one entry, and any further entries are ignored.
			GameSparks.Core.GSData serverDefinitionData = serverDefinitionsList[0];
			ServerDefinitions serverDefinitions = new ServerDefinitions();
			serverDefinitions.FortuneFavorRedrawPrice = serverDefinitionData.GetInt("payForFortuneFavorRedrawPrice").Value;
			serverDefinitions.DeathReviveCampaignPrice = serverDefinitionData.GetInt("payForCampaignDeathRevivePrice").Value;
			serverDefinitions.MaxGuildMembers = serverDefinitionData.GetInt("maxGuildSize").Value;
			serverDefinitions.MinimumRankForGuildJoin = serverDefinitionData.GetInt("minimumRankForGuildJoin").Value;
			serverDefinitions.MinimumRankForClassSelect = serverDefinitionData.GetInt("minimumRankForClassSelect").Value;
			serverDefinitions.NumberOfRandomGuildsToReturnInGuildSearch = serverDefinitionData.GetInt("numberOfRandomGuildsToReturnInGuildSearch").Value;
			serverDefinitions.WorldBossSlayerBonus = serverDefinitionData.GetInt("worldBossSlayerBonus").Value;
			serverDefinitions.GuildBossSlayerBonus = serverDefinitionData.GetInt("guildBossSlayerBonus").Value;
			serverDefinitions.MaxGuildChatMessages = serverDefinitionData.GetInt("maxGuildChatMessages").Value;
			serverDefinitions.DatabaseVersion = serverDefinitionData.GetInt("databaseVersion").Value;
			serverDefinitions.EnergyGenerationAmount = serverDefinitionData.GetInt("energyGenerationAmount").Value;
			serverDefinitions.CardCapacitySize = serverDefinitionData.GetInt("cardCapacitySize").Value;
			serverDefinitions.CardCapacitySizeIncrement = serverDefinitionData.GetInt("cardCapacitySizeIncrement").Value;
			serverDefinitions.CardCapacitySizeIncrementPrice = serverDefinitionData.GetInt("cardCapacitySizeIncrementPrice").Value;
			serverDefinitions.CardCapacitySizeIncrementsBoughtLimit = serverDefinitionData.GetInt("cardCapacitySizeIncrementsBoughtLimit").Value;
			serverDefinitions.MaxRallyGuildCharges = serverDefinitionData.GetInt("maxRallyGuildCharges").Value;
			serverDefinitions.NumberOfTopPlayersPromotion_WOODEN = serverDefinitionData.GetInt("numberOfTopPlayersPromotion_WOODEN").Value;
			serverDefinitions.NumberOfTopPlayersPromotion_SILVER = serverDefinitionData.GetInt("numberOfTopPlayersPromotion_SILVER").Value;
			serverDefinitions.NumberOfTopPlayersPromotion_BRONZE = serverDefinitionData.GetInt("numberOfTopPlayersPromotion_BRONZE").Value;
			serverDefinitions.NumberOfBottomPlayersDemotion_BRONZE = serverDefinitionData.GetInt("numberOfBottomPlayersDemotion_BRONZE").Value;
			serverDefinitions.NumberOfBottomPlayersDemotion_SILVER = serverDefinitionData.GetInt("numberOfBottomPlayersDemotion_SILVER").Value;
			serverDefinitions.NumberOfBottomPlayersDemotion_GOLD = serverDefinitionData.GetInt("numberOfBottomPlayersDemotion_GOLD").Value;
			serverDefinitions.DivisionSize_GOLD = serverDefinitionData.GetInt("divisionSize_GOLD").Value;
			serverDefinitions.DivisionSize_SILVER =serverDefinitionData.GetInt("divisionSize_SILVER").Value;
			serverDefinitions.DivisionSize_BRONZE =serverDefinitionData.GetInt("divisionSize_BRONZE").Value;
			serverDefinitions.DivisionSize_WOODEN =serverDefinitionData.GetInt("divisionSize_WOODEN").Value;
			serverDefinitions.DivisionSize_GLOBAL =serverDefinitionData.GetInt("divisionSize_GLOBAL").Value;
			// The campaign health multiplier is read as a float; every other server setting here
			// is an unwrapped int.
			serverDefinitions.EnemyCampaignHealthMultiplier = serverDefinitionData.GetFloat("enemyCampaignHealthMultiplier").Value;
			serverDefinitions.GuildMarketItemsMax = serverDefinitionData.GetInt("guildMarketItemsMax").Value;
			serverDefinitions.MinimumRankForGuildCreate = serverDefinitionData.GetInt("minimumRankForGuildCreate").Value;
			serverDefinitions.MinimumRankForRateMeToShow = serverDefinitionData.GetInt("minimumRankForRateMeToShow").Value;
			// A missing "promoDeals" key makes the Count call throw.
			System.Collections.Generic.List<string> promoDeals = serverDefinitionData.GetStringList("promoDeals");
			// Promo deals are added one by one in list order through AddPromoDeal, so their order
			// matches the server list.
			for (int i = 0; i < promoDeals.Count; i++)
			{
				serverDefinitions.AddPromoDeal(promoDeals[i]);
			}
			// The ServerDefinitions object is stored only after every field and all promo deals
			// have been set.
			GameInfoManager.instance.ServerDefinitions = serverDefinitions;

			//NEWS DATA
			System.Collections.Generic.List<GameSparks.Core.GSData> newsDefinitionsList = response.ScriptData.GetGSDataList("newsDefinitions_data");
			NewsDefinitions newsDefinitions = new NewsDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in newsDefinitionsList)
			{
				// The timestamp is nested: the timeStamp entry is itself an object whose $date
				// string is passed on, for example {"timeStamp":{"$date":"..."}} yields that inner
				// string.
				newsDefinitions.News.Add(new NewsDefinitions.NewsDefinition(gameSparksData.GetString("title"),gameSparksData.GetString("body"),gameSparksData.GetGSData("timeStamp").GetString("$date")));
			}
			GameInfoManager.instance.NewsDefinitions = newsDefinitions;

			//ITEM DEFINITIONS
			System.Collections.Generic.List<GameSparks.Core.GSData> itemsDefinitionsList = response.ScriptData.GetGSDataList("items_data");
			ItemDefinitions itemsDefinitions = new ItemDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in itemsDefinitionsList)
			{
				// Each item gets its own fresh craftMaterials and content collections. An item
				// without these keys keeps them empty; for example an item with only a content
				// list of one entry ends with one content item and no craft materials.
				GameItems craftMaterials = new GameItems();
				GameItems content = new GameItems();
				if (gameSparksData.ContainsKey("craftMaterials"))
				{
					System.Collections.Generic.List<GameSparks.Core.GSData> craftMaterialsList = gameSparksData.GetGSDataList("craftMaterials");
					foreach (GameSparks.Core.GSData gsData in craftMaterialsList)
					{
						craftMaterials.AddItem(new GameItems.GameItem(gsData.GetString("itemId"), (gsData.GetInt("count")).Value, gsData.GetInt("rarity")));
					}
				}

				if (gameSparksData.ContainsKey("content"))
				{
					System.Collections.Generic.List<GameSparks.Core.GSData> contentList = gameSparksData.GetGSDataList("content");
					foreach (GameSparks.Core.GSData gsData in contentList)
					{
						content.AddItem(new GameItems.GameItem(gsData.GetString("itemId"), (gsData.GetInt("count")).Value, gsData.GetInt("rarity")));
					}
				}

				// isSendable, isConsumable, isTradeable and craftPrice are passed as nullable, so
				// items may omit them.
				itemsDefinitions.Items.Add(
					new ItemDefinitions.ItemDefinition(gameSparksData.GetString("itemId"), gameSparksData.GetString("type"),gameSparksData.GetBoolean("isSendable"), gameSparksData.GetBoolean("isConsumable"), gameSparksData.GetInt("craftPrice"), content,craftMaterials,gameSparksData.GetBoolean("isTradeable")));
			}
			GameInfoManager.instance.ItemDefinitions = itemsDefinitions;

			//CARD DEFINITIONS
			System.Collections.Generic.List<GameSparks.Core.GSData> cardsDefinitionsList = response.ScriptData.GetGSDataList("cards_data");
			CardsDefinitions cardsDefinitions = new CardsDefinitions();
			System.Collections.Generic.List<GameSparks.Core.GSData> evolveRequirementsList;//velky list requirementov
			System.Collections.Generic.List<GameSparks.Core.GSData> passiveSkillsList;
			System.Collections.Generic.List<CardsDefinitions.EvolveRequirements> evolveRequirements;//jeden zoznam
			System.Collections.Generic.List<string> foundPassives;
			// The lists declared above are re-created for each card, so every CardDefinition
			// receives its own evolve and passive lists instead of sharing one.
			foreach (GameSparks.Core.GSData gameSparksData in cardsDefinitionsList)
			{
				evolveRequirementsList = gameSparksData.GetGSDataList("evolveRequirements");
				passiveSkillsList = gameSparksData.GetGSDataList("passiveSkills");
				evolveRequirements = new System.Collections.Generic.List<CardsDefinitions.EvolveRequirements>();
				foundPassives = new System.Collections.Generic.List<string>();
				foreach (GameSparks.Core.GSData evolveData in evolveRequirementsList)
				{
					CardsDefinitions.EvolveRequirements evolve = new CardsDefinitions.EvolveRequirements(evolveData.GetInt("rarity").Value, evolveData.GetInt("price").Value);
					System.Collections.Generic.List<GameSparks.Core.GSData> requirementList = evolveData.GetGSDataList("requirements");
					// Requirement rarity defaults to 0 when the key is absent.
					int rarityFromRequirement = 0;
					foreach (GameSparks.Core.GSData requirementData in requirementList)
					{
						// Resetting to 0 on each pass stops a rarity from carrying over. If the
						// first requirement has rarity 4 and the second has none, the second gets
						// 0, not 4.
						rarityFromRequirement = 0;
						if (requirementData.ContainsKey("rarity"))
						{
							rarityFromRequirement = (requirementData.GetInt("rarity")).Value;
						}
						evolve.Requirements.Add(new GameItems.GameItem(requirementData.GetString("itemId"), (requirementData.GetInt("count")).Value, rarityFromRequirement));
					}
					evolveRequirements.Add(evolve);
				}
				foreach (GameSparks.Core.GSData passiveSkill in passiveSkillsList)
				{
					// Only the skillType string of each passive entry is kept. For example,
					// entries {skillType:"A"} and {skillType:"B"} give the card ["A","B"].
					foundPassives.Add(passiveSkill.GetString("skillType"));
				}
				// rarityMax, recovery, health, attack and the three multipliers are unwrapped and
				// required. event, year and isPotion stay nullable.
				cardsDefinitions.Cards.Add(new CardsDefinitions.CardDefinition(gameSparksData.GetString("cardId"),gameSparksData.GetString("affinity"),gameSparksData.GetString("class"),gameSparksData.GetString("type"),gameSparksData.GetString("primaryStat"),gameSparksData.GetInt("rarityMax").Value,gameSparksData.GetInt("event"),gameSparksData.GetInt("year"),
				(gameSparksData.GetInt("recovery")).Value, gameSparksData.GetInt("health").Value, gameSparksData.GetInt("attack").Value,gameSparksData.GetBoolean("isPotion"),
				gameSparksData.GetFloat("statMultiplierByLevel").Value, gameSparksData.GetFloat("statMultiplierByRarity").Value, gameSparksData.GetFloat("levelDiffMult").Value,gameSparksData.GetString("activeSkill"), foundPassives, evolveRequirements
				)
				);
			}
			// Cards are stored on CardManager rather than GameInfoManager.
			CardManager.instance.CardsDefinitions = cardsDefinitions;

			//REWARD PACKS
			System.Collections.Generic.List<GameSparks.Core.GSData> rewardsDefinitionsList = response.ScriptData.GetGSDataList("rewards_data");
			RewardPackDefinitions rewardsDefinitions = new RewardPackDefinitions();

			foreach (GameSparks.Core.GSData rewardsData in rewardsDefinitionsList)
			{
				RewardPackDefinitions.RewardPackDefinition RewardDefinition = new RewardPackDefinitions.RewardPackDefinition(rewardsData.GetString("rewardId"), rewardsData.GetString("affinity"), rewardsData.GetInt("eventNumber"),rewardsData.GetBoolean("canBeOpenedOnlyOnce") , rewardsData.GetString("currencyType"),rewardsData.GetString("endTime"));
				rewardsDefinitions.RewardPacks.Add(RewardDefinition);
				// The teaser is a single nested object, not a list, and its count is unwrapped, so
				// every reward pack needs a teaserReward with a count.
				GameSparks.Core.GSData teaserRewardData = rewardsData.GetGSData("teaserReward");


				RewardDefinition.TeaserReward = new GameItems.GameItem(teaserRewardData.GetString("itemId"), teaserRewardData.GetInt("count").Value, teaserRewardData.GetInt("rarity"));
				System.Collections.Generic.List<GameSparks.Core.GSData> tiersList = rewardsData.GetGSDataList("tiers");
				foreach (GameSparks.Core.GSData tierData in tiersList)
				{
					// All four tier fields are unwrapped. The tier is attached with AddTier before
					// its guaranteed and random rewards are filled into that same tier object.
					RewardPackDefinitions.RewardPackTier RewardTier = new RewardPackDefinitions.RewardPackTier(tierData.GetInt("tierNumber").Value, tierData.GetInt("price").Value, tierData.GetInt("radomRewardsToShow").Value, tierData.GetBoolean("featureFirstGuaranteedReward").Value);
					RewardDefinition.AddTier(RewardTier);
					System.Collections.Generic.List<GameSparks.Core.GSData> rewardsGuaranteedList = tierData.GetGSDataList("rewardsGuaranteed");
					foreach (GameSparks.Core.GSData rewardData in rewardsGuaranteedList)
					{
						RewardTier.RewardsGuaranteed.Add(new GameItems.GameItem(rewardData.GetString("itemId"), rewardData.GetInt("count").Value, rewardData.GetInt("rarity")));
					}
					System.Collections.Generic.List<GameSparks.Core.GSData> rewardsRandomList = tierData.GetGSDataList("rewardsRandom");
					foreach (GameSparks.Core.GSData rewardData in rewardsRandomList)
					{
						RewardTier.RewardsRandom.Add(new GameItems.GameItem(rewardData.GetString("itemId"), rewardData.GetInt("count").Value, rewardData.GetInt("rarity")));
					}
				}
			}
			GameInfoManager.instance.RewardPackDefinitions = rewardsDefinitions;

			//LEADERBOARD EVENTS
			System.Collections.Generic.List<GameSparks.Core.GSData> leaderboardEventRewardsDefinitionsList = response.ScriptData.GetGSDataList("leaderboardEventRewards_data");
			LeaderboardEventRewardsDefinitions leaderboardEventRewardsDefinitions = new LeaderboardEventRewardsDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in leaderboardEventRewardsDefinitionsList)
			{
				// rankMin is unwrapped and required, while rankMax is passed as nullable, so a
				// rank band may have no upper bound set.
				LeaderboardEventRewardsDefinitions.EventRewardDefiniton ERD = new LeaderboardEventRewardsDefinitions.EventRewardDefiniton(gameSparksData.GetString("league"), gameSparksData.GetString("type"), gameSparksData.GetInt("rankMin").Value , gameSparksData.GetInt("rankMax"));
				leaderboardEventRewardsDefinitions.EventRewardsDefinitons.Add(ERD);
				System.Collections.Generic.List<GameSparks.Core.GSData> itemDataList = gameSparksData.GetGSDataList("rewards");
				foreach (GameSparks.Core.GSData itemData in itemDataList)
				{
					// Rewards are added to the Items collection of the definition's Rewards object
					// rather than through AddItem.
					ERD.Rewards.Items.Add(new GameItems.GameItem(itemData.GetString("itemId"), itemData.GetInt("count").Value, itemData.GetInt("rarity")));
				}
				// Guild rewards are optional: the list is read only when the key exists, otherwise
				// RewardsGuild is left as constructed.
				if (gameSparksData.ContainsKey("rewardsGuild"))
				{
					itemDataList = gameSparksData.GetGSDataList("rewardsGuild");
					foreach (GameSparks.Core.GSData itemData in itemDataList)
					{
						ERD.RewardsGuild.Items.Add(new GameItems.GameItem(itemData.GetString("itemId"), itemData.GetInt("count").Value, itemData.GetInt("rarity")));
					}
				}
			}
			GameInfoManager.instance.LeaderboardEventRewardsDefinitions = leaderboardEventRewardsDefinitions;

			//CAMPAIGN MISSIONS
			System.Collections.Generic.List<GameSparks.Core.GSData> campaignMissionsList = response.ScriptData.GetGSDataList("campaignMissions_data");
			CampaignMissionDefinitions campaignMissionDefinitions = new CampaignMissionDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in campaignMissionsList)
			{
				// bossLevel and treasureGoblinLevel stay nullable, while the ids, energy cost and
				// both star time limits are unwrapped.
				CampaignMissionDefinitions.CampaignMissionDefinition campaignMissionDefinition = new CampaignMissionDefinitions.CampaignMissionDefinition(gameSparksData.GetInt("campaignId").Value, gameSparksData.GetInt("missionId").Value,gameSparksData.GetString("affinity"), gameSparksData.GetInt("energyCost").Value, gameSparksData.GetInt("star2TimeLimit").Value, gameSparksData.GetInt("star3TimeLimit").Value, gameSparksData.GetBoolean("bossLevel"),gameSparksData.GetBoolean("treasureGoblinLevel"));
				// The mission is registered before its rewards and waves are read; those are then
				// added to this same object.
				campaignMissionDefinitions.AddMissionDefinition(campaignMissionDefinition);
				System.Collections.Generic.List<GameSparks.Core.GSData> possibleRewardsList = gameSparksData.GetGSDataList("possibleRewards");
				foreach (GameSparks.Core.GSData gameSparksData2 in possibleRewardsList)
				{
					campaignMissionDefinition.PossibleRewards.Add(new GameItems.GameItem(gameSparksData2.GetString("itemId"), gameSparksData2.GetInt("count").Value, gameSparksData2.GetInt("rarity")));
				}

				possibleRewardsList = gameSparksData.GetGSDataList("firstVictoryRewards");
				foreach (GameSparks.Core.GSData gameSparksData2 in possibleRewardsList)
				{
					campaignMissionDefinition.FirstVictoryRewards.Add(new GameItems.GameItem(gameSparksData2.GetString("itemId"), gameSparksData2.GetInt("count").Value, gameSparksData2.GetInt("rarity")));
				}

				System.Collections.Generic.List<GameSparks.Core.GSData> enemyWaveList = gameSparksData.GetGSDataList("enemyWaves");
				foreach (GameSparks.Core.GSData gameSparksData3 in enemyWaveList)
				{
					CampaignMissionDefinitions.EnemyWave enemyWave = new CampaignMissionDefinitions.EnemyWave((gameSparksData3.GetInt("id")).Value);
					campaignMissionDefinition.AddWave(enemyWave);
					System.Collections.Generic.List<GameSparks.Core.GSData> enemiesList = gameSparksData3.GetGSDataList("enemies");
					foreach (GameSparks.Core.GSData gameSparksData4 in enemiesList)
					{
						// A null abilities list only triggers a warning naming the campaign and
						// mission ids. The enemy is still added on the next line with that null
						// list.
						if (gameSparksData4.GetStringList("abilities") == null)
						{
							Debug.LogWarning("Enemy nema zadnou abilitu, Kampan : " + campaignMissionDefinition.CampaignId + " mission : " + campaignMissionDefinition.MissionId);
						}
						enemyWave.Enemies.Add(new CampaignMissionDefinitions.BattleEnemy(gameSparksData4.GetString("id"), (gameSparksData4.GetInt("health")).Value, gameSparksData4.GetStringList("abilities")));
					}
				}
			}
			GameInfoManager.instance.CampaignMissionDefinitions = campaignMissionDefinitions;

			//ENCOUNTERS REWARDS
			System.Collections.Generic.List<GameSparks.Core.GSData> rewardEncounterList = response.ScriptData.GetGSDataList("encounterRewards_data");
			RewardEncounterDefinitions rewardEncounterDefinitions = new RewardEncounterDefinitions();
			foreach (GameSparks.Core.GSData encounterRewardData in rewardEncounterList)
			{
				RewardEncounterDefinitions.EncounterReward encounterReward = new RewardEncounterDefinitions.EncounterReward(encounterRewardData.GetString("rewardName"), (encounterRewardData.GetFloat("rewardLevelMult")).Value);
				System.Collections.Generic.List<GameSparks.Core.GSData> rewards_Set = encounterRewardData.GetGSDataList("rewardsParticipation");
				// The same default-to-0 rarity pattern is repeated for all five encounter reward
				// categories. Each category fills its own collection, and the reset inside each
				// loop keeps one item's rarity from leaking into the next.
				int rarityFromItem = 0;
				foreach (GameSparks.Core.GSData itemData in rewards_Set)
				{
					rarityFromItem = 0;
					if (itemData.ContainsKey("rarity"))
					{
						rarityFromItem = (itemData.GetInt("rarity")).Value;
					}
					encounterReward.Rewards_Participation.AddItem(new GameItems.GameItem(itemData.GetString("itemId"), (itemData.GetInt("count")).Value, rarityFromItem));
				}

				rewards_Set = encounterRewardData.GetGSDataList("rewardsRally");
				rarityFromItem = 0;
				foreach (GameSparks.Core.GSData itemData in rewards_Set)
				{
					rarityFromItem = 0;
					if (itemData.ContainsKey("rarity"))
					{
						rarityFromItem = (itemData.GetInt("rarity")).Value;
					}
					encounterReward.Rewards_Rally.AddItem(new GameItems.GameItem(itemData.GetString("itemId"), (itemData.GetInt("count")).Value, rarityFromItem));
				}

				rewards_Set = encounterRewardData.GetGSDataList("rewardsMVP");
				rarityFromItem = 0;
				foreach (GameSparks.Core.GSData itemData in rewards_Set)
				{
					rarityFromItem = 0;
					if (itemData.ContainsKey("rarity"))
					{
						rarityFromItem = (itemData.GetInt("rarity")).Value;
					}
					encounterReward.Rewards_MVP.AddItem(new GameItems.GameItem(itemData.GetString("itemId"), (itemData.GetInt("count")).Value, rarityFromItem));
				}

				rewards_Set = encounterRewardData.GetGSDataList("rewardsFinisher");
				rarityFromItem = 0;
				foreach (GameSparks.Core.GSData itemData in rewards_Set)
				{
					rarityFromItem = 0;
					if (itemData.ContainsKey("rarity"))
					{
						rarityFromItem = (itemData.GetInt("rarity")).Value;
					}
					encounterReward.Rewards_Finisher.AddItem(new GameItems.GameItem(itemData.GetString("itemId"), (itemData.GetInt("count")).Value, rarityFromItem));
				}

				rewards_Set = encounterRewardData.GetGSDataList("rewardsFinder");
				rarityFromItem = 0;
				foreach (GameSparks.Core.GSData itemData in rewards_Set)
				{
					rarityFromItem = 0;
					if (itemData.ContainsKey("rarity"))
					{
						rarityFromItem = (itemData.GetInt("rarity")).Value;
					}
					encounterReward.Rewards_Finder.AddItem(new GameItems.GameItem(itemData.GetString("itemId"), (itemData.GetInt("count")).Value, rarityFromItem));
				}
				// The encounter reward is appended only after all five categories have been
				// filled.
				rewardEncounterDefinitions.EncounterRewards.Add(encounterReward);
			}
			GameInfoManager.instance.RewardEncounterDefinitions = rewardEncounterDefinitions;

			//STORE-ITEMS
			System.Collections.Generic.List<GameSparks.Core.GSData> storeItemsList = response.ScriptData.GetGSDataList("stores_data");
			StoreItemsDefinitions storeItemsDefinitions = new StoreItemsDefinitions();
			foreach (GameSparks.Core.GSData gameSparksData in storeItemsList)
			{
				// Store rarity defaults to 0 when absent, so every store item definition gets an
				// int rarity, never null.
				int rarity = 0;
				if (gameSparksData.ContainsKey("rarity"))
				{
					rarity = (gameSparksData.GetInt("rarity")).Value;
				}
				// The store item's unique id comes from the nested _id object's $oid string.
				// price, count, stockSize and isResetable are unwrapped and required.
				storeItemsDefinitions.ItemDefinitions.Add(new StoreItemsDefinitions.StoreItemDefinition(gameSparksData.GetGSData("_id").GetString("$oid"), gameSparksData.GetString("storeId"), gameSparksData.GetString("itemId"), gameSparksData.GetString("type"), gameSparksData.GetInt("price").Value, gameSparksData.GetInt("count").Value, gameSparksData.GetString("priceCurrency"), gameSparksData.GetInt("stockSize").Value, rarity, gameSparksData.GetBoolean("isResetable").Value));
			}
			GameInfoManager.instance.StoreItemsDefinitions = storeItemsDefinitions;

			//STORE-ITEMS PLAYER PURCHASES
			System.Collections.Generic.List<GameSparks.Core.GSData> storePurchasesList = response.ScriptData.GetGSDataList("storePurchases_data");
			PlayerStorePurchases playerStorePurchases = new PlayerStorePurchases();
			// A null purchases list is tolerated, and an empty PlayerStorePurchases is still
			// stored. Dungeons differ here: a null list leaves the old dungeon set in place.
			if (storePurchasesList != null)
			{
				foreach (GameSparks.Core.GSData gameSparksData in storePurchasesList)
				{
					playerStorePurchases.StorePurchasesList.Add(new PlayerStorePurchases.StorePurchase(gameSparksData.GetString("storeItemUID")));
				}
			}
			GameInfoManager.instance.PlayerStorePurchases = playerStorePurchases;

			
			// The follow-up requests start only on success and only after every definition set has
			// been stored, using the current player's id.
			GetPlayerDataExtened(GameInfoManager.instance.PlayerInfo.PlayerID, GetPlayerDataOtherRetrieved);
			GetPlayerInventory(OnGetPlayerInventoryRetrieved);
			// The inbox request is passed a null callback.
			GetPlayerInbox(null);
		}
		else
		{
			Debug.Log("Error retrieving game definition list...");
			// On failure no definition set is replaced and none of the follow-up requests are
			// sent.
			PrintErrors(response.Errors);
		}
	}
}

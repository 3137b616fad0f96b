/*
 * Sends player-related requests to the GameSparks backend and turns the replies into game objects.
 * Each public method stores the caller's optional callback in a same-named field of the manager,
 * builds a LogEventRequest (or a leaderboard request) with an event key and attributes, sends it,
 * and often shows the loading screen. The matching private callback hides that screen, reads
 * ScriptData on success or logs the errors on failure, and then calls the stored callback. The
 * callback runs even on failure, with a default value such as null, an empty collection, -1, 0 or
 * DateTime.MinValue. Each operation keeps only one callback field, so a second call of the same
 * kind made before the first reply arrives replaces the first caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Core;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GameSparksManager : MonoBehaviour
{

    #region PlayerDataOther
    /// <summary>
    /// Asks the server for another player's extended data by id. The stored callback later receives
    /// the parsed PlayerDataExtended, or null if the request fails. The loading screen is shown
    /// after Send, and GetPlayerDataOtherCallback hides it.
    /// </summary>
    public void GetPlayerDataExtened(string playerId, System.Action<PlayerDataExtended> OnGetPlayerDataExtened = null)
    {
        this.OnGetPlayerDataExtened = OnGetPlayerDataExtened;

        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_GetPlayerDataOther");
        _request.SetEventAttribute("playerID", playerId);

        _request.Send(GetPlayerDataOtherCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }
    /// <summary>
    /// Stores the loaded data on the shared PlayerInfo and raises this part's loaded flag before
    /// calling EverythingIsLoaded. That order lets the overall check see the player-other data as
    /// finished.
    /// </summary>
    private void GetPlayerDataOtherRetrieved(PlayerDataExtended data)
    {
        Debug.Log("Extended data reloudnoty!!!");

        GameInfoManager.instance.PlayerInfo.PlayerDataExtended = data;

        EverythingLoaded_PlayerDataOther = true;
        EverythingIsLoaded();
    }
    /// <summary>
    /// Builds a PlayerDataExtended from the event's ScriptData. Cards come first because the deck
    /// loop needs the finished card collection. The required integer fields are read with .Value,
    /// so a missing key throws instead of defaulting. The decks, campaignMissions, goodieTimers,
    /// dailyStagedRewards, packsOpen and tutorialParts lists must be present, because only
    /// dungeonMissions and inappDeals are checked before iteration.
    /// </summary>
    private void GetPlayerDataOtherCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        // Created before the success check but used only on success. On failure playerDataExtended
        // stays null, and the callback receives null.
        PlayerCards playerCards = new PlayerCards();
        PlayerDataExtended playerDataExtended = null;
        if (!response.HasErrors)
        {
            Debug.Log("Player other data retrieved!"+ response.JSONString);

            // LOAD CARDS 
            List<GSData> playerCardsData = response.ScriptData.GetGSDataList("cards_data");
            // Each entry in cards_data becomes one PlayerCard, keyed by the "$oid" string inside
            // its nested "_id" object.
            foreach( GSData cardData in playerCardsData)
            {
                // rarity and exp are required (.Value). awakenRank is passed as a nullable int, so
                // a card without that key is still accepted.
                playerCards.CardsList.Add(new PlayerCards.PlayerCard(
                                                                        cardData.GetGSData("_id").GetString("$oid"),
                                                                        cardData.GetString("cardId"),
                                                                        cardData.GetInt("rarity").Value,
                                                                        cardData.GetInt("exp").Value,
                                                                        cardData.GetInt("awakenRank")

                                        ));
            }

            // Decks, missions, timers, rewards, packs, tutorial parts and deals are all read from
            // this nested playerDataOther object, not from the top level of ScriptData.
            GSData playerDataOther = response.ScriptData.GetGSData("playerDataOther");

            // LOAD DECKS
            List<GSData> decks = playerDataOther.GetGSDataList("decks");

            // The scalar profile fields are read here. The two rate-me values are passed as
            // nullable ints and may be missing, while the four .Value reads must exist in the
            // reply.
            playerDataExtended = new PlayerDataExtended(playerDataOther.GetString("bio"),
                                                        playerDataOther.GetString("guild"),
                                                        playerDataOther.GetString("customCountry"),
                                                        playerDataOther.GetString("playerPortraitId"),
                                                        playerDataOther.GetString("heroClass"),
                                                        playerDataOther.GetString("guildInviteType"),
                                                        playerDataOther.GetInt("campaignMissionsWon").Value,
                                                        playerDataOther.GetInt("xp").Value,
                                                        playerDataOther.GetInt("cardCapacityIncrementBougth").Value,
                                                        playerDataOther.GetInt("rallyGuildCharges").Value,
                                                        playerDataOther.GetInt("rateMeRewardClaimed"),
                                                        playerDataOther.GetInt("rateMeButtonClicked")
                                                        );


            // Every deck is added with its id, name, five card ids and the card collection built
            // above, so this loop has to run after the cards loop.
            foreach (GSData playerDeck in decks)
            {
                playerDataExtended.Decks.AddDeck(playerDeck.GetInt("id").Value,
                                                playerDeck.GetString("deckName"),
                                                playerDeck.GetString("card1"),
                                                playerDeck.GetString("card2"),
                                                playerDeck.GetString("card3"),
                                                playerDeck.GetString("card4"),
                                                playerDeck.GetString("card5"),
                                                playerCards);

            }

            //LOAD CAMPAIGN MISSIONS
            List<GSData> campaignMissions = playerDataOther.GetGSDataList("campaignMissions");
            foreach(GSData campaignMissionData in campaignMissions)
            {
                // Each campaign mission needs campaignId, id and time. A missing one throws at its
                // .Value read.
                playerDataExtended.CampaignMissions.AddMission(new CampaignMissions.CampaignMission(
                    campaignMissionData.GetInt("campaignId").Value,
                    campaignMissionData.GetInt("id").Value,
                    campaignMissionData.GetInt("time").Value));
            }

            //LOAD DUNGEON MISSIONS
            List<GSData> dungeonMissions = playerDataOther.GetGSDataList("dungeonMissions");
            // A missing dungeonMissions list only logs a warning, and the rest of the profile
            // still loads with no dungeon missions.
            if (dungeonMissions != null)
            {
                foreach (GSData dungeonMissionData in dungeonMissions)
                {
                    playerDataExtended.DungeonMissions.AddMission(new DungeonMissions.DungeonMission(
                        dungeonMissionData.GetString("dungeonId"),
                        dungeonMissionData.GetInt("id").Value,
                        dungeonMissionData.GetBoolean("finished").Value
                        ));
                }
            }else
            {
                Debug.LogWarning("ERROR LOADING DUNGEON MISSIONS");
            }
            

            // LOAD GOODIE TIMERS
            List<GSData> goodieTimers = playerDataOther.GetGSDataList("goodieTimers");
            foreach( GSData timerData in goodieTimers)
            {
                // Each goodie timer keeps its id and its startTime as a long, exactly as the
                // server sent it.
                playerDataExtended.GoodieTimers.GoodieTimersList.Add(
                        new GoodieTimers.GoodieTimer(
                            timerData.GetString("timerId"),
                            timerData.GetLong("startTime").Value
                        ));
            }

            //LOAD DAILY STAGED REWARDS
            List<GSData> dailyStagedRewards = playerDataOther.GetGSDataList("dailyStagedRewards");
            foreach( GSData dailyStagedReward in dailyStagedRewards)
            {
                // Each daily staged reward needs all four fields. endDate and lastDateClaimed are
                // kept as raw longs.
                playerDataExtended.DailyStagedRewards.DailyStagedRewardList.Add(
                    new DailyStagedRewards.DailyStagedReward(
                        dailyStagedReward.GetString("dailyStageRewardId"),
                        dailyStagedReward.GetLong("endDate").Value,
                        dailyStagedReward.GetLong("lastDateClaimed").Value,
                        dailyStagedReward.GetInt("dayStagesClaimed").Value
                        ));
            }


            //LOAD PACKS OPENED
            List<GSData> packsOpened = playerDataOther.GetGSDataList("packsOpen");
            foreach( GSData packOpened in packsOpened)
            {
                // Pack ids are passed to AddPacksOpened with their opened counts.
                playerDataExtended.AddPacksOpened(packOpened.GetString("packId"), packOpened.GetInt("openedCount").Value);
            }


            //LOAD TUTORIAL PARTS
            List<GSData> tutorialPartsFinished = playerDataOther.GetGSDataList("tutorialParts");
            foreach( GSData tutorialPartFinished in tutorialPartsFinished)
            {
                // Each tutorial part is recorded with its finished flag, which must be present.
                playerDataExtended.AddTutorialPart(tutorialPartFinished.GetString("partId"), tutorialPartFinished.GetBoolean("isFinished").Value);
            }


            //LOAD INAPP DEALS
            if ( playerDataOther.ContainsKey("inappDeals"))
            {
                List<GSData> inappDeals = playerDataOther.GetGSDataList("inappDeals");
                foreach( GSData inappDeal in inappDeals)
                {
                    playerDataExtended.AddInappDeal(inappDeal.GetString("dealId"), inappDeal.GetLong("startTimestamp").Value);
                }
            }



            // SAVE CARDS 
            playerDataExtended.Cards = playerCards;



        }else
        {
            Debug.Log("Error retrieving player other data...");
            PrintErrors(response.Errors);
        }
        // Runs on both success and failure. Callers must treat a null argument as a failed load.
        if(OnGetPlayerDataExtened != null)
        {
            OnGetPlayerDataExtened(playerDataExtended);
        }
    }
    #endregion

    #region GuildProfile
    /// <summary>
    /// Sends the edited guild profile. The recruitment type goes as the enum member's name, and the
    /// description and country id go as given.
    /// </summary>
    public void SaveGuildEdit(GuildInfo guildInfo, System.Action OnSaveGuildEdit = null)
    {
        this.OnSaveGuildEdit = OnSaveGuildEdit;
        LogEventRequest _request = new LogEventRequest();
        _request.SetEventKey("event_SaveGuildProfile");
        _request.SetEventAttribute("recruitmentType", guildInfo.Recruitment_Type.ToString());
        _request.SetEventAttribute("description", guildInfo.Description);
        _request.SetEventAttribute("country",guildInfo.CountryId);


        _request.Send(OnSaveGuildEditCallback);
    }
    /// <summary>
    /// The stored callback has no success flag and runs after both outcomes. Callers cannot tell
    /// from it whether the save worked.
    /// </summary>
    private void OnSaveGuildEditCallback(LogEventResponse response)
    {

        if (!response.HasErrors)
        {
            Debug.Log("Guild Profile saved!");
        }
        else
        {
            Debug.Log("Error saving Guild Profile...");
            PrintErrors(response.Errors);
        }
        if (OnSaveGuildEdit != null)
        {
            OnSaveGuildEdit();
        }
    }
    #endregion GuildProfile

    #region PlayerProfile

    /// <summary>
    /// Sends the editable profile fields. Portrait id, invite type and hero class are sent as their
    /// ToString text, and bio and country are cast to string first. Unlike the load call, no
    /// loading screen is shown.
    /// </summary>
    public void SavePlayerProfile(PlayerDataExtended _playerData, System.Action OnSavePlayerProfile = null)
    {
        this.OnSavePlayerProfile = OnSavePlayerProfile;
        LogEventRequest _request = new LogEventRequest();

        Debug.Log("Ukladam hero class: " + _playerData.HeroClass.ToString());

        _request.SetEventKey("event_SavePlayerProfile");
        _request.SetEventAttribute("playerPortrait", _playerData.PlayerPortraitId.ToString());
        _request.SetEventAttribute("playerBio", (string)_playerData.Bio);
        _request.SetEventAttribute("playerCountry", (string)_playerData.CustomCountry);
        _request.SetEventAttribute("guildInviteType", _playerData.GuildInviteType.ToString());
        _request.SetEventAttribute("heroClass", _playerData.HeroClass.ToString());

        _request.Send(SavePlayerProfileCallback);
    }
    /// <summary>
    /// Same pattern as the guild save: errors are only logged, and the parameterless callback fires
    /// either way.
    /// </summary>
    private void SavePlayerProfileCallback(LogEventResponse response)
    {

        if (!response.HasErrors)
        {
            Debug.Log("Player Profile saved!");
        }
        else
        {
            Debug.Log("Error saving Player Profile...");
            PrintErrors(response.Errors);
        }
        if (OnSavePlayerProfile != null)
        {
            OnSavePlayerProfile();
        }
    }
    #endregion

    #region InappDeals
    /// <summary>
    /// Tells the server the player declined the given deal, sending the enum member's name as
    /// dealId.
    /// </summary>
    public void InappDealRejected(LegendaryGlobals.INAPP_DEALS_ID _dealId, System.Action OnInappDealRejected = null)
    {
        this.OnInappDealRejected = OnInappDealRejected;
        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_InappDealRejected");
        _request.SetEventAttribute("dealId", _dealId.ToString());

        _request.Send(InappDealRejectedCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }
    /// <summary>
    /// Hides the loading screen before anything else, so it also closes on error. The callback
    /// carries no result.
    /// </summary>
    private void InappDealRejectedCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        if (!response.HasErrors)
        {
            Debug.Log("Inapp deal rejected!");
        }else
        {
            Debug.Log("Error rejecting inapp deal");
            PrintErrors(response.Errors);
        }
        if(OnInappDealRejected != null)
        {
            OnInappDealRejected();
        }
    }
    #endregion InappDeals

    #region Goodie Timers
    /// <summary>
    /// Asks the server to start the named goodie timer. The caller receives the start time that the
    /// server assigned, not a local clock value.
    /// </summary>
    public void StartGoodieTimer(LegendaryGlobals.GOODIE_TIMER_ID _timerId, System.Action<DateTime> OnStartGoodieTimer = null)
    {
        this.OnStartGoodieTimer = OnStartGoodieTimer;

        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_StartGoodieTimer");
        _request.SetEventAttribute("goodieTimerId", _timerId.ToString());

        _request.Send(StartGoodieTimerCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }
    /// <summary>
    /// The result defaults to DateTime.MinValue, so a caller can recognise a failed start by that
    /// value.
    /// </summary>
    private void StartGoodieTimerCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        DateTime utcstartTime = DateTime.MinValue;
        if (!response.HasErrors)
        {
            Debug.Log("Goodie Timer Started!");


            // The server's startTime long is cast to double and converted to a UTC DateTime by
            // Utils.GetUTCDateTimeFromMiliseconds.
            utcstartTime = Utils.GetUTCDateTimeFromMiliseconds((double)response.ScriptData.GetLong("startTime").Value);

        }else
        {
            Debug.Log("Error Starting Goodie Timer");
            PrintErrors(response.Errors);
        }

        if (OnStartGoodieTimer != null)
        {
            OnStartGoodieTimer(utcstartTime);
        }
    }

    /// <summary>
    /// Asks the server to collect the named timer. The rewards it grants come back through the
    /// callback as GameItems.
    /// </summary>
    public void CollectGoodieTimer(LegendaryGlobals.GOODIE_TIMER_ID _timerId, System.Action<GameItems> OnCollectGoodieTimer = null)
    {
        this.OnCollectGoodieTimer = OnCollectGoodieTimer;
        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_CollectGoodieTimer");
        _request.SetEventAttribute("goodieTimerId", _timerId.ToString());

        _request.Send(CollectGoodieTimerCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }
    /// <summary>
    /// Starts from an empty GameItems, so on failure the callback gets an empty collection rather
    /// than null.
    /// </summary>
    private void CollectGoodieTimerCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        GameItems _gameItems = new GameItems();
        if (!response.HasErrors)
        {
            Debug.Log("Goodie Timer collected! " + response.JSONString);

            // LOAD REWARDS

            List<GSData> rewards = response.ScriptData.GetGSDataList("rewards_list");

            // Each rewards_list entry must have itemId and count. rarity is passed as a nullable
            // int and may be absent.
            foreach( GSData reward in rewards)
            {
                _gameItems.Items.Add(new GameItems.GameItem(reward.GetString("itemId"),
                                                            reward.GetInt("count").Value,
                                                            reward.GetInt("rarity")
                                    ));
            }


        }
        else
        {
            Debug.Log("Error Collecting Goodie Timer");
            PrintErrors(response.Errors);
        }

        if (OnCollectGoodieTimer != null)
        {
            OnCollectGoodieTimer(_gameItems);
        }
    }


    #endregion

    #region DailyStagedRewards
    /// <summary>
    /// Claims the given daily staged reward by its enum name. Unlike the goodie-timer calls, no
    /// loading screen is shown.
    /// </summary>
    public void ClaimDailyStagedReward( LegendaryGlobals.DAILY_STAGED_REWARDS_ID _dailyStagedRewardId, System.Action<GameItems> OnClaimDailyStagedReward = null)
    {
        this.OnClaimDailyStagedReward = OnClaimDailyStagedReward;

        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_ClaimDailyStagedReward");
        _request.SetEventAttribute("id", _dailyStagedRewardId.ToString());

        _request.Send(ClaimDailyStagedRewardCallback);
    }
    /// <summary>
    /// Parses rewards_list exactly as CollectGoodieTimerCallback does. On failure an empty
    /// GameItems is passed on.
    /// </summary>
    private void ClaimDailyStagedRewardCallback(LogEventResponse response)
    {
        GameItems _gameItems = new GameItems();
        if (!response.HasErrors)
        {
            Debug.Log("Daily Staged reward claimed! " + response.JSONString);

            // LOAD REWARDS

            List<GSData> rewards = response.ScriptData.GetGSDataList("rewards_list");

            foreach (GSData reward in rewards)
            {
                _gameItems.Items.Add(new GameItems.GameItem(reward.GetString("itemId"),
                                                            reward.GetInt("count").Value,
                                                            reward.GetInt("rarity")
                                    ));
            }


        }
        else
        {
            Debug.Log("Error Claiming Daily staged reward");
            PrintErrors(response.Errors);
        }

        if (OnClaimDailyStagedReward != null)
        {
            OnClaimDailyStagedReward(_gameItems);
        }
    }
    #endregion

    #region TutorialParts
    /// <summary>
    /// Marks the given tutorial part as finished on the server, sending the enum member's name as
    /// partId.
    /// </summary>
    public void SaveTutorialPartFinished(LegendaryGlobals.TUTORIAL_PART_ID _partId,System.Action<string> OnSaveTutorialPartFinished = null)
    {
        this.OnSaveTutorialPartFinished = OnSaveTutorialPartFinished;
        LogEventRequest _request = new LogEventRequest();


        _request.SetEventKey("event_TutorialPartFinished");
        _request.SetEventAttribute("partId", _partId.ToString());


        _request.Send(SaveTutorialPartFinishedCallback);
    }
    /// <summary>
    /// Returns the part id that the server echoes in tutorialPart. The value is string.Empty when
    /// the request fails, so an empty string means failure.
    /// </summary>
    private void SaveTutorialPartFinishedCallback(LogEventResponse response)
    {
        string _finishedPartId = string.Empty;
        if (!response.HasErrors)
        {
            Debug.Log("Tutorial Part saved! " + response.JSONString);

            _finishedPartId = response.ScriptData.GetString("tutorialPart");



        }
        else
        {
            Debug.Log("Error Saving tutorial part");
            PrintErrors(response.Errors);
        }

        if (OnSaveTutorialPartFinished != null)
        {
            OnSaveTutorialPartFinished(_finishedPartId);
        }
    }

    #endregion

    #region Deck
    /// <summary>
    /// Saves one deck by id with a name and exactly five card ids. deckId is sent as a number and
    /// the rest as strings.
    /// </summary>
    public void SavePlayerDeck(int _deckId,string _deckName, string _card1, string _card2,string _card3,string _card4,string _card5, Action<bool> OnSavePlayerDeck = null)
    {
        this.OnSavePlayerDeck = OnSavePlayerDeck;
        LogEventRequest _request = new LogEventRequest();




        _request.SetEventKey("event_SavePlayerDeck");
        _request.SetEventAttribute("deckId", _deckId);
        _request.SetEventAttribute("deckName", _deckName);
        _request.SetEventAttribute("deckCard1", _card1);
        _request.SetEventAttribute("deckCard2", _card2);
        _request.SetEventAttribute("deckCard3", _card3);
        _request.SetEventAttribute("deckCard4", _card4);
        _request.SetEventAttribute("deckCard5", _card5);

        _request.Send(SavePlayerDeckCallback);
    }
    /// <summary>
    /// The callback receives true only when the response had no errors.
    /// </summary>
    private void SavePlayerDeckCallback(LogEventResponse response)
    {

        if (!response.HasErrors)
        {
            Debug.Log("Deck saved!");
        }
        else
        {
            Debug.Log("Error saving deck...");
            PrintErrors(response.Errors);
        }
        if (OnSavePlayerDeck != null)
        {
            OnSavePlayerDeck(!response.HasErrors);
        }
    }

    #endregion

    #region Awaken
    /// <summary>
    /// Asks the server to awaken one card by consuming another, both given by unique id.
    /// </summary>
    public void AwakenCard( string _cardToAwakenUID, string _cardToConsumeUID, Action<bool> OnAwakenCard = null)
    {
        this.OnAwakenCard = OnAwakenCard;
        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_AwakenCard");
        _request.SetEventAttribute("cardToAwakenUid", _cardToAwakenUID);
        _request.SetEventAttribute("cardToConsumeUid", _cardToConsumeUID);

        _request.Send(AwakenCardCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }
    /// <summary>
    /// Hides the loading screen and reports success as a bool, the negation of HasErrors.
    /// </summary>
    private void AwakenCardCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        if (!response.HasErrors)
        {
            Debug.Log("Card Awakened Up! :");
        }
        else
        {
            Debug.Log("Error Awakening  card...");
            PrintErrors(response.Errors);
        }
        if (OnAwakenCard != null)
        {
            OnAwakenCard(!response.HasErrors);
        }
    }

    #endregion

    #region PowerUp
    /// <summary>
    /// Powers up one card using six other card unique ids, each sent as its own cardUID_n
    /// attribute.
    /// </summary>
    public void PowerUpCard(string _cardToPowerUpUID, string _card1UID, string _card2UID, string _card3UID, string _card4UID, string _card5UID,string _card6UID, Action<bool,int,int> OnPowerUpCard = null)
    {
        this.OnPowerUpCard = OnPowerUpCard;
        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_PowerUpCard");
        _request.SetEventAttribute("cardToPowerUpUID", _cardToPowerUpUID);
        _request.SetEventAttribute("cardUID_1",_card1UID);
        _request.SetEventAttribute("cardUID_2", _card2UID);
        _request.SetEventAttribute("cardUID_3", _card3UID);
        _request.SetEventAttribute("cardUID_4", _card4UID);
        _request.SetEventAttribute("cardUID_5", _card5UID);
        _request.SetEventAttribute("cardUID_6", _card6UID);
        Debug.Log("Volam Send");
        // The two log calls around Send only mark that the request call returned. The result
        // arrives later in PowerUpCardCallback.
        _request.Send(PowerUpCardCallback);
        Debug.Log("Send zavolan");
        ImmortalUIManager.instance.LoadingScreen.Show();
    }
    /// <summary>
    /// Reports success plus totalExp and bonusAmount from the server. Both stay 0 on failure, so
    /// the bool must be checked before the numbers are trusted.
    /// </summary>
    private void PowerUpCardCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        int _expGained = 0;
        int _bonusAmount = 0;
        if (!response.HasErrors)
        {
            Debug.Log("Card Powered Up! :");
            _expGained = response.ScriptData.GetInt("totalExp").Value;
            _bonusAmount = response.ScriptData.GetInt("bonusAmount").Value;


            Debug.Log("expGained! :" + _expGained.ToString());
            Debug.Log("bonusAmount! :" + _bonusAmount.ToString());
        }
        else
        {
            Debug.Log("Error power upping card...");
            PrintErrors(response.Errors);
        }
        if(OnPowerUpCard != null)
        {
            OnPowerUpCard(!response.HasErrors, _expGained, _bonusAmount);
        }
    }

    #endregion Powerup

    #region FortuneFavorBonus
    /// <summary>
    /// Requests a fortune-favor bonus for one card. The ObscuredInt gem amount is converted to a
    /// plain int for the request attribute.
    /// </summary>
    public void DrawFortuneFavorBonus(string cardUID, ObscuredInt _drawForGems, System.Action<ObscuredInt,ObscuredInt> OnDrawFortuneFavorBonus = null)
    {
        this.OnDrawFortuneFavorBonus = OnDrawFortuneFavorBonus;
        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_DrawFortuneFavorBonus");
        _request.SetEventAttribute("drawForGems", (int)_drawForGems);
        _request.SetEventAttribute("cardUID", cardUID);

        _request.Send(DrawFortuneFavorBonusCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }
    /// <summary>
    /// Keeps the returned bonus and bonus experience in ObscuredInt values. On failure both stay 0.
    /// </summary>
    private void DrawFortuneFavorBonusCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        ObscuredInt _bonus = 0;
        ObscuredInt _expGained = 0;
        if (!response.HasErrors)
        {
            Debug.Log("Fortune Favor Bonus Reciveved!");
            _bonus = response.ScriptData.GetInt("bonusAmount").Value;
            _expGained  = response.ScriptData.GetInt("bonusExpGained").Value;
        }
        else
        {
            Debug.Log("Error getting Fortune Favor Bonus...");
            PrintErrors(response.Errors);
        }
        if(OnDrawFortuneFavorBonus != null)
        {
            OnDrawFortuneFavorBonus(_bonus,_expGained);
        }
    }
    #endregion FortuneFavorBonus

    #region Leaderboards
    /// <summary>
    /// Reads the player's entry in a single leaderboard, the current division leaderboard named by
    /// its short code in EventInfo. The callback receives the rank, or -1.
    /// </summary>
    public void GetMyPositionInLeaderboards(System.Action<int> OnGetMyPositionInLeaderboards)
    {
        this.OnGetMyPositionInLeaderboards = OnGetMyPositionInLeaderboards;

        var request = new GetLeaderboardEntriesRequest();

        List<string> leaderboards = new List<string>();

        leaderboards.Add(GameInfoManager.instance.EventInfo.PlayerDivisionLeaderboardShortCode);

        request.SetLeaderboards(leaderboards);

        request.Send(GetMyPositionInLeaderboardsCallback);
    }
    /// <summary>
    /// The rank stays -1 on error or when any part of BaseData is missing. For example, a reply
    /// with no object under the division short code, or an object without "rank", gives -1. The
    /// failure branch only logs and does not call PrintErrors.
    /// </summary>
    private void GetMyPositionInLeaderboardsCallback(GetLeaderboardEntriesResponse response)
    {

        int playerPosition = -1;

        if (!response.HasErrors)
        {
            Debug.Log("Found your position in Leaderboards ..."+response.JSONString);
            Debug.Log("GameInfoManager.instance.EventInfo.PlayerLeaderboardShortCode : "+ (string)GameInfoManager.instance.EventInfo.PlayerDivisionLeaderboardShortCode);
            

            // Checks that BaseData exists, then the leaderboard's object, then the rank key, in
            // that order, so the GetInt call below cannot run on a missing object.
            if (response.BaseData != null && response.BaseData.GetGSData(GameInfoManager.instance.EventInfo.PlayerDivisionLeaderboardShortCode) != null  
                && response.BaseData.GetGSData(GameInfoManager.instance.EventInfo.PlayerDivisionLeaderboardShortCode).ContainsKey("rank")
                )
            {
                playerPosition = response.BaseData.GetGSData(GameInfoManager.instance.EventInfo.PlayerDivisionLeaderboardShortCode).GetInt("rank").Value;
            }
        }
        else
        {
            Debug.Log("Error Retrieving your position in leaderboards...");
        }
        if (OnGetMyPositionInLeaderboards != null)
        {
            OnGetMyPositionInLeaderboards(playerPosition);
        }
    }


    #endregion Leaderboards

    #region Guild Leaderboards

    /// <summary>
    /// Asks a server event for a guild's rank and the total number of guilds. Both come back
    /// through the callback.
    /// </summary>
    public void GetGuildPositionInLeaderboards(string guildId, System.Action<int,int> OnGetGuildPositionInLeaderboards = null)
    {
        this.OnGetGuildPositionInLeaderboards = OnGetGuildPositionInLeaderboards;
        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_GetGuildPositionInLeaderboards");
        _request.SetEventAttribute("guildId", guildId);

        _request.Send(GetGuildPositionInLeaderboardsCallback);
    }

    /// <summary>
    /// Both values default to -1 and are only replaced on success. In that case both GuildRank and
    /// TotalGuilds must be present.
    /// </summary>
    private void GetGuildPositionInLeaderboardsCallback(LogEventResponse response)
    {
        int guildRank = -1;
        int totalGuilds = -1;
        if (!response.HasErrors)
        {
            Debug.Log("Guild position retrieved " + response.JSONString);
            guildRank = response.ScriptData.GetInt("GuildRank").Value;
            totalGuilds = response.ScriptData.GetInt("TotalGuilds").Value;
        }
        else
        {
            Debug.Log("Cannot retrieve guild postion");
            PrintErrors(response.Errors);
        }
        if (OnGetGuildPositionInLeaderboards != null)
        {
            OnGetGuildPositionInLeaderboards(guildRank,totalGuilds);
        }
    }

    #endregion GuildLeaderboards

    #region PlayerInfo
    /// <summary>
    /// Requests a player's info by id through the event_GetPlayerInfo event. The reply is handled
    /// by GetPlayerInfoCallback, and no loading screen is shown.
    /// </summary>
    public void GetPlayerInfo(string _playerId, System.Action<PlayerInfo> OnGetPlayerInfo = null)
    {
        this.OnGetPlayerInfo = OnGetPlayerInfo;
        LogEventRequest _request = new LogEventRequest();

        _request.SetEventKey("event_GetPlayerInfo");
        _request.SetEventAttribute("userId", _playerId);

        _request.Send(GetPlayerInfoCallback);
    }
    #endregion PlayerInfo
}

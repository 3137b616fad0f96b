using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds everything loaded from GameSparks: the player's state and the game's definitions.
/// GameSparksManager fills it; it lives on the GameManager object through scene loads, next to its
/// ServerTime, EventInfo and SceneTransportData components.
/// </summary>
public class GameInfoManager : MonoBehaviour
{
    public static GameInfoManager instance;

    public ServerTime ServerTime;
    public EventInfo EventInfo;
    public SceneTransportData SceneTransportData;

    /// <summary>
    /// How many encounters the player's list holds at most.
    /// </summary>
    public int MaxEncounters = 5;

    //Player
    public PlayerInfo PlayerInfo = new PlayerInfo();
    public PlayerCurrecy PlayerCurrecy = new PlayerCurrecy();
    public GameItems PlayerItems = new GameItems();
    public PlayerInbox PlayerInbox = new PlayerInbox();
    public PlayerStorePurchases PlayerStorePurchases = new PlayerStorePurchases();

    //Definitions
    public ServerDefinitions ServerDefinitions;
    public EnemyAbilitiesDefinitions EnemyAbilitiesDefinitions;
    public CardSkillsDefinitions CardSkillsDefinitions;
    public DungeonDefinitions DungeonDefinitions;
    public GoodieTimersDefinitions GoodieTimersDefinitions;
    public DailyStagedRewardsDefinitions DailyStagedRewardsDefinitions;
    public HeroClassesDefinitions HeroClassDefinitions;
    public NewsDefinitions NewsDefinitions;
    public ItemDefinitions ItemDefinitions;
    public RewardPackDefinitions RewardPackDefinitions;
    public LeaderboardEventRewardsDefinitions LeaderboardEventRewardsDefinitions;
    public CampaignMissionDefinitions CampaignMissionDefinitions;
    public RewardEncounterDefinitions RewardEncounterDefinitions;
    public StoreItemsDefinitions StoreItemsDefinitions;

    /// <summary>
    /// The player's encounters; null until they are first loaded.
    /// </summary>
    public List<EncounterInfo> EncountersInfo;
    public List<ChatMessageInfo> GuildChatMessages = new List<ChatMessageInfo>();
    public List<string> TopGuildsLastEventHighlight = new List<string>();
    public List<string> TopPlayersLastEventHighlight = new List<string>();

    public Action OnAllDataFromGSLoaded;
    public Action OnAllDataFromGSReloaded;
    public Action OnCardRemovedFromPlayer;
    public Action<EncounterInfo> OnEncounterChanged;
    public Action<ChatMessageInfo> OnNewGuildMessageAdded;

    /// <summary>
    /// Set once the first full load is done; GameSparksManager reloads after that.
    /// </summary>
    public bool AllDataLoaded { get; private set; }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        if (ServerTime == null)
            ServerTime = GetComponent<ServerTime>();
        if (EventInfo == null)
            EventInfo = GetComponent<EventInfo>();
        if (SceneTransportData == null)
            SceneTransportData = GetComponent<SceneTransportData>();
    }

    void Start()
    {
        ServerTime.OnEnergyGainedTrigger += OnEnergyGained;
    }

    #region Loading

    public void AllDataFromGamesparksRetrieved()
    {
        AllDataLoaded = true;
        RefreshInboxMessageCount();

        if (OnAllDataFromGSLoaded != null)
            OnAllDataFromGSLoaded();

        ImmortalUIManager.instance.StoreButton_Clicked();
        TutorialManager.instance.CheckToShowTutorialMessage();
    }

    /// <summary>
    /// The shown panel refreshes itself with the reloaded data.
    /// </summary>
    public void AllDataReloadedFromGamesparks()
    {
        RefreshInboxMessageCount();

        if (OnAllDataFromGSReloaded != null)
            OnAllDataFromGSReloaded();

        if (ImmortalUIManager.instance.ActivePanel != null)
            ImmortalUIManager.instance.ActivePanel.GamesparksDataChanged();
    }

    /// <summary>
    /// The same count InboxPanel shows: inbox items plus daily rewards that can be claimed.
    /// </summary>
    void RefreshInboxMessageCount()
    {
        ImmortalUIManager.instance.InboxMessageCountLabel.MessageCount = PlayerInbox.InboxItems.Count + PlayerInfo.PlayerDataExtended.DailyStagedRewards.ClaimableRewardsCount();
    }

    #endregion

    #region Energy

    /// <summary>
    /// Each energy tick of ServerTime claims the energy the server pooled meanwhile.
    /// </summary>
    void OnEnergyGained()
    {
        if (AllDataLoaded)
        {
            GameSparksManager.instance.ClaimPooledEnergy(OnPooledEnergyClaimed);
        }
    }

    void OnPooledEnergyClaimed(int energyGained)
    {
        if (energyGained > 0)
        {
            PlayerCurrecy.AddVC(LegendaryGlobals.VC_TYPE.ENERGY, energyGained);
        }
    }

    #endregion

    #region Cards

    public void RemoveCardFromPlayer(PlayerCards.PlayerCard playerCard)
    {
        PlayerInfo.PlayerDataExtended.Cards.CardsList.Remove(playerCard);

        if (OnCardRemovedFromPlayer != null)
            OnCardRemovedFromPlayer();
    }

    #endregion

    #region Encounters

    public bool IsEncountersFull()
    {
        return EncountersInfo != null && EncountersInfo.Count >= MaxEncounters;
    }

    /// <summary>
    /// A known encounter is updated in place, so every list entry and panel holding it sees the new
    /// state; an unknown one joins the list. Listeners get the stored object.
    /// </summary>
    public void UpdateEncounter(EncounterInfo encounter)
    {
        EncounterInfo stored = null;
        if (EncountersInfo != null)
        {
            stored = EncountersInfo.Find(e => e.Id == encounter.Id);
            if (stored == null)
                EncountersInfo.Add(encounter);
        }

        if (stored != null)
        {
            foreach (FieldInfo field in typeof(EncounterInfo).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(stored, field.GetValue(encounter));
        }
        else
        {
            stored = encounter;
        }

        if (OnEncounterChanged != null)
            OnEncounterChanged(stored);
    }

    public void UpdateEncounters(List<EncounterInfo> encounters)
    {
        if (EncountersInfo == null)
        {
            EncountersInfo = encounters;
        }

        foreach (EncounterInfo encounter in encounters)
            UpdateEncounter(encounter);
    }

    #endregion

    #region Guild chat

    public void AddGuildMessage(ChatMessageInfo message)
    {
        GuildChatMessages.Add(message);

        if (OnNewGuildMessageAdded != null)
            OnNewGuildMessageAdded(message);
    }

    #endregion
}

using UnityEngine;

/// <summary>
/// Main-menu manager of the quests: holds the quest panels, and the quests panel with the campaign,
/// the open dungeons and goodie timers, and the encounters.
/// </summary>
public class QuestsMenuManager : MonoBehaviour
{
    public static QuestsMenuManager instance;

    public MenuPanel QuestsPanel;
    public CampaignPanel CampaignPanel;
    public TeamChooserPanel TeamChooserPanel;
    public DungeonMissionsPanel DungeonMissionsPanel;
    public EncountersPanel EncountersPanel;
    public EncounterFightPanel EncounterFightPanel;
    public EncounterRewardsPanel EncounterRewardsPanel;
    public EncounterIntelPanel EncounterIntelPanel;
    public LeaderboardsPlayersPanel LeaderboardsPlayerPanel;
    public LeaderboardsGuildsPanel LeaderboardsGuildsPanel;
    public LeaderboardsRewardPanel LeaderboardsRewardPanel;

    public GameObject DungeonsList_GO;
    public GameObject DungeonEntryPrefab;
    public GameObject GoodieTimersList_GO;
    public GameObject GoodieTimerEntryPrefab;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        GameInfoManager.instance.OnAllDataFromGSReloaded += RefreshQuests;
    }

    void OnDestroy()
    {
        GameInfoManager.instance.OnAllDataFromGSReloaded -= RefreshQuests;
    }

    /// <summary>
    /// The lists are rebuilt on every show, as a hidden row stops its countdown for good.
    /// </summary>
    public void QuestsButton_Clicked()
    {
        FinishTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_QUESTS);
        ImmortalUIManager.instance.ActiveMainPanelType = ImmortalUIManager.TRANSITION_TYPE.NONE;
        RefreshQuests();
        QuestsPanel.ShowPanel(MainMenuManager.instance.StoreWindow);
    }

    /// <summary>
    /// Rebuilds both lists: one row per dungeon and goodie timer available right now.
    /// </summary>
    public void RefreshQuests()
    {
        Utils.DestroyAllChildren(DungeonsList_GO.transform);
        foreach (DungeonDefinitions.DungeonDefinition dungeon in GameInfoManager.instance.DungeonDefinitions.DungeonDefinitionsList)
        {
            if (dungeon.IsDungeonAvailable())
                Utils.CreateGameObject<DungeonEntryUI>(DungeonEntryPrefab, DungeonsList_GO.transform).Dungeon = dungeon;
        }

        Utils.DestroyAllChildren(GoodieTimersList_GO.transform);
        foreach (GoodieTimersDefinitions.GoodieTimersDefinition timer in GameInfoManager.instance.GoodieTimersDefinitions.GoodieTimersList)
        {
            if (timer.IsTimerAvailable())
                Utils.CreateGameObject<GoodieTimerEntryUI>(GoodieTimerEntryPrefab, GoodieTimersList_GO.transform).Timer =
                    GameInfoManager.instance.PlayerInfo.PlayerDataExtended.GoodieTimers.GetGoodieTimer(timer.GoodieTimerId);
        }
    }

    public void CampaignButton_Clicked()
    {
        FinishTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CAMPAIGNS);
        CampaignPanel.ShowPanel(ImmortalUIManager.instance.ActivePanel);
    }

    /// <summary>
    /// The tutorial step of a quest button is done when it is the one to do; its hint gives way to
    /// the next step's.
    /// </summary>
    void FinishTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID partId)
    {
        TutorialPart tutorialPart = TutorialManager.instance.GetTutorialPart(partId);
        if (tutorialPart.IsAvailable)
        {
            tutorialPart.MarkAsFinished();
            TutorialManager.instance.CheckToShowTutorialMessage();
        }
    }

    public void EncountersButton_Clicked()
    {
        EncountersPanel.ShowPanel(ImmortalUIManager.instance.ActivePanel);
    }
}

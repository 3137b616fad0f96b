using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LegendaryGlobals;

/// <summary>
/// The UI that lives through scene loads: the screen fader, toasts, loading screen, badges, the
/// panels every scene may open, and the main navigation. The store panel is home.
/// </summary>
public class ImmortalUIManager : MonoBehaviour
{
    public enum TRANSITION_TYPE
    {
        NONE,
        OPEN_STORE,
        OPEN_CARDS,
        OPEN_GUILD,
        OPEN_INBOX
    }

    public const string MAIN_MENU_SCENE_NAME = "MainMenu";
    public const string BATTLE_SCENE_NAME = "Battle";

    public static ImmortalUIManager instance;

    public ScreenFader ScreenFader;
    public NotificationPanel NotificationPanel;
    public LoadingScreen LoadingScreen;
    public GameObject FrontContentParent;
    public InboxMessageCountLabel InboxMessageCountLabel;
    public GuildMessageCountLabel GuildMessageCountLabel;

    //Top bar: the player's name and main currencies
    public Text PlayerName_Text;
    public VC_Label Gems_Label;
    public VC_Label Gold_Label;
    public VC_Label Energy_Label;

    public PlayerProfilePanel PlayerProfilePanel;
    public GuildProfilePanel GuildProfilePanel;
    public CardInfoPanel CardInfoPanel;
    public DeckIntelPanel DeckIntelPanel;
    public ShopPanel ShopPanel;
    public PackInfoPanel PackInfoPanel;
    public OpenPacksPanel OpenPacksPanel;
    public GameStorePanel GameStorePanel;
    public CardsPanel CardsPanel;
    public InboxPanel InboxPanel;

    /// <summary>
    /// The shown panel and the one before it; ScreenFader sets both when a transition starts.
    /// </summary>
    public MenuPanel ActivePanel { get; set; }
    public MenuPanel LastPanel { get; set; }

    /// <summary>
    /// Which main button opened the screen being used.
    /// </summary>
    public TRANSITION_TYPE ActiveMainPanelType { get; set; }

    public SCENE_IDENTIFIER ActiveScene { get; private set; }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        ActiveScene = GetSceneIdentifier(SceneManager.GetActiveScene().name);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Start()
    {
        Gems_Label.Setup(VC_TYPE.GEMS);
        Gold_Label.Setup(VC_TYPE.GOLD);
        Energy_Label.Setup(VC_TYPE.ENERGY);
    }

    /// <summary>
    /// The name is re-read every frame, like the balances of the VC labels.
    /// </summary>
    void Update()
    {
        if (GameInfoManager.instance.AllDataLoaded)
        {
            PlayerName_Text.text = GameInfoManager.instance.PlayerInfo.PlayerName;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    static SCENE_IDENTIFIER GetSceneIdentifier(string sceneName)
    {
        return sceneName == BATTLE_SCENE_NAME ? SCENE_IDENTIFIER.BATTLE_SCENE : SCENE_IDENTIFIER.MAIN_MENU_SCENE;
    }

    /// <summary>
    /// Back in the main menu after a battle, the player lands home again.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        ActiveScene = GetSceneIdentifier(scene.name);
        if (ActiveScene == SCENE_IDENTIFIER.MAIN_MENU_SCENE && GameInfoManager.instance.AllDataLoaded)
        {
            StoreButton_Clicked();
            TutorialManager.instance.CheckToShowTutorialMessage();
        }
    }

    /// <summary>
    /// Home: the store panel, with nothing to go back to.
    /// </summary>
    public void StoreButton_Clicked()
    {
        ActiveMainPanelType = TRANSITION_TYPE.OPEN_STORE;
        MainMenuManager.instance.StoreWindow.ShowPanel(null);
    }

    /// <summary>
    /// The top bar's portrait: the player's own profile.
    /// </summary>
    public void PlayerProfileButton_Clicked()
    {
        PlayerProfilePanel.SetAndShowPanel(GameInfoManager.instance.PlayerInfo, ActivePanel);
    }

    public void CardsButton_Clicked()
    {
        ActiveMainPanelType = TRANSITION_TYPE.OPEN_CARDS;
        CardsPanel.ShowPanel(MainMenuManager.instance.StoreWindow);
    }

    /// <summary>
    /// A guild member gets the guild chat, anyone else the join-guild panel (which itself shows
    /// the rank still missing below ServerDefinitions.MinimumRankForGuildJoin).
    /// </summary>
    public void GuildButton_Clicked()
    {
        TutorialPart tutorialPart = TutorialManager.instance.GetTutorialPart(TUTORIAL_PART_ID.CLICK_ON_GUILDS);
        if (tutorialPart.IsAvailable)
        {
            tutorialPart.MarkAsFinished();
        }

        ActiveMainPanelType = TRANSITION_TYPE.OPEN_GUILD;
        if (GameInfoManager.instance.PlayerInfo.IsInGuild)
        {
            MainMenuManager.instance.GuildWindow.ShowPanel(MainMenuManager.instance.StoreWindow);
        }
        else
        {
            MainMenuManager.instance.JoinGuildWindow.ShowPanel(MainMenuManager.instance.StoreWindow);
        }
    }

    public void InboxButton_Clicked()
    {
        TutorialPart tutorialPart = TutorialManager.instance.GetTutorialPart(TUTORIAL_PART_ID.GEMS_BOUGHT_CLICK_ON_INBOX);
        if (tutorialPart.IsAvailable)
        {
            tutorialPart.MarkAsFinished();
        }

        ActiveMainPanelType = TRANSITION_TYPE.OPEN_INBOX;
        InboxPanel.ShowPanel(MainMenuManager.instance.StoreWindow);
    }

    /// <summary>
    /// The store's currency labels are found under the panel's canvas, so the canvas is on while
    /// the store is set up.
    /// </summary>
    public void ShowGameStore(STORE_ID storeId)
    {
        GameStorePanel.Canvas_GO.SetActive(true);
        GameStorePanel.Setup(storeId);
        GameStorePanel.ShowPanel(ActivePanel);
    }

    /// <summary>
    /// SceneTransportData must already hold the battle's setup. The menu panels go with the scene.
    /// </summary>
    public void StartBattle()
    {
        if (ActivePanel != null)
        {
            ActivePanel.HidePanel();
        }
        ActivePanel = null;
        LastPanel = null;
        ActiveMainPanelType = TRANSITION_TYPE.NONE;
        SceneManager.LoadScene(BATTLE_SCENE_NAME);
    }
}

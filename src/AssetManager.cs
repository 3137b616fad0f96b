using System;
using UnityEngine;

/// <summary>
/// Holds the asset sub-managers and the shared prefabs, and spawns the common popup windows.
/// Windows spawned without a parent go under ImmortalUIManager's FrontContentParent.
/// </summary>
public class AssetManager : MonoBehaviour
{
    public static AssetManager instance;

    //Sub-managers
    public CountryManager CountryManager;
    public GameItemsManager GameItemsManager;
    public HeroClassManager HeroClassManager;
    public ImageManager ImageManager;
    public DailyStagedRewardsManager DailyStagedRewardsManager;
    public DungeonManager DungeonManager;
    public GoodieTimersManager GoodieTimersManager;
    public EncounterRewardsManager EncounterRewardsManager;
    public PromoDealsManager PromoDealsManager;
    public RewardPacksManager RewardPacksManager;
    public StoreManager StoreManager;

    //Prefabs
    public GameObject Prefab_HeroCardMediumUI;
    public GameObject TreasureRewardsUIPrefab;
    public GameObject PowerUpEffectUIPrefab;
    public GameObject EvolveEffectUIPrefab;
    public GameObject RankGainedUIPrefab;
    public GameObject CountryChooserWindowPrefab;
    public GameObject PromptWindowPrefab;
    public GameObject PromptWindowAdvancedPrefab;
    public GameObject PromptWindowInputFieldPrefab;
    public GameObject TooManyHeroesWindowPrefab;
    public GameObject HeroClassChooserWindowPrefab;
    public GameObject PortraitChooserWindowPrefab;
    public GameObject EditPlayerWindowPrefab;
    public GameObject RateMeWindowPrefab;
    public GameObject RateMeStarsChooserPrefab;
    public GameObject ItemHintPrefab;
    public GameObject LoginDeniedMessagePrefab;

    void Awake()
    {
        instance = this;
    }

    private Transform FrontContent
    {
        get { return ImmortalUIManager.instance.FrontContentParent.transform; }
    }

    /// <summary>
    /// A null callback gives a notice with only the Yes button.
    /// </summary>
    public void SpawnPromptWindow(Action<bool> callback, string description)
    {
        Utils.CreateGameObject<PromptWindow>(PromptWindowPrefab, FrontContent).Show(description, callback);
    }

    /// <summary>
    /// A null button title leaves that button out.
    /// </summary>
    public void SpawnPromptAdvancedWindow(Action<PromptWindowAdvanced.OPTION_CHOOSEN> callback, string description, string buttonFirstTitle, string buttonSecondTitle, string buttonThirdTitle)
    {
        Utils.CreateGameObject<PromptWindowAdvanced>(PromptWindowAdvancedPrefab, FrontContent).Show(description, buttonFirstTitle, callback, buttonSecondTitle, buttonThirdTitle);
    }

    public void SpawnPromptInputFieldWindow(Action<bool, string> callback, string title, string buttonTitle, string defaultInputValue)
    {
        Utils.CreateGameObject<PromptWindowInputField>(PromptWindowInputFieldPrefab, FrontContent).Show(title, buttonTitle, defaultInputValue, callback);
    }

    public void SpawnTooManyHeroesWindow()
    {
        Utils.CreateGameObject<TooManyHereoesWindow>(TooManyHeroesWindowPrefab, FrontContent).Show();
    }

    public void SpawnCountryChooserWindow(Transform parent, Action<CountryScriptable> callback)
    {
        Utils.CreateGameObject<CountryChooser>(CountryChooserWindowPrefab, parent).Show(callback);
    }

    /// <summary>
    /// The same chooser, listing only the countries whose language the game has.
    /// </summary>
    public void SpawnLanguageChooserWindow(Transform parent, Action<CountryScriptable> onCountryChoosen)
    {
        Utils.CreateGameObject<CountryChooser>(CountryChooserWindowPrefab, parent).ShowAvailableLanguages(onCountryChoosen);
    }

    public void SpawnHeroClassChooserWindow(Transform parent, Action<HeroClassesDefinitions.HeroClassDefinition> onHeroClassChoosen)
    {
        Utils.CreateGameObject<HeroClassChooserWindow>(HeroClassChooserWindowPrefab, parent).Show(onHeroClassChoosen);
    }

    public void SpawnPortraitChooserWindow(Transform parent, Action<GameItemScriptable> onPlayerPortraitChoosen)
    {
        Utils.CreateGameObject<PortraitChooser>(PortraitChooserWindowPrefab, parent).Show(onPlayerPortraitChoosen);
    }

    public EditPlayerProfileWindow SpawnEditPlayerWindow(Transform parent, PlayerDataExtended playerDataExtended, Action<bool> onPlayerEdited)
    {
        EditPlayerProfileWindow window = Utils.CreateGameObject<EditPlayerProfileWindow>(EditPlayerWindowPrefab, parent);
        window.Show(playerDataExtended, onPlayerEdited);
        return window;
    }

    /// <summary>
    /// The window sets itself up in its own Start.
    /// </summary>
    public void SpawnRateMeWindow()
    {
        Utils.CreateGameObject<RateMeWindow>(RateMeWindowPrefab, FrontContent);
    }

    public void SpawnRateMeStarsChooser(Transform parent)
    {
        Utils.CreateGameObject<RateMeStarsChooser>(RateMeStarsChooserPrefab, parent);
    }

    public void SpawnItemHint(GameItems.GameItem item)
    {
        Utils.CreateGameObject<ItemHintUI>(ItemHintPrefab, FrontContent).Item = item;
    }

    /// <summary>
    /// Shows the rewards one by one; the back shadow closes the popup once all are shown.
    /// </summary>
    public void SpawnTreasureRewardsGained(Transform parent, GameItems rewards)
    {
        TreasureRewardsUI rewardsUI = Utils.CreateGameObject<TreasureRewardsUI>(TreasureRewardsUIPrefab, parent);
        rewardsUI.Rewards = rewards;
        rewardsUI.Run(true);
    }

    /// <summary>
    /// reason is a DENY_REASON name or number, as the server sends it in loginDenied.
    /// </summary>
    public void ShowLoginDeniedMessage(string reason, string playerId)
    {
        LoginDeniedMessage.DENY_REASON denyReason = (LoginDeniedMessage.DENY_REASON)Enum.Parse(typeof(LoginDeniedMessage.DENY_REASON), reason, true);
        Utils.CreateGameObject<LoginDeniedMessage>(LoginDeniedMessagePrefab, FrontContent).Setup(denyReason, playerId);
    }
}

/*
 * A single promo banner that routes a click to the matching panel according to its deal id, which
 * PromoDealsTab assigns when it creates the banner. On Start, an event banner configures its time
 * label, provided event info is loaded. Most ids open a panel with the UI manager's last panel as
 * the return target, and a few act only in the main menu scene.
 */
using UnityEngine;
using LitJson;

public class PromoDeal : MonoBehaviour {

    /// <summary>
    /// Set from code by PromoDealsTab after instantiation, so it is hidden in the inspector.
    /// </summary>
    [HideInInspector]
    public LegendaryGlobals.PROMO_DEAL promoDealID;

    public bool IsEventPromo;

    public int EventNumber;

    public EventTimeLabel TimeLabel;


	// Use this for initialization
	void Start () {
        if (IsEventPromo && GameInfoManager.instance.EventInfo != null)
        {
            // A banner for the upcoming event shows that event's time; a banner for any other
            // event number shows the last event's time once that event has ended.
            if (EventNumber == GameInfoManager.instance.EventInfo.EventNumber_NextEvent)
            {
                TimeLabel.ShowLastEventWhenEventHasEndedNotUpcomingOne = false;
            }
            else
            {
                TimeLabel.ShowLastEventWhenEventHasEndedNotUpcomingOne = true;
            }
            TimeLabel.Setup();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Opens prislusny okno podle ID
    /// </summary>
    public void ButtonClicked()
    {
        // Ids not listed here leave the click without effect.
        switch (promoDealID)
        {
            // The gems deal and the daily gems deal both lead to the shop panel.
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_GEMS_90:
                ImmortalUIManager.instance.ShopPanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
                break;
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_GUILD:
                ImmortalUIManager.instance.GuildButton_Clicked();
                break;
            // Each event deal first sets the pack info panel to its own pack and only then shows
            // it, so the panel opens with that pack's contents.
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_EVENT_10:
                ImmortalUIManager.instance.PackInfoPanel.Setup(LegendaryGlobals.REWARD_PACK_ID.EVENT_MAIN_PACK);
                ImmortalUIManager.instance.PackInfoPanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
                break;
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_EVENT_16:
                ImmortalUIManager.instance.PackInfoPanel.Setup(LegendaryGlobals.REWARD_PACK_ID.EVENT_MAIN_PACK_16);
                ImmortalUIManager.instance.PackInfoPanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
                break;
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_EVENT_17:
                ImmortalUIManager.instance.PackInfoPanel.Setup(LegendaryGlobals.REWARD_PACK_ID.EVENT_MAIN_PACK_17);
                ImmortalUIManager.instance.PackInfoPanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
                break;
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_EVENT_18:
                ImmortalUIManager.instance.PackInfoPanel.Setup(LegendaryGlobals.REWARD_PACK_ID.EVENT_MAIN_PACK_18);
                ImmortalUIManager.instance.PackInfoPanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
                break;
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_DAILY_GEMS:
                ImmortalUIManager.instance.ShopPanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
                break;
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_GAME_RELEASE:
                // Outside the main menu scene this deal does nothing, because the settings panel
                // is reached through MainMenuManager.
                if(ImmortalUIManager.instance.ActiveScene == LegendaryGlobals.SCENE_IDENTIFIER.MAIN_MENU_SCENE)
                {
                    MainMenuManager.instance.SettingsPanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
                }
                break;
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_CHOOSE_CLASS:
                // Opens the player's own profile, switches it to edit mode, then starts the hero
                // class change in the edit window; the calls run in this order.
                ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(GameInfoManager.instance.PlayerInfo, ImmortalUIManager.instance.LastPanel);
                ImmortalUIManager.instance.PlayerProfilePanel.EditPlayerProfileClicked();
                ImmortalUIManager.instance.PlayerProfilePanel.EditPlayerProfileWindow_Temp.ChangeHeroClassClicked();
                break;
            case LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_NEW_YEAR:
                // Like the release deal, this acts only in the main menu scene, where the news
                // panel lives.
                if (ImmortalUIManager.instance.ActiveScene == LegendaryGlobals.SCENE_IDENTIFIER.MAIN_MENU_SCENE)
                {
                    MainMenuManager.instance.NewsPanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
                }
                break;
        }
    }
   
}

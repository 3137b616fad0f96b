/*
 * The panel where the player picks a deck before a campaign or dungeon mission. Each Setup
 * overload stores one mission and clears the other, loads the decks and colors the banner by
 * affinity. It also shows the cost and enables the battle button when the balance covers it.
 * BattleButtonClicked checks card capacity, cost and the active deck, then asks GameSparks to
 * start. The callback deducts the cost, fills SceneTransportData and starts the battle. Mission is
 * checked first, so a set campaign mission takes the campaign path.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//Team Chooser Panel
public class TeamChooserPanel : MenuPanel
{

    public DecksListUI DeckListUI;
    public CampaignMissionDetailsUI CampaignMissionDetails;
    public Text Price_Text;
    public Image Price_Image;
    /// <summary>
    /// The Setup overloads always leave one of these two null.
    /// </summary>
    CampaignMissions.CampaignMission Mission;
    DungeonMissions.DungeonMission DungeonMission;
    public Button Battle_Button;
    public GameObject TutorialHighlightBack_GO;
    public GameObject TutorialHighLightArrow_GO;
    public Image Banner_Image;
    
    public override void ShowPanel(MenuPanel lastPanel)
    {
        base.ShowPanel(lastPanel);
    }

    public void ShowHighlight(bool show)
    {
        TutorialHighlightBack_GO.SetActive(show);
        TutorialHighLightArrow_GO.SetActive(show);
    }

    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
        base.OnFadeOutStarted(panelWeFadeFrom);

        // When a fade-out starts, the details view is filled from the stored mission. With neither
        // mission set, the dungeon overload receives null.
        if(Mission!=null)
        {
            CampaignMissionDetails.Setup(Mission);
        }
        else
        {
            CampaignMissionDetails.Setup(DungeonMission);
        }
        

    }

    public void Setup(DungeonMissions.DungeonMission _dungMission)
    {
        Mission = null;
        DungeonMission = _dungMission;
        DeckListUI.LoadDecks(GameInfoManager.instance.PlayerInfo.PlayerDataExtended);
        // The banner color comes from the mission's affinity token.
        Banner_Image.color = Utils.GetColorByToken(_dungMission.Definition.Affinity);
        Price_Text.text = DungeonMission.Definition.Cost.ToString();
        Price_Image.sprite = AssetManager.instance.ImageManager.GetVCIcon(DungeonMission.Definition.Parent.PriceType);
        // A dungeon's cost is in its parent's price currency. A balance of 50 against a cost of 50
        // enables the button.
        Battle_Button.interactable = GameInfoManager.instance.PlayerCurrecy.GetVCBalance(DungeonMission.Definition.Parent.PriceType) >= DungeonMission.Definition.Cost;

    }

    public void Setup(CampaignMissions.CampaignMission _mission)
    {
        Mission = _mission;
        DungeonMission = null;
        DeckListUI.LoadDecks(GameInfoManager.instance.PlayerInfo.PlayerDataExtended);
        Banner_Image.color = Utils.GetColorByToken(_mission.Definition.Affinity);

        // The tutorial highlight shows only for campaign missions, and only while that tutorial
        // step is available.
        ShowHighlight(TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_START_MISSION).IsAvailable);

        Price_Text.text = Mission.Definition.EnergyCost.ToString();
        // Campaign missions are always paid in energy.
        Price_Image.sprite = AssetManager.instance.ImageManager.GetVCIcon(LegendaryGlobals.VC_TYPE.ENERGY);
        Battle_Button.interactable = GameInfoManager.instance.PlayerCurrecy.GetVCBalance(LegendaryGlobals.VC_TYPE.ENERGY) >= Mission.Definition.EnergyCost;
    }

    public void BattleButtonClicked()
    {
        // Too many cards opens the warning window, and no mission starts.
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.IsCardCapacityExceeded())
        {
            AssetManager.instance.SpawnTooManyHeroesWindow();
            return;
        }
        if (Mission != null)
        {

            // The balance is checked again here, since it may have changed after Setup enabled the
            // button.
            if (GameInfoManager.instance.PlayerCurrecy.GetVCBalance(LegendaryGlobals.VC_TYPE.ENERGY) >= Mission.Definition.EnergyCost)
            {

                // The active deck is taken from the deck set currently chosen in DeckListUI, and
                // it must have total health above zero.
                if(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(DeckListUI.DeckSet).DeckCards.GetTotalHealth()>0)
                {
                    // The button is disabled before the request, and the callback enables it again
                    // only if the start is refused.
                    Battle_Button.interactable = false;
                    GameSparksManager.instance.StartMission(Mission.CampaignId, Mission.Id, OnStartMission);
                }
                else
                {
                    ImmortalUIManager.instance.NotificationPanel.Show("Choose your team!",3);
                }
                
            }
            else
            {
                ImmortalUIManager.instance.NotificationPanel.Show(Utils.GetLocalizedText("Term","NotEnough")+" "+
                    Utils.GetLocalizedText("Items","ENERGY")
                    , 3);
            }

        }
        else if(DungeonMission != null)
        {
            if (GameInfoManager.instance.PlayerCurrecy.GetVCBalance(DungeonMission.Definition.Parent.PriceType) >= DungeonMission.Definition.Cost)
            {

                // Unlike the campaign path, an empty deck here shows no notification.
                if(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(DeckListUI.DeckSet).DeckCards.GetTotalHealth()>0)
                {

                    Battle_Button.interactable = false;
                    GameSparksManager.instance.StartDungeon(DungeonMission.DungeonId, DungeonMission.Id, OnStartDungeon);
                }

            }
            else
            {
                // The currency name is localized from the enum name of the price type.
                ImmortalUIManager.instance.NotificationPanel.Show(Utils.GetLocalizedText("Term", "NotEnough") + " " +
                    Utils.GetLocalizedText("Items", DungeonMission.Definition.Parent.PriceType.ToString())
                    , 3);
            }
        }
    }

    void OnStartMission(bool result)
    {
        // The tutorial step is finished whether or not the server accepted the start.
        if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_START_MISSION).IsAvailable)
        {
            TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_START_MISSION).MarkAsFinished();
        }
        

        if (result == true)
        {
            // The cost is deducted locally only after the server accepts. The transport data is
            // filled before StartBattle is called.
            GameInfoManager.instance.PlayerCurrecy.SubVC(LegendaryGlobals.VC_TYPE.ENERGY, Mission.Definition.EnergyCost);
            GameInfoManager.instance.SceneTransportData.SetupBattle(Mission);
            ImmortalUIManager.instance.StartBattle();
        }
        else
        {
            // A refused start lets the player try again.
            Battle_Button.interactable = true;
        }


    }

    void OnStartDungeon(bool result)
    {
        if (result == true)
        {
            GameInfoManager.instance.PlayerCurrecy.SubVC(DungeonMission.Definition.Parent.PriceType, DungeonMission.Definition.Cost);
            GameInfoManager.instance.SceneTransportData.SetupBattle(DungeonMission);
            ImmortalUIManager.instance.StartBattle();
        }
        else
        {
            Battle_Button.interactable = true;
        }
    }

    public override void BackButton_Clicked()
    {
        if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_START_MISSION).IsAvailable)
        {
            // Going back while the tutorial step is available marks that step as failed.
            TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_START_MISSION).MarkAsFailed();
        }

        base.BackButton_Clicked();
    }

    public void DeckInfoButtonClicked()
    {
        // The deck intel panel opens with no event type, and this panel is passed as the one it
        // came from.
        ImmortalUIManager.instance.DeckIntelPanel.SetupEventType(LegendaryGlobals.EVENT_GROUP_TYPE.NONE);
        ImmortalUIManager.instance.DeckIntelPanel.ShowPanel(this);
    }

}

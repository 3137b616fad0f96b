using System.Collections.Generic;
using UnityEngine;
using LegendaryGlobals;

/// <summary>
/// Walks the player through the tutorial steps in PartsOrder: the first unfinished step is the
/// available one. Which steps are finished is kept in the player's PlayerDataExtended.TutorialParts.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;

    public GameObject ChooseNameWindow_Prefab;

    public const int TUTORIAL_MESSAGE_SECONDS = 5;

    /// <summary>
    /// The steps in the order the player goes through them. It is the enum order, except that a card
    /// to consume is picked before the power-up is finished, and the guilds step follows the first
    /// battle.
    /// </summary>
    public static readonly TUTORIAL_PART_ID[] PartsOrder =
    {
        TUTORIAL_PART_ID.OPEN_STARTER_PACK,
        TUTORIAL_PART_ID.EQUIP_CARD,
        TUTORIAL_PART_ID.CLICK_ON_CARD_TO_EQUIP,
        TUTORIAL_PART_ID.CLICK_ON_QUESTS,
        TUTORIAL_PART_ID.CLICK_ON_CAMPAIGNS,
        TUTORIAL_PART_ID.CLICK_ON_MISSION,
        TUTORIAL_PART_ID.CLICK_ON_START_MISSION,
        TUTORIAL_PART_ID.BATTLE_FIRST_BATTLE_FINISHED,
        TUTORIAL_PART_ID.CHOOSE_YOUR_NAME,
        TUTORIAL_PART_ID.CLICK_ON_GUILDS,
        TUTORIAL_PART_ID.GEMS_BOUGHT_CLICK_ON_INBOX,
        TUTORIAL_PART_ID.CLICK_ON_POWERUP_CARD,
        TUTORIAL_PART_ID.CLICK_ON_CARD_TO_CONSUME,
        TUTORIAL_PART_ID.FINISH_POWER_UP,
        TUTORIAL_PART_ID.CLICK_ON_EVOLVE,
        TUTORIAL_PART_ID.FINISH_EVOLVE
    };

    ChooseNameWindow NameWindow;

    /// <summary>
    /// A copy coming with a reloaded scene leaves the living one in place.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public TutorialPart GetTutorialPart(TUTORIAL_PART_ID partId)
    {
        return new TutorialPart(partId);
    }

    public bool IsPartFinished(TUTORIAL_PART_ID partId)
    {
        PlayerDataExtended data = GameInfoManager.instance.PlayerInfo.PlayerDataExtended;
        bool finished;
        return data != null && data.TutorialParts.TryGetValue(partId, out finished) && finished;
    }

    /// <summary>
    /// Returns false when no player data is loaded yet.
    /// </summary>
    public bool SetPartFinished(TUTORIAL_PART_ID partId, bool finished)
    {
        PlayerDataExtended data = GameInfoManager.instance.PlayerInfo.PlayerDataExtended;
        if (data == null)
        {
            return false;
        }
        data.TutorialParts[partId] = finished;
        return true;
    }

    /// <summary>
    /// The first unfinished step, or null when the tutorial is done or no player data is loaded.
    /// </summary>
    public TUTORIAL_PART_ID? GetAvailablePart()
    {
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended == null)
        {
            return null;
        }
        foreach (TUTORIAL_PART_ID partId in PartsOrder)
        {
            if (!IsPartFinished(partId))
            {
                return partId;
            }
        }
        return null;
    }

    /// <summary>
    /// A player without a chosen name gets the name window first. Otherwise the hint of the
    /// available step is shown.
    /// </summary>
    public void CheckToShowTutorialMessage()
    {
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended == null)
        {
            return;
        }

        if (!IsPartFinished(TUTORIAL_PART_ID.CHOOSE_YOUR_NAME))
        {
            if (NameWindow == null)
            {
                NameWindow = Utils.CreateGameObject<ChooseNameWindow>(ChooseNameWindow_Prefab, ImmortalUIManager.instance.FrontContentParent.transform);
            }
            return;
        }

        TUTORIAL_PART_ID? partId = GetAvailablePart();
        if (partId != null)
        {
            ImmortalUIManager.instance.NotificationPanel.Show(Utils.GetLocalizedText("Tutorial", partId.Value.ToString()), TUTORIAL_MESSAGE_SECONDS);
        }
    }
}

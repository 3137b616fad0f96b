/*
 * Holds the setup and result of one battle. Each SetupBattle overload picks a deck, records where
 * the battle came from, resets IsVictorious and starts an empty battle history. Campaign and
 * dungeon battles use the MAIN deck set. Boss battles use GUILD for guild events and WORLD for the
 * rest.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransportData : MonoBehaviour
{
    public enum BATTLE_ORIGIN { CAMPAIGN, DUNGEON, BOSS };
    public ObscuredInt DamageDoneToEnemyByPlayer;

    //RESULT
    public ObscuredBool IsVictorious;
    //START
    //CAMPAIGN MISSION
    public EncounterInfo BossBattleEncounter;
    public CampaignMissions.CampaignMission CampaignMission;
    public DungeonMissions.DungeonMission DungeonMission;

    /// <summary>
    /// Only the boss overload sets Battle_Type. The other overloads leave the value from an earlier
    /// call.
    /// </summary>
    public LegendaryGlobals.BATTLE_TYPE Battle_Type;
    public LegendaryGlobals.EVENT_GROUP_TYPE EventType;
    public Deck ChoosenDeck;
    public BATTLE_ORIGIN BattleOrigin = BATTLE_ORIGIN.CAMPAIGN;
    public BattleHistoryLogJSON BattleHistory;

    public void SetupBattle(DungeonMissions.DungeonMission _mission)
    {

        EventType = LegendaryGlobals.EVENT_GROUP_TYPE.NONE;
        ChoosenDeck = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.MAIN);
        
        DungeonMission = _mission;
        BossBattleEncounter = null;
        BattleOrigin = BATTLE_ORIGIN.DUNGEON;
        IsVictorious = false;
        BattleHistory = new BattleHistoryLogJSON();
        
    }

    public void SetupBattle(CampaignMissions.CampaignMission _mission)
    {

        EventType = LegendaryGlobals.EVENT_GROUP_TYPE.NONE;
        ChoosenDeck = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.MAIN);
        CampaignMission = _mission;
        BossBattleEncounter = null;
        BattleOrigin = BATTLE_ORIGIN.CAMPAIGN;
        IsVictorious = false;
        BattleHistory = new BattleHistoryLogJSON();


    }

    public void SetupBattle(EncounterInfo _bossBattleEncounter, LegendaryGlobals.BATTLE_TYPE _battle_Type)
    {

        // The event type comes from the encounter, and it picks the deck set below.
        EventType = _bossBattleEncounter.EventGroupType;

        if (EventType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD)
        {
            ChoosenDeck = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.GUILD);
        }
        else
        {
            ChoosenDeck = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.WORLD);
        }

        Battle_Type = _battle_Type;

        BossBattleEncounter = _bossBattleEncounter;
        CampaignMission = null;
        BattleOrigin = BATTLE_ORIGIN.BOSS;
        IsVictorious = false;
        BattleHistory = new BattleHistoryLogJSON();

    }
    
}

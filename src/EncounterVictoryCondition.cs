/*
 * Drives one row of the encounter rewards screen. A row covers one of five reward categories, with
 * its localized title and description, its reward items, and a toggle showing whether the local
 * player earned it. Setting Type re-runs RefreshUI, which first lays the row out through SetupUI
 * and then decides IsConditionMet from the encounter held by ParentPanel. For that reason,
 * ParentPanel and its Encounter must be set before Type. The Rewards picked here are what the
 * panel adds up and grants after a successful claim.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

public class EncounterVictoryCondition : MonoBehaviour
{

    public enum CONDITION_TYPE  
    {
        PARTICIPATION, // member of encounter 
        MVP,
        FINSIHER,  // last hit
        FOUNDER,
        RALLY
    }

    #region public inside definitions 

    public Localize Title_Text;
    public Localize Description_Text;

    public EncounterRewardsPanel ParentPanel;
    private CONDITION_TYPE type;
    public GameObject Rewards_GO;


    /// <summary>
    /// The row stays false until RefreshUI evaluates it against the encounter.
    /// </summary>
    private bool isConditionMet = false;

    /// <summary>
    /// SpawnRewards replaces this with the level-modified set. It is what GiveRewards and the
    /// panel's claim handler grant.
    /// </summary>
    public GameItems Rewards;

    public Toggle isConditionMet_Toggle;

    public CONDITION_TYPE Type
    {
        get { return type; }
        set
        {
            type = value;
            RefreshUI();
        }
    }


    public bool IsConditionMet
    {
        get { return isConditionMet; }
        set
        {
            isConditionMet = value;
            // Writing the field through the property keeps the on-screen toggle in step with the
            // stored value.
            isConditionMet_Toggle.isOn = IsConditionMet;
        }
    }


    private void SpawnRewards(GameItems rewardsToSpawn)
    {
        // The new set replaces the old one and old icons are destroyed, so repeated refreshes show
        // only the latest items instead of stacking them.
        Rewards = rewardsToSpawn;
        Utils.DestroyAllChildren(Rewards_GO.transform);

        foreach (GameItems.GameItem item in Rewards.Items)
        {
            GenericRewardUI g = Utils.CreateGameObject<GenericRewardUI>(ParentPanel.Reward_Prefab, Rewards_GO.transform);
            g.Item = item;
        }

    }

    public void SetupUI()
    {

        // Visibility depends on the count in the encounter's own Reward lists. The icons and
        // Rewards, however, come from the definition looked up by RewardId, modified by the
        // encounter Level truncated to int. A row whose Reward list is empty is hidden but still
        // receives Rewards.
        switch (Type)
        {
            case CONDITION_TYPE.PARTICIPATION:
                gameObject.SetActive(ParentPanel.Encounter.Reward.Rewards_Participation.Items.Count>0);
                Title_Text.SetTerm("EncounterRewards_Participation_Title");
                Description_Text.SetTerm("EncounterRewards_Participation_Description");
                SpawnRewards(GameInfoManager.instance.RewardEncounterDefinitions.GetEncounterReward(ParentPanel.Encounter.RewardId).Rewards_Participation_EnemyLevelModified((int)ParentPanel.Encounter.Level));
                break;

            case CONDITION_TYPE.FOUNDER:
                // The FOUNDER row reads the Rewards_Finder lists.
                gameObject.SetActive(ParentPanel.Encounter.Reward.Rewards_Finder.Items.Count > 0);
                Title_Text.SetTerm("EncounterRewards_Founder_Title");
                Description_Text.SetTerm("EncounterRewards_Founder_Description");
                SpawnRewards(GameInfoManager.instance.RewardEncounterDefinitions.GetEncounterReward(ParentPanel.Encounter.RewardId).Rewards_Finder_EnemyLevelModified((int)ParentPanel.Encounter.Level));
                break;

            case CONDITION_TYPE.FINSIHER:
                gameObject.SetActive(ParentPanel.Encounter.Reward.Rewards_Finisher.Items.Count > 0);
                Title_Text.SetTerm("EncounterRewards_Finisher_Title");
                Description_Text.SetTerm("EncounterRewards_Finisher_Description");
                SpawnRewards(GameInfoManager.instance.RewardEncounterDefinitions.GetEncounterReward(ParentPanel.Encounter.RewardId).Rewards_Finisher_EnemyLevelModified((int)ParentPanel.Encounter.Level));
                break;
            case CONDITION_TYPE.MVP:
                gameObject.SetActive(ParentPanel.Encounter.Reward.Rewards_MVP.Items.Count > 0);
                Title_Text.SetTerm("EncounterRewards_MVP_Title");
                Description_Text.SetTerm("EncounterRewards_MVP_Description");
                SpawnRewards(GameInfoManager.instance.RewardEncounterDefinitions.GetEncounterReward(ParentPanel.Encounter.RewardId).Rewards_MVP_EnemyLevelModified((int)ParentPanel.Encounter.Level));
                break;
            case CONDITION_TYPE.RALLY:
                gameObject.SetActive(ParentPanel.Encounter.Reward.Rewards_Rally.Items.Count > 0);
                Title_Text.SetTerm("EncounterRewards_Rally_Title");
                Description_Text.SetTerm("EncounterRewards_Rally_Description");
                SpawnRewards(GameInfoManager.instance.RewardEncounterDefinitions.GetEncounterReward(ParentPanel.Encounter.RewardId).Rewards_Rally_EnemyLevelModified((int)ParentPanel.Encounter.Level));
                break;
        }
    }

    #endregion

    #region public outside referenring functions 

    public void RefreshUI()
    {

        SetupUI();

        // Only a successful finish evaluates the rows; any other outcome leaves every row unmet.
        // Each case compares the encounter's data against the local player's PlayerID.
        if (ParentPanel.Encounter.IsEncounterFinishedSuccessfuly())
        {

            switch (Type)
            {
                case CONDITION_TYPE.PARTICIPATION:
                    // Participation is met when Members contains the local player's ID.
                    if (ParentPanel.Encounter.Members.Contains(GameInfoManager.instance.PlayerInfo.PlayerID))
                    {
                        IsConditionMet = true;
                    }
                    else
                    {
                        IsConditionMet = false;
                    }

                    break;

                case CONDITION_TYPE.FOUNDER:
                    if (ParentPanel.Encounter.FoundById == GameInfoManager.instance.PlayerInfo.PlayerID)
                    {
                        IsConditionMet = true;
                    }
                    else
                    {
                        IsConditionMet = false;
                    }

                    break;

                case CONDITION_TYPE.RALLY:
                    // Rally needs both conditions. A player listed in Rallies who is not a member
                    // of the encounter stays unmet.
                    if (ParentPanel.Encounter.Rallies.Contains(GameInfoManager.instance.PlayerInfo.PlayerID) && ParentPanel.Encounter.IsMemberOfEncounter(GameInfoManager.instance.PlayerInfo.PlayerID))
                    {
                        IsConditionMet = true;
                    }
                    else
                    {
                        IsConditionMet = false;
                    }

                    break;

                case CONDITION_TYPE.FINSIHER:
                    // Finisher, and MVP below, each match one stored player ID against the local
                    // player.
                    if (ParentPanel.Encounter.FinishedById == GameInfoManager.instance.PlayerInfo.PlayerID)
                    {
                        IsConditionMet = true;
                    }
                    else
                    {
                        IsConditionMet = false;
                    }

                    break;

                case CONDITION_TYPE.MVP:
                    if (ParentPanel.Encounter.MVPId == GameInfoManager.instance.PlayerInfo.PlayerID)
                    {
                        IsConditionMet = true;
                    }
                    else
                    {
                        IsConditionMet = false;
                    }

                    break;
            }
        }
        else
        {
            IsConditionMet = false;
        }
    }


    public void GiveRewards()
    {
        // This grants whatever Rewards held after the last SetupUI, so SetupUI must have run at
        // least once.
        Rewards.GiveContent(true, false, true, true);
    }


    #endregion







}

/*
 * Shows the rewards screen for one encounter: a damage ranking of its participants, five
 * victory-condition rows and a claim or close button. Assigning Encounter, directly or through
 * SetupEncounter, does three things: it rebuilds the damage list, refreshes every condition row
 * and picks the button label. The condition rows are created once, on the first ShowPanel, and
 * each row reads the encounter back through its ParentPanel. Claiming calls the server. When the
 * reply arrives, the encounter is removed from GameInfoManager's list, the rewards of met
 * conditions are granted on success, and the panel is left through BackButton_Clicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class EncounterRewardsPanel : MenuPanel
{


    /// <summary>
    /// Each condition row reads this prefab when it spawns its reward icons, so it must be assigned
    /// even though this class never instantiates it.
    /// </summary>
    public GameObject Reward_Prefab;
    public GameObject DamageDoneInfoList_GO;
    public GameObject DamageDoneInfo_Prefab;
    public GameObject BossDefeated_GO;
    public GameObject ClaimButton_GO;


    // ################################

    public GameObject VictoryConditionPrefab;
    public List<EncounterVictoryCondition> VictoryConditions;
    public GameObject VictoryConditionsList_GO;

    #region victory submenu


    public Text Title_Text;
    public Text Button_Text;

    #endregion


    #region victory conditions 

    #region Children definitions

    /// <summary>
    /// ShowPanel runs on every show. This flag limits CreateConditions to the first show, so the
    /// five rows are never added twice.
    /// </summary>
    private bool ConditionsCreated = false; 
    private EncounterInfo encounter;


    public EncounterInfo Encounter
    {
        get { return encounter; }
        set
        {
            encounter = value;
            RefreshDamageDoneList();
            RefreshVictoryConditionsUI();
            // The label reads Close only when the encounter was not won and it expired or died
            // without the player. A won encounter, or a lost one the player took part in, shows
            // Claim instead.
            if(!Encounter.IsEncounterFinishedSuccessfuly() && Encounter.IsEncounterExpiredOrDeadWithoutYourParticipation())
            {
                Button_Text.text = Utils.GetLocalizedText("Term", "Close").ToUpper();
            }
            else
            {
                Button_Text.text = Utils.GetLocalizedText("", "Term_Claim").ToUpper();
            }

            BossDefeated_GO.SetActive(Encounter.IsEncounterFinishedSuccessfuly());
        }
    }

   


    private void CreateConditions()
    {

        // The Type setter immediately calls RefreshUI, which reads ParentPanel.Encounter. So
        // ParentPanel must be set before Type, and Encounter must already be assigned before the
        // first ShowPanel creates these rows.
        EncounterVictoryCondition condition_Founder = Utils.CreateGameObject
            <EncounterVictoryCondition>(VictoryConditionPrefab, VictoryConditionsList_GO.transform);
        condition_Founder.ParentPanel = this;
        condition_Founder.Type = EncounterVictoryCondition.CONDITION_TYPE.FOUNDER;
        // Every new row is moved to sibling index 1, so each row created later lands ahead of the
        // rows created before it that sit at index 1 or beyond.
        condition_Founder.gameObject.transform.SetSiblingIndex(1);
        VictoryConditions.Add(condition_Founder);

        EncounterVictoryCondition condition_Finisher = Utils.CreateGameObject
             <EncounterVictoryCondition>(VictoryConditionPrefab, VictoryConditionsList_GO.transform);
        condition_Finisher.ParentPanel = this;
        condition_Finisher.Type = EncounterVictoryCondition.CONDITION_TYPE.FINSIHER;
        condition_Finisher.gameObject.transform.SetSiblingIndex(1);
        VictoryConditions.Add(condition_Finisher);


        EncounterVictoryCondition condition_Rally = Utils.CreateGameObject
             <EncounterVictoryCondition>(VictoryConditionPrefab, VictoryConditionsList_GO.transform);
        condition_Rally.ParentPanel = this;
        condition_Rally.Type = EncounterVictoryCondition.CONDITION_TYPE.RALLY;
        condition_Rally.gameObject.transform.SetSiblingIndex(1);

        VictoryConditions.Add(condition_Rally);


        EncounterVictoryCondition condition_MVP = Utils.CreateGameObject
             <EncounterVictoryCondition>(VictoryConditionPrefab, VictoryConditionsList_GO.transform);
        condition_MVP.ParentPanel = this;
        condition_MVP.Type = EncounterVictoryCondition.CONDITION_TYPE.MVP;
        condition_MVP.gameObject.transform.SetSiblingIndex(1);
        VictoryConditions.Add(condition_MVP);

        EncounterVictoryCondition condition_Participation = Utils.CreateGameObject
             <EncounterVictoryCondition>(VictoryConditionPrefab, VictoryConditionsList_GO.transform);
        condition_Participation.ParentPanel = this;
        condition_Participation.Type = EncounterVictoryCondition.CONDITION_TYPE.PARTICIPATION;
        condition_Participation.gameObject.transform.SetSiblingIndex(1);
        VictoryConditions.Add(condition_Participation);


    }

    #endregion

    #region base overrides 

    public void Start()
    {

    }

    #endregion


    #region Refresh 

    private void RefreshVictoryConditionsUI()
    {
            Title_Text.text = Utils.GetLocalizedText("EncounterRewards" , Encounter.RewardId.ToString()).ToUpper();

        foreach (EncounterVictoryCondition victoryCondition in VictoryConditions)
        {
            victoryCondition.RefreshUI(); 
        }
    }

    #endregion


    #endregion
   

    #region public outside regering functions

    public void SetupEncounter(EncounterInfo _encounter, bool _showClaimButton = true)
    {
        Encounter = _encounter;
        ClaimButton_GO.SetActive(_showClaimButton);

    }

    #endregion

    #region refreshing two lists of rewards

    public void RefreshDamageDoneList()
    {
        // The list is rebuilt on every Encounter assignment, so old entries and their click
        // subscriptions are destroyed first.
        Utils.DestroyAllChildren(DamageDoneInfoList_GO.transform);

        // sortni nejprve listam podle poctu damagu 

        Encounter.DamageDoneList.Sort((a, b) => ((int)b.Damage).CompareTo((int)a.Damage));

        // DamageDoneList has already been sorted in place, descending by damage truncated to int,
        // so i gives a 1-based rank. For example, damages 120.7 and 300.2 become 300 with rank 1
        // and 120 with rank 2.
        int i = 1;

        foreach(EncounterInfo.DamageDoneInfo damageDoneInfo in Encounter.DamageDoneList)
        {
            DamageDoneInfoEntryUI doneInfoUI = Utils.CreateGameObject
                <DamageDoneInfoEntryUI>(DamageDoneInfo_Prefab, DamageDoneInfoList_GO.transform);
            
            doneInfoUI.SetDamageDoneInfo(damageDoneInfo,Encounter,i);
            // Clicking an entry opens that player's profile through OnDamageDoneButtonClicked.
            doneInfoUI.OnButtonClicked += OnDamageDoneButtonClicked;
            i++; 
        }
    }

    void OnDamageDoneButtonClicked(DamageDoneInfoEntryUI entry)
    {

        // The loading screen stays up until OnGetPlayerInfo hides it when the server replies.
        ImmortalUIManager.instance.LoadingScreen.Show();

        GameSparksManager.instance.GetPlayerInfo(entry.DamageInfo.PlayerID, OnGetPlayerInfo);

    }

    void OnGetPlayerInfo(PlayerInfo playerInfo)
    {

        // This panel is passed as the last panel, so the profile can return here.
        ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(playerInfo, this);
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }

    #endregion

    #region signals outside / button clicks



    public void ClaimButton_Clicked()
    {

        ImmortalUIManager.instance.LoadingScreen.Show();



        // A won encounter is claimed on the server. Any other outcome removes the failed encounter
        // from the server instead.
        if (Encounter.IsEncounterFinishedSuccessfuly())
        {
            GameSparksManager.instance.ClaimEncounterReward(Encounter.Id, OnEncounterClaimed);
        }
        else
        {
            GameSparksManager.instance.RemoveFailedEncounter(Encounter.Id, OnEncounterRemoved);
        }


    }

    private void OnEncounterRemoved()
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();

        GameInfoManager.instance.EncountersInfo.Remove(Encounter);
        BackButton_Clicked();
    }



    void OnEncounterClaimed(bool result)
    {

        ImmortalUIManager.instance.LoadingScreen.Hide();
        // The encounter leaves the local list whether or not the claim succeeded. Rewards are
        // granted only when result is true.
        GameInfoManager.instance.EncountersInfo.Remove(Encounter);
        if (result)
        {
            GameItems rewards = new GameItems();
            // The granted set is the combined Rewards of every row whose IsConditionMet is true.
            // RefreshUI leaves all rows unmet unless the encounter finished successfully.
            foreach (EncounterVictoryCondition condition in VictoryConditions)
            {
                if (condition.IsConditionMet)
                {
                    rewards.AddItems(condition.Rewards.Items);
                }
            }


            rewards.GiveContent(true, false, true, true);

        }



        BackButton_Clicked();
    }


    #endregion


    #region overrides 

    public override void ShowPanel(MenuPanel lastPanel)
    {
        base.ShowPanel(lastPanel);


        if (!ConditionsCreated)
        {
            CreateConditions();
            ConditionsCreated = true;
        }

    }


    public override void HidePanel()
    {
        base.HidePanel();
    }

    #endregion

}

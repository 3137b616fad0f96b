/*
 * Drives the end-of-battle summary: the result title, the stars and the rewards, then closing the
 * battle. A Setup overload stores the result and mission, colours and localises the title and
 * toggles the victory or defeat particles. OnFadeOutStarted plays the title animation and the
 * result sound. PlayStarsAnim runs MissionStarGoals for campaign battles, whose star events light
 * the big stars and end in StarsEffectFinished; other origins reach it directly. A victory then
 * shows the reward UI and enables Close once all rewards are awarded, while a defeat enables Close
 * at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine.Analytics;

public class BattleSummaryPanel : MenuPanel
{
    private ObscuredBool IsVictorious;
    private CampaignMissions.CampaignMission Mission;
    private DungeonMissions.DungeonMission DungeonMission;
    private ObscuredBool CanBeClosed = false;
    public DOTweenAnimation TitleAnim;

    public List<GameObject> BigStars_GO = new List<GameObject>();
    public DOTweenAnimation HideMissionStarsAnim;

    private TreasureRewardsUI TreasureRewardsUISummary;
    public GameItems RewardsToGive;
    public Text Title_Text;
    public GameObject VictoryParticle;
    public GameObject DefeatParticle;
    public Button CloseButton;
    // -------------------------------------------
    // 'Unity'-methods:
    // -------------------------------------------
    public MissionStarGoals MissionStarGoals;

    public void Update()
    {

    }

    void OnAllRewardsAwared()
    {
        CloseButton.interactable = true;
    }

    /// <summary>
    /// The close button starts disabled and is enabled only through OnAllRewardsAwared.
    /// </summary>
    public new void Start()
    {
        CloseButton.interactable = false;
        MissionStarGoals.OnStarGained += OnStarGained;
        MissionStarGoals.OnAllStarsGained += StarsEffectFinished;
    }


    void OnStarGained(int _star)
    {
        // Stars arrive 1-based, so star 1 lights BigStars_GO[0].
        BigStars_GO[_star - 1].SetActive(true);
        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.STAR_GAINED);
    }

    public void PlayStarsAnim()
    {
        // Non-campaign battles skip the star sequence and go straight to the rewards step.
        if (BattleManager.instance.BattleOrigin == SceneTransportData.BATTLE_ORIGIN.CAMPAIGN)
        {
            MissionStarGoals.Run();
        }
        else
        {
            StarsEffectFinished();
        }
    }

    // 'MenuPanel'-methods:
    // -------------------------------------------
    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
        base.OnFadeOutStarted(panelWeFadeFrom);
        if (BattleManager.instance.BattleOrigin == SceneTransportData.BATTLE_ORIGIN.CAMPAIGN)
        {
            // The stored campaign Mission is handed to MissionStarGoals here, so the campaign
            // Setup must run before this fade-out starts.
            MissionStarGoals.Mission = Mission;
            TitleAnim.DOPlayNext();
        }
        else
        {
            TitleAnim.DOPlayNext();
        }

        if (IsVictorious)
        {
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.VICTORY);
        }
        else
        {
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.DEFEAT);
           
            
        }
    }

    // 'BattleSummaryPanel'-methods:
    // -------------------------------------------
    public void Setup(int _time, CampaignMissions.CampaignMission _mission, bool isVictorious)
    {
        Debug.Log("SETUP CALLED! isVictorious: " + isVictorious.ToString());

        IsVictorious = isVictorious;

        if (IsVictorious)
        {
            
            Title_Text.color = Color.white;
            Title_Text.text = Utils.GetLocalizedText("Term", "Victory").ToUpper();
            
        }
        else
        {
            Title_Text.color = Color.red;
            Title_Text.text = Utils.GetLocalizedText("Term", "Defeat").ToUpper();
            
            // Only campaign defeats are reported. The ids come from SceneTransportData, not from
            // the _mission argument.
            Analytics.CustomEvent("CampaignFailed", new Dictionary<string, object>
              {
              { "GameVersion", Application.version },
              { "CampaignId", GameInfoManager.instance.SceneTransportData.CampaignMission.CampaignId },
              { "MissionId", GameInfoManager.instance.SceneTransportData.CampaignMission.Id },               
              });
        }

        VictoryParticle.SetActive(isVictorious);
        DefeatParticle.SetActive(!isVictorious);
       
        Mission = _mission;
    }

    /// <summary>
    /// The dungeon variant sets the same title and particles, but it stores DungeonMission and
    /// sends no analytics event.
    /// </summary>
    public void Setup(DungeonMissions.DungeonMission _dungeon, bool isVictorious)
    {
        IsVictorious = isVictorious;

        if (IsVictorious)
        {
            Title_Text.color = Color.white;
            Title_Text.text = Utils.GetLocalizedText("Term", "Victory").ToUpper();
        }
        else
        {
            Title_Text.color = Color.red;
            Title_Text.text = Utils.GetLocalizedText("Term", "Defeat").ToUpper();
            
        }
        VictoryParticle.SetActive(isVictorious);
        DefeatParticle.SetActive(!isVictorious);
        DungeonMission = _dungeon;


    }

    public void Close()
    {
        // The reward UI exists only after a victory has reached StarsEffectFinished.
        if (TreasureRewardsUISummary != null)
            Destroy(TreasureRewardsUISummary.gameObject);

        // EndBattle receives the result that Setup stored.
        BattleManager.instance.EndBattle(IsVictorious);
    }

    public void StarsEffectFinished()
    {

        if (IsVictorious)
        {
            HideMissionStarsAnim.DOPlay();

            // Rewards are assigned and OnAllRewardsAwared is hooked before Run, so the close
            // button unlocks when the reward sequence completes.
            TreasureRewardsUISummary = Utils.CreateGameObject<TreasureRewardsUI>(AssetManager.instance.TreasureRewardsUIPrefab, ImmortalUIManager.instance.FrontContentParent.transform, false);
            TreasureRewardsUISummary.Rewards = RewardsToGive;
            TreasureRewardsUISummary.OnAllRewardsAwared += OnAllRewardsAwared;
            TreasureRewardsUISummary.Run();
        }
        else
        {
            OnAllRewardsAwared();
        }

    }


}

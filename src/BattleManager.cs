using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Runs one battle in the battle scene, set up from SceneTransportData. The fight starts when
/// BattlePanel has faded in and ends in victory, defeat or, for a boss, when the clock runs out.
/// </summary>
public class BattleManager : MonoBehaviour
{
    public static BattleManager instance;

    private const float NEXT_WAVE_DELAY = 1f;

    public BattlePanel BattlePanel;
    public CombatRail CombatRail;
    public ComboBar ComboBar;
    public ManaCounter ManaCounter;
    public EnemiesUISection EnemyUISection;
    public DeathReviveOffer DeathReviveOffer;
    public BattleSummaryPanel BattleSummaryPanel;

    // Hero cards are spawned under this object, one per filled deck slot, in deck order.
    public GameObject PlayerHeroUI_Prefab;
    public GameObject PlayerHeroesParent_GO;

    // One data asset per rail element type.
    public List<RailElementData> RailElementsData = new List<RailElementData>();

    public GameObject Prefab_GuidedParticle;
    public GameObject Prefab_Particle_Attack_Prefab;
    public GameObject Prefab_Particle_AttackImpact_Prefab;
    public GameObject Prefab_Particle_AttackInit_Prefab;
    public int Prefab_Particle_Attack_Prefab_Code = 7001;
    public int Prefab_Particle_AttackInit_Prefab_Code = 7002;
    public int Prefab_Particle_AttackImpact_Code = 7003;
    public GameObject DamageLabel_Prefab;

    public GameObject TapToAttackPrefab;
    public GameObject TapToDefendPrefab;
    public GameObject TutotrialMissPrefab;
    public GameObject TapTutorialParent_GO;
    public GameObject TapMissParent_GO;
    public GameObject TutorialLabels_GO;

    public SceneTransportData.BATTLE_ORIGIN BattleOrigin;
    public LegendaryGlobals.EVENT_GROUP_TYPE EventType;
    public bool IsTutorialMission;
    // Tutorial slow motion: below 1 it is the time scale over a token, and each collection adds 0.05.
    public float TutorialTimeScaleKoeficient = 0.5f;
    public ObscuredInt WaveNumber;
    public ObscuredInt WavesTotal;
    public ObscuredInt PlayerCurrentHealth;
    public ObscuredInt PlayerMaxHealth;
    public bool AlreadyRevivedForGems;
    public bool AlreadyRevivedForWatchAd;

    public Action OnBattleStarted;
    public Action OnBattleOver;
    public Action<RailElementData> OnRailElementCollected;
    public Action<RailElement> OnPlayerHit;
    public Action OnPlayerMiss;
    public Action<ObscuredInt, PlayerBattleCardUI, EnemyBattleCardUI> OnDamageDoneToEnemy;
    public Action<ObscuredInt, EnemyBattleCardUI> OnDamageDoneToEnemyByOtherPlayers;
    public Action<ObscuredInt> OnDamageDoneToPlayer;
    public Action<ObscuredInt> OnPlayerCurrentHealthChanged;
    public Action<ObscuredInt> OnPlayerMaxHealthChanged;
    public Action<ObscuredInt> OnEnemyCurrentHealthChanged;
    public Action<ObscuredInt> OnEnemyMaxHealthChanged;
    public Action<ObscuredInt> OnBattleTimeChanged;
    public Action<ObscuredInt> OnWaveChanged;

    private List<PlayerBattleCardUI> PlayerHeroesUI = new List<PlayerBattleCardUI>();
    private bool BattleRunning;
    private bool IsPlayerDead;
    private float BattleSeconds;

    // The scene's other components read this state in their OnEnable and Start, so this object wakes first.
    void Awake()
    {
        instance = this;
        SceneTransportData std = GameInfoManager.instance.SceneTransportData;

        BattleOrigin = std.BattleOrigin;
        EventType = std.EventType;
        std.DamageDoneToEnemyByPlayer = 0;

        // The first campaign battle is the tutorial battle while its tutorial part is pending.
        IsTutorialMission = BattleOrigin == SceneTransportData.BATTLE_ORIGIN.CAMPAIGN
            && TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.BATTLE_FIRST_BATTLE_FINISHED).IsAvailable;

        WaveNumber = 1;
        if (BattleOrigin == SceneTransportData.BATTLE_ORIGIN.CAMPAIGN)
        {
            WavesTotal = std.CampaignMission.Definition.EnemyWaves.Count;
        }
        else if (BattleOrigin == SceneTransportData.BATTLE_ORIGIN.DUNGEON)
        {
            WavesTotal = std.DungeonMission.Definition.EnemyWaves.Count;
        }
        else
        {
            WavesTotal = 1;
            GameInfoManager.instance.OnEncounterChanged += OnEncounterChanged;
        }

        PlayerMaxHealth = std.ChoosenDeck.DeckCards.GetTotalHealthAfterBonuses(EventType);
        PlayerCurrentHealth = PlayerMaxHealth;
    }

    void Start()
    {
        BattlePanel.ShowPanel(null);
    }

    void OnDestroy()
    {
        if (BattleOrigin == SceneTransportData.BATTLE_ORIGIN.BOSS && GameInfoManager.instance != null)
        {
            GameInfoManager.instance.OnEncounterChanged -= OnEncounterChanged;
        }
    }

    // The clock stops while the revive offer waits. Bosses count down from the battle duration, others count up.
    void Update()
    {
        if (!BattleRunning || IsPlayerDead)
        {
            return;
        }

        int shownBefore = GetBattleClock();
        BattleSeconds += Time.deltaTime;
        int shown = GetBattleClock();

        if (shown != shownBefore && OnBattleTimeChanged != null)
        {
            OnBattleTimeChanged(shown);
        }

        if (BattleOrigin == SceneTransportData.BATTLE_ORIGIN.BOSS && shown <= 0)
        {
            BattleOver(false);
        }
    }

    int GetBattleClock()
    {
        if (BattleOrigin == SceneTransportData.BATTLE_ORIGIN.BOSS)
        {
            return (int)GameInfoManager.instance.SceneTransportData.BossBattleEncounter.BattleDuration - Mathf.FloorToInt(BattleSeconds);
        }
        return Mathf.FloorToInt(BattleSeconds);
    }

    // Called once BattlePanel has faded in: heroes (none for empty deck slots), the first wave, then the fight.
    public void SpawnHeroes()
    {
        foreach (PlayerCards.PlayerCard card in GameInfoManager.instance.SceneTransportData.ChoosenDeck.DeckCards.CardsList)
        {
            if (card.CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                PlayerBattleCardUI heroUI = Utils.CreateGameObject<PlayerBattleCardUI>(PlayerHeroUI_Prefab, PlayerHeroesParent_GO.transform);
                heroUI.PlayerCard = card;
                PlayerHeroesUI.Add(heroUI);
            }
        }

        SpawnWave();
        BattleRunning = true;

        if (OnPlayerMaxHealthChanged != null)
        {
            OnPlayerMaxHealthChanged(PlayerMaxHealth);
        }
        if (OnWaveChanged != null)
        {
            OnWaveChanged(WaveNumber);
        }
        if (OnBattleTimeChanged != null)
        {
            OnBattleTimeChanged(GetBattleClock());
        }
        if (OnBattleStarted != null)
        {
            OnBattleStarted();
        }
    }

    void SpawnWave()
    {
        EnemyUISection.SpawnEnemies();

        if (OnEnemyMaxHealthChanged != null)
        {
            OnEnemyMaxHealthChanged(GetEnemiesHealth(true));
        }
        EnemyHealthChanged();
    }

    void EnemyHealthChanged()
    {
        if (OnEnemyCurrentHealthChanged != null)
        {
            OnEnemyCurrentHealthChanged(GetEnemiesHealth(false));
        }
    }

    int GetEnemiesHealth(bool _max)
    {
        int total = 0;
        foreach (PlayerCards.PlayerCard card in EnemyUISection.Enemies.CardsList)
        {
            EnemyCardBattleBehavior enemy = EnemyUISection.GetEnemyUI(card).BattleBehaviour;
            total += _max ? (int)enemy.MaxHealth : (int)enemy.CurrentHealth;
        }
        return total;
    }

    // The next wave follows after a short pause; the last wave wins the battle.
    public void AllEnemiesDefeated()
    {
        if (!BattleRunning)
        {
            return;
        }

        if (WaveNumber < WavesTotal)
        {
            WaveNumber++;
            if (OnWaveChanged != null)
            {
                OnWaveChanged(WaveNumber);
            }
            StartCoroutine(SpawnNextWave());
        }
        else
        {
            BattleOver(true);
        }
    }

    IEnumerator SpawnNextWave()
    {
        yield return new WaitForSeconds(NEXT_WAVE_DELAY);
        if (BattleRunning)
        {
            SpawnWave();
        }
    }

    // Each EnemyCardBattleBehavior applies the multipliers. A hit landing after its target died or the battle ended does nothing.
    public void DealDamageToEnemy(ObscuredInt _amount, PlayerBattleCardUI _caster, EnemyBattleCardUI _target)
    {
        if (!BattleRunning || _target == null)
        {
            return;
        }

        if (OnDamageDoneToEnemy != null)
        {
            OnDamageDoneToEnemy(_amount, _caster, _target);
        }
        EnemyHealthChanged();
    }

    // Another player's hit on this boss, pushed by the server while the battle runs.
    void OnEncounterChanged(EncounterInfo _encounter)
    {
        if (!BattleRunning || _encounter.Id != GameInfoManager.instance.SceneTransportData.BossBattleEncounter.Id)
        {
            return;
        }

        EncounterInfo.RecentAttackInfo attack = _encounter.RecentAttack;
        EnemyBattleCardUI boss = EnemyUISection.GetEnemyUI(EnemyUISection.Enemies.GetRandomCard());
        if (attack == null || attack.PlayerID == GameInfoManager.instance.PlayerInfo.PlayerID || boss == null)
        {
            return;
        }

        if (OnDamageDoneToEnemyByOtherPlayers != null)
        {
            OnDamageDoneToEnemyByOtherPlayers(attack.DamageDone, boss);
        }
        EnemyHealthChanged();
    }

    // At 0 health the revive offer opens when available, otherwise the battle is lost.
    public void DealDamageToPlayer(ObscuredInt _damage)
    {
        if (!BattleRunning || IsPlayerDead)
        {
            return;
        }

        PlayerCurrentHealth = Mathf.Max(0, PlayerCurrentHealth - _damage);
        BattlePanel.PlayPlayerHitEffect();

        if (OnDamageDoneToPlayer != null)
        {
            OnDamageDoneToPlayer(_damage);
        }
        if (OnPlayerCurrentHealthChanged != null)
        {
            OnPlayerCurrentHealthChanged(PlayerCurrentHealth);
        }

        if (PlayerCurrentHealth <= 0)
        {
            IsPlayerDead = true;
            if (DeathReviveOffer.IsReviveOfferAvailable())
            {
                DeathReviveOffer.Show();
            }
            else
            {
                BattleOver(false);
            }
        }
    }

    public void HealPlayer(ObscuredInt _amount)
    {
        if (!BattleRunning || IsPlayerDead)
        {
            return;
        }

        PlayerCurrentHealth = Mathf.Min(PlayerMaxHealth, PlayerCurrentHealth + _amount);
        if (OnPlayerCurrentHealthChanged != null)
        {
            OnPlayerCurrentHealthChanged(PlayerCurrentHealth);
        }
    }

    // A revive restores full health.
    public void RevivePlayerFromDeath()
    {
        IsPlayerDead = false;
        PlayerCurrentHealth = PlayerMaxHealth;
        if (OnPlayerCurrentHealthChanged != null)
        {
            OnPlayerCurrentHealthChanged(PlayerCurrentHealth);
        }
    }

    // The player turned the revive offer down.
    public void ShowCampaignDefeatBattleSummary()
    {
        BattleOver(false);
    }

    public void PlayerHit(RailElement _element)
    {
        if (OnPlayerHit != null)
        {
            OnPlayerHit(_element);
        }
    }

    public void PlayerMissed()
    {
        if (OnPlayerMiss != null)
        {
            OnPlayerMiss();
        }
        CombatRail.ShowMissedEffect();
    }

    public PlayerBattleCardUI GetPlayerHeroUI(PlayerCards.PlayerCard _owner)
    {
        foreach (PlayerBattleCardUI heroUI in PlayerHeroesUI)
        {
            if (heroUI.PlayerCard == _owner)
            {
                return heroUI;
            }
        }
        return null;
    }

    // The hero's stat with the passive bonuses of the deck it fights in.
    public int GetStatAfterBonuses(PlayerCardBattleBehavior _hero, LegendaryGlobals.HERO_CARD_STAT _stat)
    {
        return GameInfoManager.instance.SceneTransportData.ChoosenDeck.DeckCards.GetCardStatAfterDeckBonuses(_hero.OwnerHeroCard.PlayerCard, _stat, EventType);
    }

    public RailElementData GetRailElementDataByType(LegendaryGlobals.RAIL_ELEMENT_TYPE _type)
    {
        foreach (RailElementData data in RailElementsData)
        {
            if (data.Type == _type)
            {
                return data;
            }
        }
        return null;
    }

    // With _attackTokensOnly one of the five coloured tokens, otherwise any rail element.
    public RailElementData GetRandomRailElement(bool _attackTokensOnly)
    {
        List<RailElementData> candidates = new List<RailElementData>();
        foreach (RailElementData data in RailElementsData)
        {
            if (!_attackTokensOnly || (data.Type >= LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_RED && data.Type <= LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_PURPLE))
            {
                candidates.Add(data);
            }
        }
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    // Ends the fight once. The result goes to the server by origin: a won mission sends its time, a won
    // dungeon floor is marked finished, a boss fight always submits its damage. The summary opens on the
    // server's answer, or at once after a lost mission.
    void BattleOver(bool _victorious)
    {
        if (!BattleRunning)
        {
            return;
        }
        BattleRunning = false;
        Time.timeScale = 1f;

        foreach (PlayerCards.PlayerCard card in EnemyUISection.Enemies.CardsList)
        {
            foreach (EnemyAbilityBehaviorBase ability in EnemyUISection.GetEnemyUI(card).BattleBehaviour.EnemyAbilityBehaviors)
            {
                ability.Stop();
                ability.StopAllCoroutines();
            }
        }

        if (OnBattleOver != null)
        {
            OnBattleOver();
        }

        SceneTransportData std = GameInfoManager.instance.SceneTransportData;
        std.IsVictorious = _victorious;

        if (BattleOrigin == SceneTransportData.BATTLE_ORIGIN.BOSS)
        {
            GameSparksManager.instance.EncounterInflictDamage(std.BossBattleEncounter.Id, std.DamageDoneToEnemyByPlayer,
                std.ChoosenDeck.DeckCards.GetTotalPowerAfterBonuses(EventType), OnEncounterDamageSubmitted, std.BattleHistory);
        }
        else if (!_victorious)
        {
            ShowSummary(new GameItems());
        }
        else if (BattleOrigin == SceneTransportData.BATTLE_ORIGIN.CAMPAIGN)
        {
            // The mission keeps its best time; the summary's stars are read from it.
            if (std.CampaignMission.NeverPlayedThisMission || GetBattleTime() < std.CampaignMission.Time)
            {
                std.CampaignMission.Time = GetBattleTime();
            }
            GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissionsWon++;
            GameSparksManager.instance.MissionFinished(std.CampaignMission.CampaignId, std.CampaignMission.Id, GetBattleTime(), OnMissionFinished);
        }
        else
        {
            std.DungeonMission.IsFinished = true;
            GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DungeonMissionsWon++;
            GameSparksManager.instance.DungeonFinished(std.DungeonMission.DungeonId, std.DungeonMission.Id, OnRewardsReceived);
        }
    }

    // Whole seconds fought, rounded up, so a won mission always has a time above 0.
    int GetBattleTime()
    {
        return Mathf.CeilToInt(BattleSeconds);
    }

    void OnMissionFinished(GameItems _rewards)
    {
        // The server decides whether the campaign is mastered and grants its reward.
        int campaignId = GameInfoManager.instance.SceneTransportData.CampaignMission.CampaignId;
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.IsCampaignMastered(campaignId))
        {
            GameSparksManager.instance.CheckForMasteryRewards(campaignId);
        }
        OnRewardsReceived(_rewards);
    }

    void OnRewardsReceived(GameItems _rewards)
    {
        _rewards.GiveContent(true, false, false, false);
        ShowSummary(_rewards);
    }

    void OnEncounterDamageSubmitted()
    {
        ShowSummary(new GameItems());
    }

    void ShowSummary(GameItems _rewards)
    {
        SceneTransportData std = GameInfoManager.instance.SceneTransportData;
        BattleSummaryPanel.RewardsToGive = _rewards;

        if (BattleOrigin == SceneTransportData.BATTLE_ORIGIN.CAMPAIGN)
        {
            BattleSummaryPanel.Setup(GetBattleTime(), std.CampaignMission, std.IsVictorious);
        }
        else
        {
            BattleSummaryPanel.Setup(BattleOrigin == SceneTransportData.BATTLE_ORIGIN.DUNGEON ? std.DungeonMission : null, std.IsVictorious);
        }
        BattleSummaryPanel.ShowPanel(BattlePanel);
    }

    // Closing the summary goes back to the main menu. A won tutorial battle finishes its tutorial part.
    public void EndBattle(ObscuredBool isVictorious)
    {
        if (IsTutorialMission && isVictorious)
        {
            TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.BATTLE_FIRST_BATTLE_FINISHED).MarkAsFinished();
        }
        Time.timeScale = 1f;
        SceneManager.LoadScene(ImmortalUIManager.MAIN_MENU_SCENE_NAME);
    }
}

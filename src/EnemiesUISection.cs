/*
 * Creates, tracks and removes the enemy cards for the current battle wave. The public SpawnEnemies
 * resets both tracking lists, clears the spawn places, and then fills them either from the wave's
 * enemy list (campaign or dungeon) or from a single boss encounter. Each enemy is kept in two
 * parallel collections: its UI component in EnemiesUI and its card in Enemies.CardsList.
 * DestroyEnemyCard removes an enemy from both, tears down the rail elements its abilities created,
 * and reports to BattleManager once Enemies.CardsList is empty. The spawn routines also record the
 * strongest single enemy damage and the total enemy damage.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using DG.Tweening;

public class EnemiesUISection : MonoBehaviour
{

    #region Public variables
    public GameObject EnemyHeroUI_Prefab;
    public GameObject EnemySpawnedPaticle_Prefab;
    public GameObject EnemyDeadPaticle_Prefab;
    public List<GameObject> EnemyPlaces = new List<GameObject>();
    public GameObject EnemySpawnedParticlePlace_1;
    public GameObject EnemySpawnedParticlePlace_2;
    public GameObject EnemySpawnedParticlePlace_3;
    public GameObject EnemySpawnedParticlePlace_4;
    public GameObject EnemySpawnedParticlePlace_5;
    /// <summary>
    /// Highest GetCardDamage value among the enemies spawned in the current wave. It is set at
    /// spawn and not updated when enemies die.
    /// </summary>
    public ObscuredInt StrongestEnemyDamage = 0;
    /// <summary>
    /// Sum of GetCardDamage over the wave's spawned enemies. For example, enemies dealing 10, 25
    /// and 5 give a total of 40 and a strongest value of 25.
    /// </summary>
    public ObscuredInt TotalEnemyDamage = 0;
    #endregion


    #region Private variables
    /// <summary>
    /// UI components for the living enemies, kept in step with Enemies.CardsList.
    /// </summary>
    private List<EnemyBattleCardUI> EnemiesUI;
    public PlayerCards Enemies;
    #endregion


    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Must run at the start of each wave. Both lists are replaced, so cards from the previous wave
    /// stop counting toward IsAllEnemiesDead.
    /// </summary>
    public void SpawnEnemies()
    {
        //Povinne vymazat v battlemanageru
        Enemies = new PlayerCards();
        EnemiesUI = new List<EnemyBattleCardUI>();

        //Vymazani enemiu z predchudzi vlny
        foreach (GameObject gm in EnemyPlaces)
            Utils.DestroyAllChildren(gm.transform);       

        // WaveNumber counts from 1, so wave 1 reads EnemyWaves[0]. A WaveNumber of 0 or one past
        // the last wave would index out of range.
        if(BattleManager.instance.BattleOrigin == SceneTransportData.BATTLE_ORIGIN.CAMPAIGN)
        {
            //Podle vlny,plus podle infa o bonusechzkosti, atd.., posleme infa o nepratelich..
            SpawnEnemies(GameInfoManager.instance.SceneTransportData.CampaignMission.Definition.EnemyWaves[(int)BattleManager.instance.WaveNumber - 1].Enemies);
        }
        else if(BattleManager.instance.BattleOrigin == SceneTransportData.BATTLE_ORIGIN.DUNGEON)
        {
            SpawnEnemies(GameInfoManager.instance.SceneTransportData.DungeonMission.Definition.EnemyWaves[(int)BattleManager.instance.WaveNumber - 1].Enemies);
        }
        else
        {
            // Any origin other than campaign or dungeon is treated as a boss battle.
            SpawnEnemies(GameInfoManager.instance.SceneTransportData.BossBattleEncounter);
        }
    }

    /// <summary>
    /// The order matters: the card is dropped from both lists before the all-dead check at the end,
    /// so that check sees the updated count.
    /// </summary>
    public void DestroyEnemyCard(EnemyBattleCardUI _enemyCardToDestroy)
    {
        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.ENEMY_DEAD);

        //Odstranim z UI enemies
        EnemiesUI.Remove(_enemyCardToDestroy);

        //Odstranim z list enemiu
        Enemies.CardsList.Remove(_enemyCardToDestroy.PlayerCard);

        //Efft spawnu ridiciho ohne
        Utils.CreateGameObject(EnemyDeadPaticle_Prefab, _enemyCardToDestroy.transform, true, true, false);

        //Tady znicim veskery aktivity enemies
        foreach (var ability in _enemyCardToDestroy.BattleBehaviour.EnemyAbilityBehaviors)
        {
            Debug.Log("Pocet Elementu vytvorenych :" + ability.RailElementsCreatedList.Count.ToString() + " u ability " + ability.AbilityId.ToString());
            // Walks the list from the end, so the loop stays in bounds even if DestroyElement
            // removes entries from this list. Null entries are skipped and logged.
            for (int i = ability.RailElementsCreatedList.Count - 1; i >= 0; i--)
            {
                if (ability.RailElementsCreatedList[i] != null)
                {
                    Debug.Log("i" +i.ToString());
                    Debug.Log("element " + ability.RailElementsCreatedList[i].name);

                    BattleManager.instance.CombatRail.DestroyElement(ability.RailElementsCreatedList[i]);
                }
                else
                {
                    Debug.Log("Abilita enemy karty je NULL, divne, radsi nic nedelam");
                }
            }
        }
        Destroy(_enemyCardToDestroy.gameObject);

        // The defeat callback fires once, when the last card has been removed.
        if (IsAllEnemiesDead())
        {
            Debug.Log("AllEnemiesDead");
            BattleManager.instance.AllEnemiesDefeated();
        }
    }

    /// <summary>
    /// Linear search by reference to the card; returns null if that card has already been destroyed
    /// or never belonged to this wave.
    /// </summary>
    public EnemyBattleCardUI GetEnemyUI(PlayerCards.PlayerCard _card)
    {
        foreach (EnemyBattleCardUI enemy in EnemiesUI)
        {
            if (enemy.PlayerCard == _card)
                return enemy;
        }
        return null;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the result is a valid index. Callers
    /// must ensure at least one enemy is alive, because an empty list makes the index 0 throw.
    /// </summary>
    public EnemyBattleCardUI GetRandomEnemy()
    {
        return EnemiesUI[UnityEngine.Random.Range(0, EnemiesUI.Count)];
    }


    /// <summary>
    /// Boss path: always uses the first place only. Apart from the enemy id, every value is read
    /// from the BossBattleEncounter held on the scene transport data.
    /// </summary>
    private void SpawnEnemies(EncounterInfo _encounter)
    {
        EnemyBattleCardUI battleEnemy_UI;

        //Enemy ten prvni
        battleEnemy_UI = Utils.CreateGameObject<EnemyBattleCardUI>(EnemyHeroUI_Prefab, EnemyPlaces[0].transform, false, false);
        battleEnemy_UI.PlayerCard = new PlayerCards.PlayerCard(string.Empty, _encounter.EnemyID.ToString(), 1, 0, 0);
        battleEnemy_UI.BattleBehaviour.MaxHealth = GameInfoManager.instance.SceneTransportData.BossBattleEncounter.HealthMax;
        // Health already lost is carried over, so a boss with HealthMax 1000 and HealthLost 250
        // starts at 750.
        battleEnemy_UI.BattleBehaviour.CurrentHealth = GameInfoManager.instance.SceneTransportData.BossBattleEncounter.HealthMax - GameInfoManager.instance.SceneTransportData.BossBattleEncounter.HealthLost;
        battleEnemy_UI.BattleBehaviour.SetAbilities(GameInfoManager.instance.SceneTransportData.BossBattleEncounter.Abilities);
        EnemyPlaces[0].GetComponent<DOTweenAnimation>().DORestartById("show");

        // With only one enemy, the strongest damage and the total damage are the same value.
        StrongestEnemyDamage = battleEnemy_UI.BattleBehaviour.GetCardDamage();
        TotalEnemyDamage = battleEnemy_UI.BattleBehaviour.GetCardDamage();
        
        EnemiesUI.Add(battleEnemy_UI);
        Enemies.CardsList.Add(battleEnemy_UI.PlayerCard);
    }




    public bool IsAllEnemiesDead()
    {
        return Enemies.CardsList.Count == 0;
    }



    /// <summary>
    /// Campaign and dungeon path. The i-th enemy goes into EnemyPlaces[i], so a wave must not list
    /// more enemies than there are places.
    /// </summary>
    private void SpawnEnemies(List<CampaignMissionDefinitions.BattleEnemy> _enemiesList)
    {
        EnemyBattleCardUI battleEnemy_UI = null;
        TotalEnemyDamage = 0;
        StrongestEnemyDamage = 0;

        for (int i = 0; i < _enemiesList.Count; i++)
        {
            battleEnemy_UI = Utils.CreateGameObject<EnemyBattleCardUI>(EnemyHeroUI_Prefab, EnemyPlaces[i].transform, false, false);

            battleEnemy_UI.PlayerCard = new PlayerCards.PlayerCard(string.Empty, _enemiesList[i].EnemyId.ToString(), 1, 0, 0);
            // Base health is scaled by the server multiplier and rounded. For example, Health 120
            // with a multiplier of 1.5 gives 180, and the enemy starts at full health.
            battleEnemy_UI.BattleBehaviour.MaxHealth = Mathf.RoundToInt(_enemiesList[i].Health * GameInfoManager.instance.ServerDefinitions.EnemyCampaignHealthMultiplier);
            battleEnemy_UI.BattleBehaviour.CurrentHealth = battleEnemy_UI.BattleBehaviour.MaxHealth;
            battleEnemy_UI.BattleBehaviour.SetAbilities(_enemiesList[i].Abilities);
            EnemyPlaces[i].GetComponent<DOTweenAnimation>().DORestartById("show");

            EnemiesUI.Add(battleEnemy_UI);
            Enemies.CardsList.Add(battleEnemy_UI.PlayerCard);


            StrongestEnemyDamage = Mathf.Max(StrongestEnemyDamage, battleEnemy_UI.BattleBehaviour.GetCardDamage());

            TotalEnemyDamage = TotalEnemyDamage + battleEnemy_UI.BattleBehaviour.GetCardDamage();
        }
    }

    /// <summary>
    /// Waits 0.235 seconds, then plays the spawn particle at the place for ids 1 to 5. Any other id
    /// produces nothing.
    /// </summary>
    IEnumerator SpawnEnemySpawnedParticleDelayed(int enemyId)
    {
        yield return new WaitForSeconds(0.235f);
        if (enemyId == 1)
            Utils.CreateGameObject(EnemySpawnedPaticle_Prefab, EnemySpawnedParticlePlace_1.transform, false, true, true);
        else if (enemyId == 2)
            Utils.CreateGameObject(EnemySpawnedPaticle_Prefab, EnemySpawnedParticlePlace_2.transform, false, true, true);
        else if (enemyId == 3)
            Utils.CreateGameObject(EnemySpawnedPaticle_Prefab, EnemySpawnedParticlePlace_3.transform, false, true, true);
        else if (enemyId == 4)
            Utils.CreateGameObject(EnemySpawnedPaticle_Prefab, EnemySpawnedParticlePlace_4.transform, false, true, true);
        else if (enemyId == 5)
            Utils.CreateGameObject(EnemySpawnedPaticle_Prefab, EnemySpawnedParticlePlace_5.transform, false, true, true);
    }

    public void SpawnEnemySpawnPaticle(int enemyId)
    {
        // The coroutine is started by name, so renaming SpawnEnemySpawnedParticleDelayed would
        // silently break this call.
        StartCoroutine("SpawnEnemySpawnedParticleDelayed", enemyId);
    }
}

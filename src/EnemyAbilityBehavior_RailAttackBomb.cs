/*
 * Bomb variant of the enemy rail attack, which reverses the usual flow: the rail element is
 * spawned first, kept hidden, and revealed when a guided particle from the enemy reaches it. The
 * bomb hurts the player when it is collected: collecting it deals random damage within the
 * ability's range, logs it under its own history key and removes the element through the needle.
 * Timing between bombs comes from the same random whole-second wait used by the other rail
 * attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EnemyAbilityBehavior_RailAttackBomb : EnemyAbilityBehaviorBase
{
    /// <summary>
    /// Holds the most recent bomb while its flight particle is launched at it.
    /// </summary>
    private RailElement newElement;

    public EnemyAbilityBehavior_RailAttackBomb()
    {
        
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Run()
    {
        base.Run();

        StartCoroutine("AttackLoop");
    }

    //Main loop of ability
    IEnumerator AttackLoop()
    {
        while (IsActive)
        {
            // The int overload excludes FrequencyMax, so the wait is a whole number of real-time
            // seconds from FrequencyMin to FrequencyMax - 1.
            yield return new WaitForSecondsRealtime(UnityEngine.Random.Range((int)AbilityDefinition.FrequencyMin, (int)AbilityDefinition.FrequencyMax));
            SpawnAttackToken();
        }
    }

    private void SpawnAttackToken()
    {
        Debug.Log("Spawnuju utok v Bombu");
        // The element is created before the particle so that the particle has a target to fly to.
        // It is hidden at once so it shows up only when the particle arrives.
        newElement = BattleManager.instance.CombatRail.SpawnRailElement(LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_BOMB, this, null);
        newElement.gameObject.SetActive(false);

        GuidedParticle particle = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, transform.position);
        particle.LaunchParticle(0.35f, newElement.gameObject, BattleManager.instance.Prefab_Particle_Attack_Prefab, BattleManager.instance.Prefab_Particle_AttackImpact_Prefab, BattleManager.instance.Prefab_Particle_AttackInit_Prefab, Utils.GetColorByToken(EnemyCardBattleBehavior.OwnerHeroCard.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Affinity, true), OnParticleLanded_Atack, true, false);
    }

    /// <summary>
    /// There is no destroyed-component check here, so a particle that lands after the enemy died
    /// still reveals its bomb.
    /// </summary>
    private void OnParticleLanded_Atack(GameObject _target)
    {
        // The bomb this particle flew to, which a later bomb's spawn may have replaced in newElement.
        _target.SetActive(true);
    }

    /// <summary>
    /// Damage is applied before the base handler and the needle removal run, so it is recorded even
    /// though collecting the bomb removes it.
    /// </summary>
    public override void RailElementCollected(RailElement _railElement)
    {
        Debug.Log("BOMB COLLECTED");
        ObscuredInt damage = UnityEngine.Random.Range((int)AbilityDefinition.DamageMin, (int)AbilityDefinition.DamageMax);
        GameInfoManager.instance.SceneTransportData.BattleHistory.AddPlayerTakesDamage(damage, "RAILELEMENT_BOMB");
        BattleManager.instance.DealDamageToPlayer(damage);
        base.RailElementCollected(_railElement);
        BattleManager.instance.CombatRail.Needle.RemoveRailElement(_railElement, null);
    }    
}

/*
 * A basic rail attack ability for an enemy card. After Run, a loop waits a random number of whole
 * seconds, then fires a guided particle from the enemy to the combat rail's spawn point. When the
 * particle lands, a rail element of type ENEMY_ATTACK is spawned with this ability as its owner.
 * If that element reaches the player, it deals random damage within the ability's range, records
 * the hit in the battle history and is destroyed; if the player collects it instead, it is removed
 * through the needle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EnemyAbilityBehavior_RailAttack : EnemyAbilityBehaviorBase
{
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

        // Starting the coroutine by name ties this call to the method name AttackLoop.
        StartCoroutine("AttackLoop");
    }

    //Main loop of ability
    IEnumerator AttackLoop()
    {
        while (IsActive)
        {
            // Random.Range with ints excludes the maximum. With FrequencyMin 2 and FrequencyMax 5,
            // the wait is 2, 3 or 4 real-time seconds; if the two values are equal, the wait is
            // exactly that value.
            yield return new WaitForSecondsRealtime(UnityEngine.Random.Range((int)AbilityDefinition.FrequencyMin, (int)AbilityDefinition.FrequencyMax));
            SpawnAttackToken();
        }
    }

    private void SpawnAttackToken()
    {
        GuidedParticle particle = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, transform.position);
        particle.LaunchParticle(0.35f, BattleManager.instance.CombatRail.SpawnPoint_GO, BattleManager.instance.Prefab_Particle_Attack_Prefab, BattleManager.instance.Prefab_Particle_AttackImpact_Prefab, BattleManager.instance.Prefab_Particle_AttackInit_Prefab, Utils.GetColorByToken(EnemyCardBattleBehavior.OwnerHeroCard.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Affinity, true), OnParticleLanded_Atack, true, false);
    }

    private void OnParticleLanded_Atack(GameObject _target)
    {
        // The particle can land after the enemy has died. Unity's overloaded null check on a
        // destroyed component stops a rail element from being spawned for a dead enemy.
        if (this == null || gameObject == null)
            return;

        //Projektil vytvoren u enemyho uspesne, ted se vytvori na rail a rozjede se nejak dul
        BattleManager.instance.CombatRail.SpawnRailElement(LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK, this, null);
    }


    public override void RailElementHitPlayer(RailElement _railElement)
    {
        base.RailElementHitPlayer(_railElement);

        // The maximum is excluded here too. DamageMin 10 and DamageMax 15 yield 10 to 14.
        ObscuredInt damage = UnityEngine.Random.Range((int)AbilityDefinition.DamageMin, (int)AbilityDefinition.DamageMax);
        GameInfoManager.instance.SceneTransportData.BattleHistory.AddPlayerTakesDamage(damage, "RAILELEMENT_SKULL");
        BattleManager.instance.DealDamageToPlayer(damage);
        BattleManager.instance.CombatRail.DestroyElement(_railElement);
    }

    public override void RailElementCollected(RailElement _railElement)
    {
        base.RailElementCollected(_railElement);
        // The ability passes itself to the needle, unlike the armored and bomb variants, which
        // pass null.
        BattleManager.instance.CombatRail.Needle.RemoveRailElement(_railElement, this);
    }
}

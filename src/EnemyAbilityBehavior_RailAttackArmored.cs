/*
 * Armored variant of the enemy rail attack. Spawning, timing and damage on reaching the player
 * work as in the basic rail attack, but the spawned element is of type ENEMY_ATTACK_ARMORED and
 * the hit is logged under its own history key. It also takes several collections to remove: each
 * collection shrinks the element by 0.3 on every axis, and only one already at scale 0.5 or below
 * is removed through the needle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EnemyAbilityBehavior_RailAttackArmored : EnemyAbilityBehaviorBase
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

        StartCoroutine("AttackLoop");
    }

    //Main loop of ability
    IEnumerator AttackLoop()
    {
        while (IsActive)
        {
            // The int overload excludes FrequencyMax, so the wait is between FrequencyMin and
            // FrequencyMax - 1 whole real-time seconds.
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
        // Skips spawning if this component was destroyed while the particle was still in flight.
        if (this == null || gameObject == null)
            return;

        //Projektil vytvoren u enemyho uspesne, ted se vytvori na rail a rozjede se nejak dul
        BattleManager.instance.CombatRail.SpawnRailElement(LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_ARMORED, this, null);
    }

    public override void RailElementHitPlayer(RailElement _railElement)
    {
        base.RailElementHitPlayer(_railElement);

        // The damage is a whole number from DamageMin up to DamageMax - 1.
        ObscuredInt damage = UnityEngine.Random.Range((int)AbilityDefinition.DamageMin, (int)AbilityDefinition.DamageMax);
        GameInfoManager.instance.SceneTransportData.BattleHistory.AddPlayerTakesDamage(damage, "RAILELEMENT_ARMORED_SKULL");
        BattleManager.instance.DealDamageToPlayer(damage);
        BattleManager.instance.CombatRail.DestroyElement(_railElement);
    }

    public override void RailElementCollected(RailElement _railElement)
    {
        base.RailElementCollected(_railElement);
        // An element that starts at scale 1.0 goes to 0.7 on the first collection and 0.4 on the
        // second, and is removed on the third. Only the x component is checked, so the three axes
        // are expected to stay equal.
        if (_railElement.transform.localScale.x <= 0.5f)
        {
            BattleManager.instance.CombatRail.Needle.RemoveRailElement(_railElement, null);
        }
        else
        {
            _railElement.transform.localScale = new Vector3(_railElement.transform.localScale.x - 0.3f, _railElement.transform.localScale.y - 0.3f, _railElement.transform.localScale.z - 0.3f);
        }
    }
}

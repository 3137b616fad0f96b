/*
 * Makes a hero attack when a rail element is collected. An element with this hero's affinity that
 * triggers hero attacks makes the hero pick a random enemy and launch a guided particle at it.
 * When the particle lands, BattleManager deals the hero's attack stat, after bonuses, to the enemy
 * the particle reached.
 */
using UnityEngine;

public class PlayerCardBattleBehavior : MonoBehaviour {
    public PlayerBattleCardUI OwnerHeroCard;
    /// <summary>
    /// Overwritten on each launch, so it holds only the most recent choice.
    /// </summary>
    EnemyBattleCardUI Target;

    public void OnEnable() {
        BattleManager.instance.OnRailElementCollected += OnRailElementCollected;

    }

    public void OnDisable() {
        if (BattleManager.instance != null) {
            BattleManager.instance.OnRailElementCollected -= OnRailElementCollected;
        }
    }




    void OnRailElementCollected(RailElementData element) {

        // Both conditions must hold; an element of another affinity, or one that does not trigger
        // attacks, starts no particle.
        if (element.Affinity == OwnerHeroCard.PlayerCard.CardDefinition.Affinity && element.IsTriggeringHeroAttacks) {
            SpawnAttackParticle();
        }
    }

    void SpawnAttackParticle()
    {
        ChooseBestTarget();

        // When no enemy is found the particle is not launched, so no damage follows.
        if (Target != null)
        {
           GuidedParticle guidedParticle = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, transform.position);
           // The particle is tinted with the hero's affinity colour, and OnParticleLanded is
           // passed as the callback it calls when it lands.
           guidedParticle.LaunchParticle(0.5f, Target.gameObject, BattleManager.instance.Prefab_Particle_Attack_Prefab, BattleManager.instance.Prefab_Particle_AttackImpact_Prefab,BattleManager.instance.Prefab_Particle_AttackInit_Prefab, Utils.GetColorByToken(this.OwnerHeroCard.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Affinity, true), OnParticleLanded);
        }
    }

    void OnParticleLanded(GameObject _target)
    {
        // The attack stat after bonuses is read when the particle lands, not when it is launched.
        // The enemy hit is the one this particle flew to, even if a later attack chose another.
        BattleManager.instance.DealDamageToEnemy(BattleManager.instance.GetStatAfterBonuses(this, LegendaryGlobals.HERO_CARD_STAT.ATTACK), this.OwnerHeroCard, _target != null ? _target.GetComponent<EnemyBattleCardUI>() : null);
    }
    
    void ChooseBestTarget()
    {
       // Picks uniformly from the current enemies with no preference, then looks up that card's
       // UI.
       Target = BattleManager.instance.EnemyUISection.GetEnemyUI(BattleManager.instance.EnemyUISection.Enemies.GetRandomCard());

    }


}

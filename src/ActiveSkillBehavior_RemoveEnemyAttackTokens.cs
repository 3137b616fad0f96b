/*
 * Shoots down enemy attack tokens on the combat rail. It acts when mana suffices and the rail
 * holds any ENEMY_ATTACK, ENEMY_ATTACK_ARMORED or ENEMY_ATTACK_BOMB token. It then launches a
 * tracking particle at up to the owner's spell amount of those tokens, in rail order, and each
 * landing destroys the token it reached. base.ApplyEffect runs only when such a token was found.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActiveSkillBehavior_RemoveEnemyAttackTokens : ActiveSkillBehavior_Base
{
    public ActiveSkillBehavior_RemoveEnemyAttackTokens(PlayerCards.PlayerCard _owner) : base()
    {
        Owner = _owner;
    }

    public override void ApplyEffect()
    {
        Debug.Log("ok jdu na to1");
        if (HasEnoughMana == true)
        {

            if (BattleManager.instance.CombatRail.RailContainsElement(LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK) || BattleManager.instance.CombatRail.RailContainsElement(LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_ARMORED)
                || BattleManager.instance.CombatRail.RailContainsElement(LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_BOMB))
            {

                PlayerBattleCardUI playerUI = BattleManager.instance.GetPlayerHeroUI(Owner);
                int count = 0;
                foreach (RailElement element in BattleManager.instance.CombatRail.RailElements)
                {
                    if (element.CoreData.Type == LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK || element.CoreData.Type == LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_ARMORED || element.CoreData.Type == LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_BOMB)
                    {
                        // The count rises at launch, not at landing: amount 2 with three matching
                        // tokens targets only the first two in rail order.
                        if (count < Owner.TotalSpellEffectAmount)
                        {
                            GuidedParticle gp = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, playerUI.gameObject.transform);
                            // OnParticleLanded_Displel receives the object the particle reached
                            // and destroys its RailElement.
                            gp.LaunchParticleOnMovingTarget(0.35f, element.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color, OnParticleLanded_Displel);
                            ++count;
                        }
                    }
                }

                base.ApplyEffect();
            }
        }
    }

    void OnParticleLanded_Displel(GameObject _target)
    {
        // A null target skips the destroy.
        if (_target != null)
            BattleManager.instance.CombatRail.DestroyElement(_target.GetComponent<RailElement>());


    }
}

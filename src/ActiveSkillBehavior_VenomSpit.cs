/*
 * Deals venom damage whose spread depends on how many enemy attack tokens sit on the combat rail.
 * With fewer than SpecialEffectTargetsMax of them it hits one random enemy; otherwise it hits
 * every current enemy. In both cases the owner's spell amount is scaled by SpecialEffectMultiplier
 * against an enemy whose card type equals SpecialEffectCardType. The damage is dealt through
 * BattleManager with a guided particle from the hero. base.ApplyEffect runs whether or not mana
 * sufficed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class ActiveSkillBehavior_VenomSpit : ActiveSkillBehavior_Base
{
    public ActiveSkillBehavior_VenomSpit(PlayerCards.PlayerCard _owner) : base()
    {
        Owner = _owner;
    }

    public override void ApplyEffect()
    {
        if (HasEnoughMana == true)
        {
            PlayerBattleCardUI playerUI = BattleManager.instance.GetPlayerHeroUI(Owner);
            PlayerCards.PlayerCard target = null;

            // The comparison is strictly less: with SpecialEffectTargetsMax 3, two tokens give the
            // single-target branch and three tokens give the all-enemies branch.
            if (BattleManager.instance.CombatRail.RailElementsEnemyAttackTokensOnly.Count < Owner.CardDefinition.ActiveSkill.SpecialEffectTargetsMax)
            {
                Debug.Log("MAlo utoku : " + BattleManager.instance.CombatRail.RailElementsEnemyAttackTokensOnly.Count.ToString() + " , potrebujue : " + Owner.CardDefinition.ActiveSkill.SpecialEffectTargetsMax);
                target = BattleManager.instance.EnemyUISection.Enemies.GetRandomCard();                

                EnemyBattleCardUI enemyUI = BattleManager.instance.EnemyUISection.GetEnemyUI(target);


                // If the random pick has no UI, this cast deals no damage.
                if (enemyUI != null)
                {
                    ObscuredInt damage = 0;
                    damage = Owner.TotalSpellEffectAmount;

                    // Amount 10 with multiplier 1.5 gives 15 against a matching type, and 10
                    // otherwise.
                    if (enemyUI.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Type == Owner.CardDefinition.ActiveSkill.SpecialEffectCardType)                    
                        damage = Mathf.RoundToInt(damage * Owner.CardDefinition.ActiveSkill.SpecialEffectMultiplier);

                    BattleManager.instance.DealDamageToEnemy(damage, playerUI, enemyUI);

                    GuidedParticle gp = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, playerUI.gameObject.transform.position);
                    gp.LaunchParticle(0.5f, enemyUI.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color);
                }
            }
            else
            {
               
                // The loop walks a copy of CardsList, so whatever DealDamageToEnemy does to that
                // list cannot shift the indices being iterated.
                List<PlayerCards.PlayerCard> enemies = new List<PlayerCards.PlayerCard>();
                for (int i = 0; i < BattleManager.instance.EnemyUISection.Enemies.CardsList.Count; i++)
                    enemies.Add(BattleManager.instance.EnemyUISection.Enemies.CardsList[i]);

                for (int i = 0; i < enemies.Count; ++i)
                {
                    Debug.Log("enemy index : " + i.ToString());
                    target = enemies[i];
                    // Null entries are logged and skipped. Every other enemy is damaged once, each
                    // with its own type check.
                    if (target != null)
                    {
                        EnemyBattleCardUI enemyUI = BattleManager.instance.EnemyUISection.GetEnemyUI(target);
                        Debug.Log("Strilim na : " + enemyUI.PlayerCard.CardDefinition.Name);

                        // This is a plain int, unlike the ObscuredInt of the single-target branch.
                        int damage = 0;

                        damage = Owner.TotalSpellEffectAmount;

                        if (enemyUI.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Type == Owner.CardDefinition.ActiveSkill.SpecialEffectCardType)
                            damage = Mathf.RoundToInt(damage * Owner.CardDefinition.ActiveSkill.SpecialEffectMultiplier);

                        BattleManager.instance.DealDamageToEnemy(damage, playerUI, enemyUI);
                        // One particle is launched per enemy, and all of them start at the hero.
                        GuidedParticle gp = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, playerUI.gameObject.transform.position);
                        gp.LaunchParticle(0.5f, enemyUI.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color);
                    }
                    else
                    {
                        Debug.Log("sem nemohu strilet, enemy na tomto indexu je null :" + i.ToString());
                    }
                }
                
            }
        }
        base.ApplyEffect();
    }
}

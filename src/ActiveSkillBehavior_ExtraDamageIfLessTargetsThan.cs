/*
 * Casts a single-target damage skill whose strength depends on how many enemies remain. When mana
 * suffices, it picks one random enemy and starts from the owner's spell amount. If the enemy count
 * is at or below SpecialEffectTargetsMin, it scales that amount by the skill's multiplier, and it
 * scales it again when the target's card type matches SpecialEffectCardType. It then deals the
 * damage through BattleManager and fires a guided particle from the hero to the target.
 * base.ApplyEffect runs whether or not mana sufficed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class ActiveSkillBehavior_ExtraDamageIfLessTargetsThan : ActiveSkillBehavior_Base
{
    public ActiveSkillBehavior_ExtraDamageIfLessTargetsThan(PlayerCards.PlayerCard _owner) : base()
    {
        Owner = _owner;
    }

    public override void ApplyEffect()
    {       
        if (HasEnoughMana == true)
        {
            PlayerBattleCardUI playerUI = BattleManager.instance.GetPlayerHeroUI(Owner);
            PlayerCards.PlayerCard target = null;

            // The comparison is inclusive: with SpecialEffectTargetsMin 2, both two remaining
            // enemies and one remaining enemy take the boosted branch.
            if (BattleManager.instance.EnemyUISection.Enemies.CardsList.Count <= Owner.CardDefinition.ActiveSkill.SpecialEffectTargetsMin)
            {
                Debug.Log("je jich malo utocim extra : " + BattleManager.instance.EnemyUISection.Enemies.CardsList.Count.ToString() + " , potrebuju totiz : " + Owner.CardDefinition.ActiveSkill.SpecialEffectTargetsMin);
                target = BattleManager.instance.EnemyUISection.Enemies.GetRandomCard();
                EnemyBattleCardUI enemyUI = BattleManager.instance.EnemyUISection.GetEnemyUI(target);

                // When no UI is found for the picked card, no damage or particle happens, though
                // base.ApplyEffect still runs afterwards.
                if (enemyUI != null)
                {
                    ObscuredInt damage = 0;
                    damage = Owner.TotalSpellEffectAmount;
                    // The two multiplications stack, each rounding to an int: amount 10 with
                    // multiplier 2 gives 20 here, and 40 if the target's card type also matches.
                    damage = Mathf.RoundToInt(damage * Owner.CardDefinition.ActiveSkill.SpecialEffectMultiplier);


                    if (enemyUI.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Type == Owner.CardDefinition.ActiveSkill.SpecialEffectCardType)
                        damage  = Mathf.RoundToInt(damage * Owner.CardDefinition.ActiveSkill.SpecialEffectMultiplier);


                    BattleManager.instance.DealDamageToEnemy(damage, playerUI, enemyUI);
                    GuidedParticle gp = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, playerUI.gameObject.transform.position);
                    gp.LaunchParticle(0.5f, enemyUI.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color);

                }
            }
            else
            {
                // With more enemies than the threshold, the amount is scaled at most once, and
                // only on a type match: amount 10 with multiplier 2 gives 10, or 20 on a match.
                target = BattleManager.instance.EnemyUISection.Enemies.GetRandomCard();                
                EnemyBattleCardUI enemyUI = BattleManager.instance.EnemyUISection.GetEnemyUI(target);
                Debug.Log("je jich moc:(");
                if (enemyUI != null)
                {

                    ObscuredInt damage = 0;
                    damage = Owner.TotalSpellEffectAmount;


                    if (enemyUI.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Type == Owner.CardDefinition.ActiveSkill.SpecialEffectCardType)
                        damage = Mathf.RoundToInt(damage * Owner.CardDefinition.ActiveSkill.SpecialEffectMultiplier);

                    BattleManager.instance.DealDamageToEnemy(damage, playerUI, enemyUI);
                    GuidedParticle gp = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, playerUI.gameObject.transform.position);
                    gp.LaunchParticle(0.5f, enemyUI.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color);
                }
            }

           
        }
        base.ApplyEffect();
    }

}

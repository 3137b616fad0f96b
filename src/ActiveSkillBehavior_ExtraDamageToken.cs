/*
 * Turns a cast into collectible rail tokens that each strike enemies. ApplyEffect spawns a random
 * number of tokens of the skill's RailElementType, keeps them hidden and queued in
 * createdElements, and launches one particle toward each. When a particle lands, every queued
 * token is revealed. Collecting a token later hits a random number of random enemies for the
 * owner's full spell amount. base.ApplyEffect runs only when mana sufficed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActiveSkillBehavior_ExtraDamageToken : ActiveSkillBehavior_Base
{
    /// <summary>
    /// Tokens spawned but not yet revealed; ApplyEffect adds them and OnParticleLanded drains them.
    /// </summary>
    List<RailElement> createdElements = new List<RailElement>();

    public ActiveSkillBehavior_ExtraDamageToken(PlayerCards.PlayerCard _owner) : base()
    {
        Owner = _owner;
    }
    public override void ApplyEffect()
    {
        Debug.Log("ok jdu na to1");

        if (HasEnoughMana == true)
        {
            PlayerBattleCardUI playerUI = BattleManager.instance.GetPlayerHeroUI(Owner);
            // Integer Random.Range excludes its upper bound, hence the +1: charges from 2 to 3
            // give two or three tokens.
            int newTokenCount = UnityEngine.Random.Range(Owner.CardDefinition.ActiveSkill.SpecialEffectChargesMin, Owner.CardDefinition.ActiveSkill.SpecialEffectChargesMax + 1);
            for (int i = 0; i < newTokenCount; ++i)
            {
                RailElement instantiatedElement = BattleManager.instance.CombatRail.SpawnRailElement(Owner.CardDefinition.ActiveSkill.RailElementType);
                instantiatedElement.OwnerSpell = this;
                // The token stays inactive until OnParticleLanded enables it again.
                instantiatedElement.gameObject.SetActive(false);
                instantiatedElement.CreatorOwner = playerUI.BattleBehaviour;
                createdElements.Add(instantiatedElement);

                GuidedParticle gp = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, playerUI.gameObject.transform.position);
                gp.LaunchParticle(0.5f, instantiatedElement.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color, OnParticleLanded);


            }

            base.ApplyEffect();
        }
    }

    void OnParticleLanded(GameObject _target)
    {
        // The first particle to land reveals every queued token, including tokens from other casts
        // whose particles are still in flight; later landings find the list empty. Walking
        // backwards lets RemoveAt run without skipping entries.
        for (int i = createdElements.Count - 1; i > -1; i--)
        {
            createdElements[i].gameObject.SetActive(true);
            createdElements.RemoveAt(i);
        }

    }

    public override void TokenCreatedByThisSpellCollected(RailElement token)
    {
        PlayerBattleCardUI playerBeh = BattleManager.instance.GetPlayerHeroUI(Owner);
        PlayerCards.PlayerCard target = null;
        EnemyBattleCardUI enemyUI = null;
        // This uses the same inclusive-upper-bound range as the token count. Each pick is an
        // independent random enemy, so one enemy can be hit more than once per token.
        int newEnemyTargetCount = UnityEngine.Random.Range(Owner.CardDefinition.ActiveSkill.SpecialEffectTargetsMin, Owner.CardDefinition.ActiveSkill.SpecialEffectTargetsMax + 1);
        for (int i = 0; i < newEnemyTargetCount; ++i)
        {
            target = BattleManager.instance.EnemyUISection.Enemies.GetRandomCard();
            enemyUI = BattleManager.instance.EnemyUISection.GetEnemyUI(target);

            if (enemyUI != null)
            {
                BattleManager.instance.DealDamageToEnemy(Owner.TotalSpellEffectAmount, playerBeh, enemyUI);
                GuidedParticle gp = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, token.gameObject.transform.position);
                gp.LaunchParticle(0.5f, enemyUI.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color);
            }
        }
    }

}

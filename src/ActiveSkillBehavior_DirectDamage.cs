/*
 * Damages one random enemy by the skill's effect amount, scaled by the skill's multiplier when the
 * enemy's card type matches, and launches a particle from the caster to that enemy. The mana cost
 * is deducted through the base after the check.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ActiveSkillBehavior_DirectDamage : ActiveSkillBehavior_Base
{
	public ActiveSkillBehavior_DirectDamage(PlayerCards.PlayerCard _owner)
	{
		Owner = _owner;
	}

	public override void ApplyEffect ()
	{
		if (HasEnoughMana)
		{			
            PlayerCards.PlayerCard target = BattleManager.instance.EnemyUISection.Enemies.GetRandomCard();

            EnemyBattleCardUI targetUI = BattleManager.instance.EnemyUISection.GetEnemyUI(target);
			PlayerBattleCardUI caster = BattleManager.instance.GetPlayerHeroUI (Owner);
			if (targetUI != null)
			{
				// Keeps the damage in an ObscuredInt from the CodeStage ObscuredTypes library.
				ObscuredInt finalAmount = 0;
				finalAmount = Owner.TotalSpellEffectAmount;
				if (targetUI.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Type == Owner.CardDefinition.ActiveSkill.SpecialEffectCardType)
				{
					// Example: 20 damage with a multiplier of 1.25 against a matching type gives
					// RoundToInt(25) = 25.
					finalAmount = Mathf.RoundToInt(finalAmount * (float)Owner.CardDefinition.ActiveSkill.SpecialEffectMultiplier);
				}

				BattleManager.instance.DealDamageToEnemy (finalAmount, caster,targetUI);
				GuidedParticle particle = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, caster.gameObject.transform.position);
				particle.LaunchParticle (.5f,targetUI.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color);

			}
        
		}
		// Runs whether or not a target was found. The base checks mana itself, so a short caster
		// is not charged.
		base.ApplyEffect ();
	}
}

/*
 * Hits every enemy with the same per-target damage and particle used for single-target damage. The
 * enemy card list is copied first, and the damage loop runs over that copy. The mana cost is taken
 * once through the base at the end.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections.Generic;

public class ActiveSkillBehavior_DirectDamage_All : ActiveSkillBehavior_Base
{
	public ActiveSkillBehavior_DirectDamage_All(PlayerCards.PlayerCard _owner)
	{
		Owner = _owner;
	}

	public override void ApplyEffect ()
	{
		if (HasEnoughMana)
		{			
			PlayerBattleCardUI caster = BattleManager.instance.GetPlayerHeroUI (Owner);
			PlayerCards.PlayerCard target = null;

			List<PlayerCards.PlayerCard>  originalList = new List<PlayerCards.PlayerCard>();
			// Copies the card list, so the damage loop below runs over this copy and not over
			// CardsList itself.
			for (int i = 0; i < BattleManager.instance.EnemyUISection.Enemies.CardsList.Count; i++)
			{
				originalList.Add (BattleManager.instance.EnemyUISection.Enemies.CardsList[i]);
			}
			for (int i = 0; i < originalList.Count; i++)
			{
				Debug.Log ("enemy index : " + i);
				target = originalList[i];
		        
				// Null entries are logged and skipped, and the loop goes on to the next index.
				if (target != null)
				{
					EnemyBattleCardUI targetUI = BattleManager.instance.EnemyUISection.GetEnemyUI(target);
                    Debug.Log("Strilim na : " + targetUI.PlayerCard.CardDefinition.Name);
					ObscuredInt finalAmount = 0;
					finalAmount = Owner.TotalSpellEffectAmount;
					// The multiplier is decided per target. For example, an amount of 10 and a
					// multiplier of 2 against three enemies, only the second of them matching,
					// deal 10, 20 and 10.
					if (targetUI.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Type == Owner.CardDefinition.ActiveSkill.SpecialEffectCardType)
					{
						finalAmount = Mathf.RoundToInt(finalAmount * (float)Owner.CardDefinition.ActiveSkill.SpecialEffectMultiplier);
					}

					BattleManager.instance.DealDamageToEnemy (finalAmount, caster,targetUI);
					GuidedParticle particle = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, caster.gameObject.transform.position);
					particle.LaunchParticle (.5f, targetUI.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color);

				}
				else
				{
					Debug.Log("sem nemohu strilet, enemy na tomto indexu je null :" + i);
				}
			}
		}
		// Deducts mana once for the whole volley; the base check stops a charge when mana is
		// short.
		base.ApplyEffect ();
	}
}

/*
 * Collects every rail element of the skill's RailElementType, then hits one random enemy for the
 * per-token damage times the number collected. The cast only goes ahead when the rail holds at
 * least one such element. Mana is taken after the tokens are consumed, even when no enemy UI is
 * found.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveSkillBehavior_CollectTokenTypeAndDealDamageForEach : ActiveSkillBehavior_Base
{

	public ActiveSkillBehavior_CollectTokenTypeAndDealDamageForEach(PlayerCards.PlayerCard _owner)
	{
		Owner = _owner;
	}

	public override void ApplyEffect ()
	{
		Debug.Log ("ok jdu na to1");
		if (HasEnoughMana)
		{		

			//If rail contains specified token type, we can cast
			if (BattleManager.instance.CombatRail.RailContainsElement (Owner.CardDefinition.ActiveSkill.RailElementType)) {
				PlayerBattleCardUI caster = BattleManager.instance.GetPlayerHeroUI (Owner);
				int amount = 0;
				//We find all tokens of this type and collect it

				List<RailElement> toConsumeList = new List<RailElement> ();
				// Matches are gathered into a separate list and collected in a second loop, so
				// this foreach over RailElements has finished before any Collected call.
				foreach (RailElement token in BattleManager.instance.CombatRail.RailElements) {
					if (token.CoreData.Type == Owner.CardDefinition.ActiveSkill.RailElementType) {
						toConsumeList.Add (token);
					}
				}
				amount = toConsumeList.Count;

                for (int i = 0; i < amount; i++)
                {
                    toConsumeList[i].Collected();
                }

                //Then we need to damage random enemy
               
                PlayerCards.PlayerCard target = BattleManager.instance.EnemyUISection.Enemies.GetRandomCard();
                EnemyBattleCardUI targetUI = BattleManager.instance.EnemyUISection.GetEnemyUI(target);
                // With no UI for the picked enemy, the tokens are still consumed and mana is still
                // spent.
                if (targetUI != null)
                {
                    int finalAmount = 0;
                    finalAmount = Owner.TotalSpellEffectAmount;
                    // The bonus multiplier applies only when the target's card type matches the
                    // skill's SpecialEffectCardType.
                    if (targetUI.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Type == Owner.CardDefinition.ActiveSkill.SpecialEffectCardType)
                    {
                        finalAmount = Mathf.RoundToInt(finalAmount * (float)Owner.CardDefinition.ActiveSkill.SpecialEffectMultiplier);

                    }
                    // Example: an effect amount of 10 and a multiplier of 1.5 against a matching
                    // type give RoundToInt(15) = 15, and 3 collected tokens make 45 damage.
                    finalAmount = finalAmount * amount;

                    BattleManager.instance.DealDamageToEnemy(finalAmount, caster, targetUI);

                    GuidedParticle particle = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, caster.gameObject.transform.position);
                    particle.LaunchParticle(.5f, targetUI.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color);
                   

                }

				// The base deducts the mana cost. It runs outside the targetUI check but inside
				// the rail-contains check.
				base.ApplyEffect ();

			}
		}
	}
}

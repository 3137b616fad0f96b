/*
 * Converts rail elements to the token type that matches the caster hero's affinity. It sends a
 * guided particle to each element whose affinity differs, up to TotalSpellEffectAmount of them,
 * and each particle that lands re-sets its element to tokenType. Mana is deducted before any
 * particle is launched.
 */
using UnityEngine;

public class ActiveSkillBehavior_ConvertTokenAffinity : ActiveSkillBehavior_Base
{
	/// <summary>
	/// Holds the type picked by the most recent cast; OnParticleLanded reads it when each particle
	/// arrives.
	/// </summary>
	private LegendaryGlobals.RAIL_ELEMENT_TYPE tokenType = LegendaryGlobals.RAIL_ELEMENT_TYPE.NONE;

	public ActiveSkillBehavior_ConvertTokenAffinity(PlayerCards.PlayerCard _owner)
	{
		Owner = _owner;
	}

	public override void ApplyEffect ()
	{
		Debug.Log ("ok jdu na to1");
		if (HasEnoughMana)
		{		
			// Called first, so mana is spent even if no element on the rail has a different
			// affinity.
			base.ApplyEffect ();
			int amountConverted = 0;
			PlayerBattleCardUI caster = BattleManager.instance.GetPlayerHeroUI (Owner);
			LegendaryGlobals.AFFINITY playerAffinity = caster.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.Affinity;

			//Lets decide the token desired from affinity
			switch (playerAffinity)
			{
			case LegendaryGlobals.AFFINITY.BLUE :
				tokenType = LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_BLUE;
				break;
			case LegendaryGlobals.AFFINITY.RED :
				tokenType  = LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_RED;
				break;
			case LegendaryGlobals.AFFINITY.YELLOW :
				tokenType = LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_YELLOW;
				break;
			case LegendaryGlobals.AFFINITY.PURPLE :
				tokenType = LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_PURPLE;
				break;
			case LegendaryGlobals.AFFINITY.GREEN :
				tokenType = LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_GREEN;
				break;
			// Any affinity not listed above falls back to green tokens.
			default :
				tokenType = LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_GREEN;
				break;
			}

			for (int i = 0; i < BattleManager.instance.CombatRail.RailElements.Count; i++)
			{
				// Empty rail slots are skipped.
				if (BattleManager.instance.CombatRail.RailElements [i] != null) {

					if (BattleManager.instance.CombatRail.RailElements [i].CoreData.Affinity != playerAffinity) {
						GuidedParticle particle = Utils.CreateGameObject<GuidedParticle> (BattleManager.instance.Prefab_GuidedParticle, caster.gameObject.transform, false);
						particle.LaunchParticleOnMovingTarget (.35f, BattleManager.instance.CombatRail.RailElements [i].gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color, OnParticleLanded);
						amountConverted++;
					}
				}
				// Checked after each index, so a limit of 3 stops after the third launch; with a
				// limit of 0 or less, the loop breaks after the first index, so at most one
				// element converts.
				if (amountConverted >= Owner.TotalSpellEffectAmount)
				{
					break;
				}
			}
		}
	}
	void OnParticleLanded(GameObject _target)
	{
		// A null target gets no conversion.
		if (_target != null) {
			RailElement target = _target.GetComponent<RailElement> ();
			target.Setup (tokenType,null,this);
		}
	}
}

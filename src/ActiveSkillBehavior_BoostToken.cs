/*
 * Spawns a boost token on the combat rail when there is enough mana and the rail holds fewer boost
 * tokens than the skill's charge maximum. The new token stays hidden while a guided particle flies
 * from the caster to it, and OnParticleLanded then shows every token still waiting. Mana is taken
 * through base.ApplyEffect only when a token is actually spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveSkillBehavior_BoostToken : ActiveSkillBehavior_Base
{
	/// <summary>
	/// Tokens spawned but not yet shown; OnParticleLanded empties it.
	/// </summary>
	private List<RailElement> createdElements = new List<RailElement>();

	/// <summary>
	///  Spawns a boost token on the rail.
	/// </summary>
	/// <param name="_owner">Owner.</param>
	public ActiveSkillBehavior_BoostToken(PlayerCards.PlayerCard _owner)
	{
		Owner = _owner;
	}

	public override void ApplyEffect ()
	{
		Debug.Log ("ok jdu na to1");
		if (HasEnoughMana)
		{		

			PlayerBattleCardUI caster = BattleManager.instance.GetPlayerHeroUI (Owner);

			//If there are fewer boost tokens on the rail than allowed, lets create one
			int max = (int)Owner.CardDefinition.ActiveSkill.SpecialEffectChargesMax;
			int currentOnRail = BattleManager.instance.CombatRail.GetTokensOnRailCount (LegendaryGlobals.RAIL_ELEMENT_TYPE.BOOST_TOKEN);

			// For example, with a maximum of 2 and 2 boost tokens already on the rail, nothing
			// spawns and no mana is spent.
			if (currentOnRail < max)
			{
				RailElement newToken = BattleManager.instance.CombatRail.SpawnRailElement (LegendaryGlobals.RAIL_ELEMENT_TYPE.BOOST_TOKEN,null,this);
				// Hidden until the particle reaches it.
				newToken.gameObject.SetActive (false);
				newToken.CreatorOwner = caster.BattleBehaviour;
				createdElements.Add (newToken);
				GuidedParticle particle = Utils.CreateGameObject<GuidedParticle> (BattleManager.instance.Prefab_GuidedParticle, caster.gameObject.transform.position);
				particle.LaunchParticle (.5f, newToken.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color, OnParticleLanded);
				// The base checks HasEnoughMana again and deducts the mana cost; it sits inside
				// this branch, so a cast that spawns nothing costs nothing.
				base.ApplyEffect ();
			}

		}
	}
	void OnParticleLanded(GameObject _target)
	{
		// Walks backwards so RemoveAt does not shift entries not yet visited; it shows all waiting
		// tokens, not only _target.
		for (int i = createdElements.Count - 1; i > -1; i--)
		{
			createdElements[i].gameObject.SetActive (true);
			createdElements.RemoveAt (i);
		}
	}
}

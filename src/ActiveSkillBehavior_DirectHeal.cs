/*
 * Heals the player by the skill's effect amount, sends a particle from the caster to the player
 * health bar, then takes the mana cost through the base.
 */
using UnityEngine;

public class ActiveSkillBehavior_DirectHeal : ActiveSkillBehavior_Base
{

	public ActiveSkillBehavior_DirectHeal(PlayerCards.PlayerCard _owner)
	{
		Owner = _owner;
	}
	
	public override void ApplyEffect ()
	{
		if (HasEnoughMana)
		{			
			PlayerBattleCardUI caster = BattleManager.instance.GetPlayerHeroUI (Owner);
			BattleManager.instance.HealPlayer (Owner.TotalSpellEffectAmount);
			GuidedParticle particle = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, caster.gameObject.transform.position);
			particle.LaunchParticle (.5f, BattleManager.instance.BattlePanel.PlayerHealthbar.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color);

		}
		// Outside the branch, but the base checks mana again before deducting.
		base.ApplyEffect ();
	}
}

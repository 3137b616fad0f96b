/*
 * Spawns one hidden BONUS_HEAL rail token per cast and reveals it when a guided particle from the
 * hero reaches it. Collecting the token heals the player by the spell amount of the hero that
 * created it and sends a particle to the player's health bar. The element field holds only the
 * latest token.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActiveSkillBehavior_HealToken : ActiveSkillBehavior_Base
{
    RailElement element = null;
    public ActiveSkillBehavior_HealToken(PlayerCards.PlayerCard _owner) : base()
    {
        Owner = _owner;
    }

    public override void ApplyEffect()
    {
        Debug.Log("ok jdu na to1");
        if (HasEnoughMana == true)
        {

            // A previous token that is still hidden, because its particle has not landed, is shown
            // now, since the field is about to be overwritten.
            if (element != null)
                element.gameObject.SetActive(true);


            element = BattleManager.instance.CombatRail.SpawnRailElement(LegendaryGlobals.RAIL_ELEMENT_TYPE.BONUS_HEAL);
            element.OwnerSpell = this;
            element.gameObject.SetActive(false);

            PlayerBattleCardUI playerUI = BattleManager.instance.GetPlayerHeroUI(Owner);
            element.CreatorOwner = playerUI.BattleBehaviour;

            GuidedParticle gp = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, playerUI.gameObject.transform.position);
            gp.LaunchParticle(0.5f, element.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color, OnParticleLanded);

            base.ApplyEffect();
        }
    }

    void OnParticleLanded(GameObject _target)
    {
        // This shows whatever element holds when the particle lands, which is the newest token if
        // another cast happened in the meantime.
        element.gameObject.SetActive(true);

    }

    public override void TokenCreatedByThisSpellCollected(RailElement token)
    {

        // The heal amount comes from the token's CreatorOwner hero rather than from Owner.
        BattleManager.instance.HealPlayer(token.CreatorOwner.OwnerHeroCard.PlayerCard.TotalSpellEffectAmount);
        GuidedParticle gp = Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle, token.gameObject.transform.position);
        gp.LaunchParticle(0.5f, BattleManager.instance.BattlePanel.PlayerHealthbar.gameObject, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Projectile_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Impact_Particle, Owner.CardDefinition.ActiveSkill.UIData.SpellEffect_Init_Particle, Owner.CardDefinition.ActiveSkill.UIData.Color, null, true, true);

        base.TokenCreatedByThisSpellCollected(token);
    }
}

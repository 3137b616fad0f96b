/*
 * Keeps Charges equal to the mana count by listening to ManaCounter's change event, and casts the
 * card's spell when Charges cover its total mana cost. Casting marks the spell as not ready and
 * spawns the cast particle before the effect is applied.
 */
using GameSparks.Core;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerCardSpellBattleBehavior : MonoBehaviour {
    public CardSkillsDefinitions.ActiveSkillDefinition Spell;
    EnemyBattleCardUI EnemyTarget;
    public PlayerCardSpellBattleUI OwnerSpellUI;
    bool SpellReady;

    ObscuredInt charges;
    public ObscuredInt Charges
	{
		get
		{
			return charges;
		}
		set
		{
			charges = value;
		}
	}



    public void OnEnable() {
        BattleManager.instance.ManaCounter.OnManaCountChanged += OnManaCountChanged;
    }


    public void OnDisable() {

        if (BattleManager.instance != null) {
            BattleManager.instance.ManaCounter.OnManaCountChanged -= OnManaCountChanged;

        }
    }


    /// <summary>
    /// Replaces Charges with the new total instead of adding to it, so Charges always equals the
    /// counter's current mana.
    /// </summary>
    void OnManaCountChanged(int _amount) {
        Charges = _amount;
    }




    void CastSpellCommonTasks() {

        SpellReady = false;
        // The cast particle is spawned under this game object's transform.
        Utils.CreateGameObject(OwnerSpellUI.SpellCastedParticlePrefab, gameObject.transform);
    }


    /// <summary>
    /// Casts the hero's active skill once the mana charges pay for it.
    /// </summary>
    public void CastSpell() {
        // With a cost of 3 and 2 charges nothing happens; at 3 or more the effect applies.
        if (Charges >= OwnerSpellUI.Owner.PlayerCard.TotalSpellManaCost) {
            CastSpellCommonTasks();
            OwnerSpellUI.Owner.PlayerCard.SpellBehavior().ApplyEffect();
        }
    }

}

/*
 * Tracks one enemy's health and abilities during a battle and applies incoming damage.
 * SetAbilities turns each ability id into a component on the same game object, and Start runs
 * every one of them, so SetAbilities must be called before Start. The handlers subscribed in
 * OnEnable act only when the event targets this enemy's card. They clamp damage to the remaining
 * health, write health through the property setters so the bar follows, and ask EnemyUISection to
 * destroy the card once health reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using CodeStage.AntiCheat.ObscuredTypes;

public class EnemyCardBattleBehavior : MonoBehaviour {
    public EnemyBattleCardUI OwnerHeroCard;

    private ObscuredInt maxHealth;
    private ObscuredInt currentHealth;

    /// <summary>
    /// The setters push the value to OwnerHeroCard.HealthBar, so OwnerHeroCard must be assigned
    /// before either property is set.
    /// </summary>
    public ObscuredInt MaxHealth {
        get {
            return maxHealth;
        }
        set {
            maxHealth = value;
            OwnerHeroCard.HealthBar.SetValueMax(MaxHealth);
        }
    }
    public ObscuredInt CurrentHealth {
        get {
            return currentHealth;
        }
        set {
            currentHealth = value;
            OwnerHeroCard.HealthBar.SetValueCurrent(CurrentHealth);
        }
    }

    public List<LegendaryGlobals.ENEMY_ABILITY> AbilitiesIds;
    public List<EnemyAbilityBehaviorBase> EnemyAbilityBehaviors;

    /// <summary>
    /// Adds each ability's DamageMin, cast to int before summing; an empty ability list gives 0.
    /// EnemyAbilityBehaviors is filled only by SetAbilities.
    /// </summary>
    public int GetCardDamage()
    {
        int dealtDamage = 0;

        foreach (var ability in EnemyAbilityBehaviors)
        {
            dealtDamage += (int)ability.AbilityDefinition.DamageMin;
        }

        return dealtDamage;
    }

    /// <summary>
    /// Builds a new behaviour list on each call. Ids that map to no behaviour, including NONE, give
    /// null and are skipped, so the list can be shorter than AbilitiesIds.
    /// </summary>
    public void SetAbilities(List<LegendaryGlobals.ENEMY_ABILITY> Abilities) {
        AbilitiesIds = Abilities;

        EnemyAbilityBehaviors = new List<EnemyAbilityBehaviorBase>();

        foreach (var ability in AbilitiesIds)
        {
            EnemyAbilityBehaviorBase behavior = GetAbilityBehavior(ability);
            if (behavior != null)
                EnemyAbilityBehaviors.Add(behavior);
        }

    }

    public void OnEnable() {
        BattleManager.instance.OnDamageDoneToEnemyByOtherPlayers += OnDamageDoneToEnemyByOtherPlayers;
        BattleManager.instance.OnRailElementCollected += OnRailElementCollected;
        BattleManager.instance.OnDamageDoneToEnemy += OnDamageDoneToEnemy;
        

    }

    /// <summary>
    /// The instance check lets teardown run when BattleManager no longer exists, for example when
    /// objects are destroyed in any order at scene unload.
    /// </summary>
    public void OnDisable() {
        if (BattleManager.instance != null) {
            BattleManager.instance.OnDamageDoneToEnemyByOtherPlayers -= OnDamageDoneToEnemyByOtherPlayers;
            BattleManager.instance.OnDamageDoneToEnemy -= OnDamageDoneToEnemy;
            BattleManager.instance.OnRailElementCollected -= OnRailElementCollected;
        }
    }

    public void OnDestroy() {

        // Cancels every pending Invoke on this component.
        CancelInvoke();
    }

    public void Start() {
        // Unity calls Start after OnEnable and before the first Update, so the abilities start
        // only after the event subscriptions exist.
        foreach (var ability in EnemyAbilityBehaviors) {
            ability.Run();
        }
    }

    /// <summary>
    /// Damage from other players takes no multipliers. The label shows the raw amount before
    /// clamping.
    /// </summary>
    void OnDamageDoneToEnemyByOtherPlayers(ObscuredInt _amount, EnemyBattleCardUI _target)
    {
        
        Debug.Log("OK takze nekdo cizi zautocil na enemyho");


        if (_target.PlayerCard == OwnerHeroCard.PlayerCard)
        {
            DamageLabel damageLabel = FastPoolManager.GetPool(8764, BattleManager.instance.DamageLabel_Prefab).FastInstantiate<DamageLabel>(_target.transform);
            // Moves the label up to its current grandparent, so it is no longer parented under the
            // target card.
            damageLabel.gameObject.transform.SetParent(damageLabel.gameObject.transform.parent.transform.parent.transform);
            damageLabel.Setup((int)_amount);

            // Clamps to the remaining health: with 30 health and 50 damage, the amount becomes 30
            // and health ends at 0.
            if (CurrentHealth - _amount < 0)
            {
                _amount = CurrentHealth;
            }

            CurrentHealth = CurrentHealth - _amount;

            OwnerHeroCard.PlayHitEffect();

            // Reaching zero health removes the card through EnemyUISection. This is the only place
            // in this handler where the enemy is destroyed.
            if (CurrentHealth <= 0)
            {
                BattleManager.instance.EnemyUISection.DestroyEnemyCard(OwnerHeroCard);
            }
        }
    }

    /// <summary>
    /// Damage from the local player passes through multipliers in a fixed order: class talent, boss
    /// bonuses, vulnerability, resistance, combo and rail boost. It is then shown, clamped to the
    /// remaining health, recorded and subtracted. The order matters because the halving and the
    /// roundings are done on integers.
    /// </summary>
    void OnDamageDoneToEnemy(ObscuredInt _amount, PlayerBattleCardUI _attacker, EnemyBattleCardUI _target) {
        LegendaryGlobals.AFFINITY _attackerAffinity = _attacker.PlayerCard.CardDefinition.Affinity;
        // A dead enemy stays until the end of the frame; a hit landing on it then does nothing.
        if (_target.PlayerCard == OwnerHeroCard.PlayerCard && CurrentHealth > 0) {


            if (_target.PlayerCard.CardDefinition.Type == GameInfoManager.instance.HeroClassDefinitions.GetHeroClassDefinition(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass).TalentEnemyTypeAffected)
            {
                // The talent percent is divided by 100, rounded and then increased by 1. A value
                // of 150 gives round(1.5)=2, so damage is tripled. A value of 40 gives
                // round(0.4)=0, so damage is unchanged.
                _amount = _amount * (Mathf.RoundToInt(GameInfoManager.instance.HeroClassDefinitions.GetHeroClassDefinition(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass).TalentEffectAmount / 100f) + 1);
            }

            // Boss bonuses apply only in boss battles. A strong boss gives ×5. At most one slayer
            // bonus applies, since EventType is either GUILD or WORLD, and only when the
            // attacker's card has that bonus active.
            if (BattleManager.instance.BattleOrigin == SceneTransportData.BATTLE_ORIGIN.BOSS) {
                if (GameInfoManager.instance.SceneTransportData.Battle_Type == LegendaryGlobals.BATTLE_TYPE.STRONG) {// big bonus for strong bosses
                    _amount = _amount * 5;
                }
                if (GameInfoManager.instance.SceneTransportData.EventType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD && _attacker.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.IsGuildSlayerBonusActive()) {
                    _amount = _amount * GameInfoManager.instance.ServerDefinitions.GuildBossSlayerBonus;
                }
                    if (GameInfoManager.instance.SceneTransportData.EventType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD && _attacker.BattleBehaviour.OwnerHeroCard.PlayerCard.CardDefinition.IsWorldSlayerBonusActive()) {
                    _amount = _amount * GameInfoManager.instance.ServerDefinitions.WorldBossSlayerBonus;
                }
            }

            // If the target is both vulnerable and resistant, 7 becomes 14 and then 7 again. If it
            // is only resistant, integer division turns 7 into 3.
            if (_target.PlayerCard.CardDefinition.IsVulnerable(_attackerAffinity)) {
                _amount = _amount * 2;
            }
            if (_target.PlayerCard.CardDefinition.IsResistant(_attackerAffinity)) {
                _amount = _amount / 2;
            }
            // The combo bonus is added to 1: with 10 damage and a bonus of 0.3, the damage becomes
            // round(13) = 13. The rail boost for the attacker's affinity then scales the result
            // the same way.
            _amount = Mathf.RoundToInt(_amount * (1f + BattleManager.instance.ComboBar.GetComboBonus()));
            _amount = Mathf.RoundToInt(_amount * (BattleManager.instance.CombatRail.GetBoostAmount(_attackerAffinity) + 1));
            // The label appears only when simplified combat is off, and it shows the amount before
            // clamping.
            if (GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.IsCombatSimplified == 0) {
                DamageLabel damageLabel = FastPoolManager.GetPool(8764, BattleManager.instance.DamageLabel_Prefab).FastInstantiate<DamageLabel>(_target.transform);
                damageLabel.gameObject.transform.SetParent(_target.transform.parent.transform.parent.transform);
                damageLabel.Setup((int)_amount, _target.PlayerCard,_attacker.PlayerCard);
            }
            // The clamp comes after the label but before the history entry and the boss total, so
            // those count only the damage actually removed.
            if (CurrentHealth - _amount < 0) {
                _amount = CurrentHealth;
            }


            // Records the clamped damage with the active combo level and the attacker's card id.
            GameInfoManager.instance.SceneTransportData.BattleHistory.AddDamage(_amount,BattleManager.instance.ComboBar.ComboLevelActive, _attacker.PlayerCard.CardDefinition.CardId.ToString());


            CurrentHealth = CurrentHealth - _amount;



            OwnerHeroCard.PlayHitEffect();

            // In boss battles the damage dealt is also added to a running total kept in
            // SceneTransportData.
            if (BattleManager.instance.BattleOrigin == SceneTransportData.BATTLE_ORIGIN.BOSS) {
                GameInfoManager.instance.SceneTransportData.DamageDoneToEnemyByPlayer += _amount;
            }

            if (CurrentHealth <= 0) {
                BattleManager.instance.EnemyUISection.DestroyEnemyCard(OwnerHeroCard);
            }
        }
    }

    void OnRailElementCollected(RailElementData element) {


    }

    void SpawnAttackParticle() {
    }

    void OnParticleLanded() {
    }

    /// <summary>
    /// Maps an ability id to a newly added component on this game object: 16 ids give a rail
    /// attack, 10 give an armored rail attack and 3 give a bomb attack. NONE returns null silently,
    /// and any other id logs an error and returns null. Setup runs only on the non-null path.
    /// </summary>
    EnemyAbilityBehaviorBase GetAbilityBehavior(LegendaryGlobals.ENEMY_ABILITY ability)
    {
     
        EnemyAbilityBehaviorBase newAbilityBehavior = null;

        switch (ability)
        {
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_WEAK:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_NORMAL:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_TUTORIAL:
            //campaign
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_CAMPAIGN_7:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_CAMPAIGN_6:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_CAMPAIGN_5:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_CAMPAIGN_4:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_CAMPAIGN_3:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_CAMPAIGN_2:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_CAMPAIGN_1:
            //boss
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_BOSS_1:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_BOSS_2:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_BOSS_3:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_BOSS_4:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_BOSS_5:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_BOSS_6:

                newAbilityBehavior = gameObject.AddComponent<EnemyAbilityBehavior_RailAttack>();

                break;


            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_ARMORED_1:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_ARMORED_2:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_ARMORED_3:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_ARMORED_4:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_ARMORED_5:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_ARMORED_6:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_ARMORED_7:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_BOSS_ARMORED_1:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_BOSS_ARMORED_2:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_BOSS_ARMORED_3:

                newAbilityBehavior = gameObject.AddComponent<EnemyAbilityBehavior_RailAttackArmored>();

                break;



            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_BOMB_1:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_BOMB_2:
            case LegendaryGlobals.ENEMY_ABILITY.ATTACK_RAIL_BOMB_3:
                newAbilityBehavior = gameObject.AddComponent<EnemyAbilityBehavior_RailAttackBomb>();
                break;
            case LegendaryGlobals.ENEMY_ABILITY.NONE:
                return null;
            default:
                Debug.LogError("Please create behavior for " + ability.ToString());
                
                return null;
        }

        newAbilityBehavior.Setup(this, ability);

        return newAbilityBehavior;

    }




}

/*
 * Holds the passive and active card skill definitions and looks each one up by its skill type
 * enum. The constructors turn the string columns they receive into enums. The per-rarity helpers
 * scale linearly as base plus rarity times increment. Active skills fall back to NONE for a null
 * or unknown rail element or card type, and to 1 for any missing special effect value, while an
 * unknown skill id or behavior still throws. UIData fetches display data from CardManager.instance
 * on every read.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardSkillsDefinitions
{
    public List<ActiveSkillDefinition> ActiveSkillDefinitions = new List<ActiveSkillDefinition>();
    public List<PassiveSkillDefinition> PassiveSkillDefinitions = new List<PassiveSkillDefinition>();

    /// <summary>
    /// Scans the list in order; the first definition with this id wins and null is returned when
    /// none has it.
    /// </summary>
    public PassiveSkillDefinition GetPassiveSkillDefinition(LegendaryGlobals.PASSIVE_SKILL_TYPE _skillId)
    {

        foreach (PassiveSkillDefinition _pSkill in PassiveSkillDefinitions)
        {
            if (_pSkill.SkillId == _skillId)
            {
                return _pSkill;
            }
        }


        return null;
    }
    /// <summary>
    /// Uses the same first-match scan over the active skills and returns null when the id is
    /// absent.
    /// </summary>
    public ActiveSkillDefinition GetActiveSkillDefinition(LegendaryGlobals.ACTIVE_SKILL_TYPE _skillId)
    {

        foreach (ActiveSkillDefinition _pSkill in ActiveSkillDefinitions)
        {
            if (_pSkill.SkillId == _skillId)
            {
                return _pSkill;
            }
        }
        return null;
    }

    public class PassiveSkillDefinition
    {
        public LegendaryGlobals.PASSIVE_SKILL_TYPE SkillId;
        public ObscuredInt EffectAmountBase;
        public ObscuredInt EffectIncrementPerLevel;
        public LegendaryGlobals.EVENT_GROUP_TYPE EventGroupTypeLimit;
        public ObscuredBool IsAffinityAffected;
        public ObscuredBool IsTypeAffected;
        public ObscuredBool HealthAffected;
        public ObscuredBool AttackAffected;
        public ObscuredBool RecoveryAffected;
        public ObscuredBool IsClassSpecific;

        public PassiveSkillDefinition(
            string _skillID,
            int _effectAmount,
            int _effectIncrementPerLevel,
            string _eventGroupTypeLimit,
            bool _isAffinityAffected,
            bool _isTypeAffected,
            bool _healthAffected,
            bool _attackAffected,
            bool _recoveryAffected,
            bool _isClassSpecific)
        {
            // These parses have no fallback, so an unknown skill or event group name throws,
            // unlike the rail element and card type in the active skill constructor.
            SkillId = (LegendaryGlobals.PASSIVE_SKILL_TYPE)Enum.Parse(typeof(LegendaryGlobals.PASSIVE_SKILL_TYPE), _skillID);
            EffectIncrementPerLevel = _effectIncrementPerLevel;
            EventGroupTypeLimit = (LegendaryGlobals.EVENT_GROUP_TYPE)Enum.Parse(typeof(LegendaryGlobals.EVENT_GROUP_TYPE), _eventGroupTypeLimit);
            IsAffinityAffected = _isAffinityAffected;
            IsTypeAffected = _isTypeAffected;
            HealthAffected = _healthAffected;
            AttackAffected = _attackAffected;
            RecoveryAffected = _recoveryAffected;
            EffectAmountBase = _effectAmount;
            IsClassSpecific = _isClassSpecific;
        }
        /// <summary>
        /// The result is linear in rarity: base 10 with increment 2 gives 10 + 3 * 2 = 16 at rarity
        /// 3, and the base alone at rarity 0.
        /// </summary>
        public ObscuredInt EffectAmountTotal(ObscuredInt _rarity)
        {
            return EffectAmountBase + (_rarity * EffectIncrementPerLevel);
        }
    }

    public class ActiveSkillDefinition
    {
        public LegendaryGlobals.ACTIVE_SKILL_TYPE SkillId;
        public LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR BehaviorId;
        public LegendaryGlobals.RAIL_ELEMENT_TYPE RailElementType;
        public ObscuredInt EffectAmount;
        public ObscuredInt EffectIncrementPerRarity;
        public ObscuredInt ManaCost;
        public ObscuredInt ManaIncrementPerRarity;
        public ObscuredInt SpecialEffectChargesMin;
        public ObscuredInt SpecialEffectChargesMax;
        public ObscuredInt SpecialEffectTargetsMin;
        public ObscuredInt SpecialEffectTargetsMax;
        public ObscuredFloat SpecialEffectMultiplier;
        public LegendaryGlobals.CARD_TYPE SpecialEffectCardType;

        public ActiveSkillDefinition(string _skillID,
            string _skillBehavior,
            int _effectAmount,
            int _manaCost,
            int _effectIncrementPerRarity,
            int _manaIncrementPerRarity,
            string _specialEffectCardType,
            float? _specialEffectMultiplier,
            int? _specialEffectChargesMin,
            int? _specialEffectChargesMax,
            int? _specialEffectTargetsMin,
            int? _specialEffectTargetsMax,
            string _tokenType)
        {
            // A null or unparsable token type becomes NONE instead of failing the whole
            // definition.
            try
            {
                RailElementType = (LegendaryGlobals.RAIL_ELEMENT_TYPE)Enum.Parse(typeof(LegendaryGlobals.RAIL_ELEMENT_TYPE), _tokenType);
            }
            catch (Exception)
            {
                RailElementType = LegendaryGlobals.RAIL_ELEMENT_TYPE.NONE;
            }
            // The special effect card type gets the same NONE fallback.
            try
            {
                SpecialEffectCardType = (LegendaryGlobals.CARD_TYPE)Enum.Parse(typeof(LegendaryGlobals.CARD_TYPE), _specialEffectCardType);
            }
            catch (Exception)
            {
                SpecialEffectCardType = LegendaryGlobals.CARD_TYPE.NONE;
            }

            // Missing multiplier, charge and target values all default to 1, so minimum and
            // maximum are both 1 and the multiplier is 1 when no special effect data is given.
            SpecialEffectMultiplier = _specialEffectMultiplier.HasValue ? _specialEffectMultiplier.Value : 1;
            SpecialEffectChargesMin = _specialEffectChargesMin.HasValue ? _specialEffectChargesMin.Value : 1;
            SpecialEffectChargesMax = _specialEffectChargesMax.HasValue ? _specialEffectChargesMax.Value : 1;
            SpecialEffectTargetsMin = _specialEffectTargetsMin.HasValue ? _specialEffectTargetsMin.Value : 1;
            SpecialEffectTargetsMax = _specialEffectTargetsMax.HasValue ? _specialEffectTargetsMax.Value : 1;

            // These two parses have no fallback, so an unknown skill id or behavior throws and no
            // definition is built.
            SkillId = (LegendaryGlobals.ACTIVE_SKILL_TYPE)Enum.Parse(typeof(LegendaryGlobals.ACTIVE_SKILL_TYPE), _skillID);
            BehaviorId = (LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR)Enum.Parse(typeof(LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR), _skillBehavior);
            EffectIncrementPerRarity = _effectIncrementPerRarity;
            EffectAmount = _effectAmount;
            ManaCost = _manaCost;
            ManaIncrementPerRarity = _manaIncrementPerRarity;
        }
        /// <summary>
        /// This is looked up afresh on each read rather than stored, so CardManager.instance must
        /// exist whenever it is read.
        /// </summary>
        public HeroSpellData UIData
        {
            get
            {
                return CardManager.instance.GetSpellData(SkillId);
            }
        }

        /// <summary>
        /// Base 20 with increment 5 at rarity 2 gives 20 + 2 * 5 = 30.
        /// </summary>
        public ObscuredInt EffectAmountTotal(ObscuredInt _rarity)
        {
            return EffectAmount + (_rarity * EffectIncrementPerRarity);
        }
        /// <summary>
        /// Mana scales the same way: cost 4 with increment 1 at rarity 3 gives 7.
        /// </summary>
        public ObscuredInt ManaCostTotal(ObscuredInt _rarity)
        {
            return ManaCost + (_rarity * ManaIncrementPerRarity);
        }

    }
}

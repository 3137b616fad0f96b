/*
 * Keeps a player's collection of card instances and derives their stats and deck totals. Each
 * PlayerCard grows its definition's base stats by its level and rarity; its level comes from its
 * Exp on a fourth-power curve that it caches per level. Deck bonuses come from scanning the
 * passive skills of every card in CardsList against the card being scored, for a given event
 * group. Cards whose CardId is NONE are skipped by every total and by the bonus scan. Card
 * definitions, UI data and the player's decks, items and owned cards are read from the
 * CardManager.instance and GameInfoManager.instance singletons on each use.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCards
{
   
    /// <summary>
    /// The cards this collection scores; every deck bonus is computed against this list only.
    /// Entries with CardId NONE stay in the list but add nothing to any total.
    /// </summary>
    public List<PlayerCard> CardsList = new List<PlayerCard>();

   

    public PlayerCards()
    {
       
        
    }

    public PlayerCard GetRandomCard()
    {
        if (CardsList.Count > 0)
        {
            // The int overload of Random.Range excludes its maximum, so the index is always
            // between 0 and Count - 1; an empty list takes the null branch instead.
            return CardsList[UnityEngine.Random.Range(0,CardsList.Count)];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Each card's attack includes the percentage bonuses granted by the whole list, so every card
    /// triggers a full scan of every card's passive skills and the cost grows with the square of
    /// the card count.
    /// </summary>
    public int GetTotalAttackAfterBonuses(LegendaryGlobals.EVENT_GROUP_TYPE event_Type)
    {


        int _total = 0;
        for (int _i = 0; _i < CardsList.Count; _i++)
        {
            if (CardsList[_i].CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                _total += GetCardStatAfterDeckBonuses(CardsList[_i], LegendaryGlobals.HERO_CARD_STAT.ATTACK, event_Type);
            }
        }

        return _total;

    }

    public int GetTotalHealthAfterBonuses(LegendaryGlobals.EVENT_GROUP_TYPE event_Type)
    {
        int _total = 0;
        for (int _i = 0; _i < CardsList.Count; _i++)
        {
            if (CardsList[_i].CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                _total += GetCardStatAfterDeckBonuses(CardsList[_i], LegendaryGlobals.HERO_CARD_STAT.HEALTH, event_Type);
            }
        }

        return _total;
    }

    public int GetTotalRecoveryAfterBonuses(LegendaryGlobals.EVENT_GROUP_TYPE event_Type)
    {


        int _total = 0;
        for (int _i = 0; _i < CardsList.Count; _i++)
        {
            if (CardsList[_i].CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                _total += GetCardStatAfterDeckBonuses(CardsList[_i], LegendaryGlobals.HERO_CARD_STAT.RECOVERY, event_Type);
            }
        }

        return _total;
    }

    /// <summary>
    /// Rounds the weighted power of each card before adding, so this can differ by a few points
    /// from rounding a deck-wide sum once.
    /// </summary>
    public int GetTotalPowerAfterBonuses(LegendaryGlobals.EVENT_GROUP_TYPE event_Type)
    {


        int _total = 0;
        for (int _i = 0; _i < CardsList.Count; _i++)
        {
            if (CardsList[_i].CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                _total += GetCardStatAfterDeckBonuses(CardsList[_i], LegendaryGlobals.HERO_CARD_STAT.POWER, event_Type);
            }
        }

        return _total;
    }

    /// <summary>
    /// The raw totals below use only level and rarity growth, with no passive skill bonuses and no
    /// event type.
    /// </summary>
    public int GetTotalHealth()
    {

        int _total = 0;
        for (int _i = 0; _i < CardsList.Count; _i++)
        {
            if (CardsList[_i].CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                _total += CardsList[_i].GetStat(LegendaryGlobals.HERO_CARD_STAT.HEALTH);
            }
        }

        return _total;
    }

    public int GetTotalRecovery()
    {


        int _total = 0;
        for (int _i = 0; _i < CardsList.Count; _i++)
        {
            if (CardsList[_i].CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                _total += CardsList[_i].GetStat(LegendaryGlobals.HERO_CARD_STAT.RECOVERY);
            }
        }

        return _total;
    }

    public int GetTotalAttack()
    {


        int _total = 0;
        for (int _i = 0; _i < CardsList.Count; _i++)
        {
            if (CardsList[_i].CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                _total += CardsList[_i].GetStat(LegendaryGlobals.HERO_CARD_STAT.ATTACK);
            }
        }

        return _total;
    }

    /// <summary>
    /// Sums each card's raw TotalPower, without the deck bonuses of GetCardStatAfterDeckBonuses,
    /// so the result can differ from GetTotalPowerAfterBonuses.
    /// </summary>
    public int GetTotalPower()
    {

        int _total = 0;
        for (int _i = 0; _i < CardsList.Count; _i++)
        {
            if (CardsList[_i].CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                _total += CardsList[_i].TotalPower;
            }
        }

        return _total;
    }

    /// <summary>
    /// Like the AfterBonuses totals but counts only cards whose definition has the given affinity;
    /// the bonuses themselves still come from the whole list, including cards of other affinities.
    /// </summary>
    public int GetTotalStatByAffinity(LegendaryGlobals.HERO_CARD_STAT _stat, LegendaryGlobals.AFFINITY _affinity,LegendaryGlobals.EVENT_GROUP_TYPE _eventType)
    {
        var _total = 0;
        foreach (var _card in CardsList)
        {
            if (_card.CardId != LegendaryGlobals.CARD_ID.NONE)
            {
                if (_card.CardDefinition.Affinity == _affinity)
                {

                    _total += GetCardStatAfterDeckBonuses(_card, _stat,_eventType) ;
                }
            }
        }
        return _total;
    }


    /// <summary>
    /// For a given card, calculate bonus from the entire deck
    /// </summary>
    /// <param name="_stat"></param>
    /// <returns></returns>
    public int GetCardStatAfterDeckBonuses(PlayerCard _cardToCheckForBonuses, LegendaryGlobals.HERO_CARD_STAT _stat,LegendaryGlobals.EVENT_GROUP_TYPE _eventType)
    {

        // Membership is checked by CardUID; a card from outside the list gets -1 and a warning
        // instead of a score, since its bonuses would be meaningless.
        if (!IsCardInList(_cardToCheckForBonuses))
        {
            Debug.LogWarning("CARD IS NOT IN CARD LIST! CANNOT DETERMINE ITS BONUSES FROM DECK ");
            return -1;
        }

        int _final = 0;

        if (_stat == LegendaryGlobals.HERO_CARD_STAT.POWER)
        {
            //if power is calculated, then it is different, instead, the full deck is evaluated with all stats,
            float _powerCalculated = 0;
            // Each stat is raised by its own deck percentage before weighting. Attack 100 at +20%,
            // health 500 at 0% and recovery 20 at +10% give 100*1.2*1.5 = 180, 500 and 20*1.1*10 =
            // 220.
            _powerCalculated += (_cardToCheckForBonuses.GetStat(LegendaryGlobals.HERO_CARD_STAT.ATTACK) * (GetDeckPercentageBonusToCard(_cardToCheckForBonuses, LegendaryGlobals.HERO_CARD_STAT.ATTACK, _eventType) / 100f + 1f))*1.5f ;
            _powerCalculated += (_cardToCheckForBonuses.GetStat(LegendaryGlobals.HERO_CARD_STAT.HEALTH) * (GetDeckPercentageBonusToCard(_cardToCheckForBonuses, LegendaryGlobals.HERO_CARD_STAT.HEALTH, _eventType) / 100f + 1f));
            _powerCalculated += (_cardToCheckForBonuses.GetStat(LegendaryGlobals.HERO_CARD_STAT.RECOVERY) * (GetDeckPercentageBonusToCard(_cardToCheckForBonuses, LegendaryGlobals.HERO_CARD_STAT.RECOVERY, _eventType) / 100f + 1f)) * 10;

            // Continuing the example, 180 + 500 + 220 = 900, divided by 4 gives power 225;
            // rounding happens only once, after the division.
            _powerCalculated /= 4;

           
            _final = Mathf.RoundToInt(_powerCalculated);
           
        }

        else
        {
            // The integer percentage becomes a multiplier: attack 100 with a 15 bonus gives 100 *
            // 1.15 = 115, rounded to the nearest int.
            _final = Mathf.RoundToInt(_cardToCheckForBonuses.GetStat(_stat) * (GetDeckPercentageBonusToCard(_cardToCheckForBonuses, _stat, _eventType) / 100f + 1f));
        }
        return _final;

  
        
    }

    /// <summary>
    /// For a card, check if there are deck bonuses
    /// </summary>
    /// <param name="_cardToCheckForBonuses"></param>
    /// <param name="_stat"></param>
    /// <param name="_eventType"></param>
    /// <returns></returns>
    public int GetDeckPercentageBonusToCard(PlayerCard _cardToCheckForBonuses, LegendaryGlobals.HERO_CARD_STAT _stat, LegendaryGlobals.EVENT_GROUP_TYPE _eventType)
    {
        // A NONE card has no definition to match against, so it gets 0 instead of scanning the
        // list.
        if (_cardToCheckForBonuses.CardId != LegendaryGlobals.CARD_ID.NONE)
        {

            int _total = 0;
            // The scan includes the card being scored, so its own passive skills can raise its own
            // stats; percentages from every matching skill simply add up.
            foreach (var _card in CardsList)
            {

              


                if (_card.CardId != LegendaryGlobals.CARD_ID.NONE)
                {
                    //check skills
                    foreach (var _passiveSkill in _card.CardDefinition.PassiveSkills)
                    {
                        // A skill whose event limit is NONE applies in every event; otherwise it
                        // applies only when the limit equals the requested event type.
                        if (_passiveSkill.EventGroupTypeLimit == _eventType || _passiveSkill.EventGroupTypeLimit == LegendaryGlobals.EVENT_GROUP_TYPE.NONE)
                        {
                           

                            // The skill's owner must share affinity with the target when only
                            // IsAffinityAffected is set, share type when only IsTypeAffected is
                            // set, and share both when both are set. A skill with neither flag
                            // never grants a bonus.
                            if ((((_passiveSkill.IsAffinityAffected  && !_passiveSkill.IsTypeAffected) &&( _card.CardDefinition.Affinity == _cardToCheckForBonuses.CardDefinition.Affinity))
                                || ((!_passiveSkill.IsAffinityAffected && _passiveSkill.IsTypeAffected) && (_card.CardDefinition.Type == _cardToCheckForBonuses.CardDefinition.Type))
                                || ((_passiveSkill.IsAffinityAffected && _passiveSkill.IsTypeAffected) && (_card.CardDefinition.Affinity == _cardToCheckForBonuses.CardDefinition.Affinity) && (_card.CardDefinition.Type == _cardToCheckForBonuses.CardDefinition.Type))
                                ))

                            {
                                // Because the requested stat has exactly one value, at most one
                                // branch can add. The amount comes from the rarity of the card
                                // owning the skill, not the card being scored, and the int cast
                                // drops any fraction.
                                if ((bool)_passiveSkill.AttackAffected && _stat == LegendaryGlobals.HERO_CARD_STAT.ATTACK)
                                {
                                    _total += (int)_passiveSkill.EffectAmountTotal(_card.Rarity);
                                }
                                else if  ((bool)_passiveSkill.HealthAffected && _stat == LegendaryGlobals.HERO_CARD_STAT.HEALTH)
                                {
                                    _total += (int)_passiveSkill.EffectAmountTotal(_card.Rarity);
                                }
                                else if ((bool)_passiveSkill.RecoveryAffected && _stat == LegendaryGlobals.HERO_CARD_STAT.RECOVERY)
                                {
                                    _total += (int)_passiveSkill.EffectAmountTotal(_card.Rarity);
                                }
                            }
                        }
                    }
                }



            }

           
            return _total;
        }

        return 0;
    }

    public bool IsCardInList(PlayerCard card)
    {
        // Matching is by CardUID, not by reference, so a separate PlayerCard object carrying the
        // same UID counts as in the list.
        PlayerCard _firstOrDefault = CardsList.Find(match: (PlayerCard _match) =>
         _match.CardUID == card.CardUID

        );

        if (_firstOrDefault == null)
        {
            return false;
        }
        return true;
    }

    
    ///We will need the card uuid stores just to work with the cards obtained from gamesparks
    public PlayerCard GetCard(string cardUID)
    {

        // Looks the card up by CardUID and returns the stored instance itself, so changes to it
        // affect this list.
        foreach (var _card in CardsList)
        {
            if (_card.CardUID == cardUID)
            {
                return _card;
            }
        }

        Debug.LogError("You do not own this card! Therefore cannot be in deck! : " + cardUID);

        // When nothing matches, a fresh card with an empty UID, CardId NONE, rarity 0 and exp 0 is
        // returned; it is not added to the list, and the totals skip it because of its NONE id.
        return new PlayerCard(string.Empty,"NONE",0,0);

    }
    


    public bool IsThereAnyOtherCardForAwaken(PlayerCard cardToAwaken)
    {
        
        //now check if there is another one, notice we need to check the rarity to match with the rarity of the desired awaken card
        int _rarityNeeded = (int)cardToAwaken.CardDefinition.RarityMax;

        // A second copy qualifies only if it has the same CardId, has already reached the
        // definition's RarityMax, and has a different CardUID than the card being awakened.
        PlayerCard _firstOrDefault = CardsList.Find(match: (PlayerCard _match) =>
         _match.CardId == cardToAwaken.CardId 
        && (int)_match.Rarity == _rarityNeeded 
        && _match.CardUID != cardToAwaken.CardUID
        );

        if (_firstOrDefault == null)
        {
            return false;
        }
        return true;
    }

    



    /// <summary>
    /// One owned card instance. Only UID, id, rarity, exp and awaken rank are stored; every stat is
    /// recomputed from the definition on each read, and the definition itself is fetched again on
    /// each access.
    /// </summary>
    public class PlayerCard
    {
        /// <summary>
        /// Invoked after every Rarity or Exp assignment, even when the value is unchanged.
        /// </summary>
        public Action DataChanged;

        /// <summary>
        /// Identifies this instance; ownership, deck membership and lookups all compare this value.
        /// </summary>
        public ObscuredString CardUID;
        
        //Data from legendary
        public LegendaryGlobals.CARD_ID CardId;
        
       

        public ObscuredInt AwakenRank;

        /// <summary>
        /// Filled on first call to SpellBehavior and reused after that.
        /// </summary>
        private ActiveSkillBehavior_Base spellBehavior;


        ///Extra Data
        public CardUIData CardUIData;

        /// <summary>
        /// An empty id gives CARD_ID.NONE; any other string must be an exact CARD_ID name, or
        /// Enum.Parse throws.
        /// </summary>
        public PlayerCard(string _cardUID, string _cardId, int _rarity, int _exp,int? _awakenRank = 0)
        {
            CardUID = _cardUID;
            if (_cardId != string.Empty)
            {
                CardId = (LegendaryGlobals.CARD_ID)Enum.Parse(typeof(LegendaryGlobals.CARD_ID), _cardId);
            }
            else
            {
                CardId = LegendaryGlobals.CARD_ID.NONE;
            }
            // Rarity must be set before Exp, because the Exp setter clamps against MaxLevel, which
            // depends on Rarity.
            Rarity = _rarity;
            Exp = _exp;

            
            // Requires CardManager.instance to exist even for NONE cards, such as the one GetCard
            // returns when nothing matches.
            CardUIData = CardManager.instance.GetCardUIData(CardId);
            AwakenRank = _awakenRank != null ? (int)_awakenRank : 0; // if no awaken rank provided, then not awaken
        }

        public CardsDefinitions.CardDefinition CardDefinition
        {
            get
            {
                return CardManager.instance.CardsDefinitions.GetCardDefinitionById(this.CardId);
            }
        }


        public ActiveSkillBehavior_Base SpellBehavior()
        {
            // NONE and unlisted behaviors yield null, which is never cached, so for those cards
            // the switch runs again on every call.
            if (spellBehavior == null)
            {
                spellBehavior = GetSpellBehaviour();
            }
            return spellBehavior;
        }

        private ActiveSkillBehavior_Base GetSpellBehaviour()
        {
            // Each behavior gets this card instance, so it reads this card's rarity and
            // definition.
            switch (CardDefinition.ActiveSkill.BehaviorId)
            {
                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.CONVERT_TOKEN_AFFINITY:
                    return new ActiveSkillBehavior_ConvertTokenAffinity(this);
                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.DIRECT_DAMAGE_ALL:
                    return new ActiveSkillBehavior_DirectDamage_All(this);
                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.DIRECT_DAMAGE_SINGLE:
                    return new ActiveSkillBehavior_DirectDamage(this);
                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.REMOVE_ENEMY_ATTACK_TOKENS:
                    return new ActiveSkillBehavior_RemoveEnemyAttackTokens(this);
                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.RESTORE_HEALTH:
                    return new ActiveSkillBehavior_DirectHeal(this);
                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.CREATE_HEAL_TOKEN:
                    return new ActiveSkillBehavior_HealToken(this);

                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.CREATE_EXTRADAMAGE_TOKEN:
                    return new ActiveSkillBehavior_ExtraDamageToken(this);

                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.VENOM_SPIT:
                    return new ActiveSkillBehavior_VenomSpit(this);

                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.EXTRA_DAMAGE_IF_TARGETS_LESS_THAN:
                    return new ActiveSkillBehavior_ExtraDamageIfLessTargetsThan(this);

                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.CREATE_BOOST_TOKEN:
                    return new ActiveSkillBehavior_BoostToken(this);

                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.COLLECT_TOKEN_TYPE_AND_DEAL_DAMAGE_FOR_EACH:
                    return new ActiveSkillBehavior_CollectTokenTypeAndDealDamageForEach(this);
                
                case LegendaryGlobals.ACTIVE_SKILL_BEHAVIOR.NONE:
                    return null;
               
                default:
                    return null;
            }
        }

        

        

        ObscuredInt rarity;
        public ObscuredInt Rarity
        {
            get
            {
                return this.rarity;
            }
            set
            {
                // Changing rarity does not re-clamp Exp, so Exp can sit above the cap of a lower
                // rarity until it is assigned again.
                this.rarity = value;

                if (DataChanged != null)
                {
                    DataChanged();
                }
            }
        }

        ObscuredInt exp;
        

        public ObscuredInt Exp
        {
            get
            {
                return this.exp;
            }
            set
            {
                // Exp is capped at the threshold of MaxLevel: rarity 1 has max level 10, so the
                // cap is floor(10^4 * 0.02) = 200. A rarity outside 0 to 6 gives MaxLevel -1,
                // whose threshold floors to 0, so exp is held at 0.
                if ((int)value > this.GetExpNeededForLevel((int)MaxLevel))
                {
                    value =(ObscuredInt) this.GetExpNeededForLevel((int)MaxLevel);
                }

                this.exp = value;

                if (DataChanged != null)
                {
                    DataChanged();
                }
            }
        }
        
        public int GetStat(LegendaryGlobals.HERO_CARD_STAT stat)
        {
            // POWER returns the weighted TotalPower, not a stored stat; unknown values log a
            // warning and give -1.
            switch (stat)
            {
                case LegendaryGlobals.HERO_CARD_STAT.ATTACK:
                    return TotalAttack;
                case LegendaryGlobals.HERO_CARD_STAT.HEALTH:
                    return TotalHealth;
                case LegendaryGlobals.HERO_CARD_STAT.RECOVERY:
                    return TotalRecovery;
                case LegendaryGlobals.HERO_CARD_STAT.POWER:
                    return TotalPower;
                default:
                    Debug.LogWarning("Stat not found : " + stat);
                    return -1;
            }
        }

        /// <summary>
        /// A base stat of the definition grown by the card's level and rarity: each level adds
        /// StatMultiplierByLevel of it and each rarity step multiplies that by StatMultiplierByRarity
        /// more. Attack 100 at level 10, rarity 1, with 0.05 and 0.2: 100 * 1.5 * 1.2 = 180.
        /// </summary>
        int GetGrownStat(int _baseStat)
        {
            return Mathf.RoundToInt(_baseStat * (1f + (int)Level * CardDefinition.StatMultiplierByLevel) * (1f + (int)Rarity * CardDefinition.StatMultiplierByRarity));
        }

        /// <summary>
        /// These three stats are recomputed through GetGrownStat on every read, so they follow
        /// level and rarity changes at once.
        /// </summary>
        ObscuredInt TotalAttack
        {
            get
            {
                return GetGrownStat(CardDefinition.Attack);

            }

        }
        ObscuredInt TotalHealth
        {
            get
            {
                return GetGrownStat(CardDefinition.Health);
            }

        }
        ObscuredInt TotalRecovery
        {
            get
            {
                return GetGrownStat(CardDefinition.Recovery);
            }

        }
        /// <summary>
        /// The weighting of GetCardStatAfterDeckBonuses without the deck's bonuses:
        /// (attack*1.5 + health + recovery*10) / 4.
        /// </summary>
        public ObscuredInt TotalPower
        {
            get
            {
                return Mathf.RoundToInt((TotalAttack * 1.5f + TotalHealth + TotalRecovery * 10f) / 4f);
            }
        }

        /// <summary>
        /// Per-instance cache of level thresholds; the formula never changes, so entries are filled
        /// once and never removed.
        /// </summary>
        Dictionary<int, int> ExpNeededForLevel = new Dictionary<int, int>();

        public ObscuredInt Level
        {
            get
            {

               
                

                // Level is the floored fourth root of Exp/0.02, the inverse of GetExpNeededForLevel.
                // Exp 230 gives 230/0.02 = 11500, whose fourth root ≈ 10.36, so level 10. Those
                // thresholds are floored too, so exp 292 already reaches level 11's 292; exp 0
                // stays level 0.
                int level = Mathf.FloorToInt(Mathf.Sqrt(Mathf.Sqrt((this.Exp / 0.02f))));
                // Thresholds for levels 1 and 2 both floor to 0, so without the level > 0 guard
                // exp 0 would be bumped upward; the bump also catches float error just under an
                // exact threshold.
                if (level > 0 && GetExpNeededForLevel(level + 1) <= this.Exp)
                {
                    level++;
                }
                return (ObscuredInt)level;
            }
           
        }

        public ObscuredInt MaxLevel
        {
            get
            {

                //1 star rarity, max level 5
                switch ((int)Rarity)
                {
                    case 0:
                        return (ObscuredInt)5;
                    case 1:
                        return (ObscuredInt)10;
                    case 2:
                        return (ObscuredInt)20;
                    case 3:
                        return (ObscuredInt)30;
                    case 4:
                        return (ObscuredInt)40;
                    case 5:
                        return (ObscuredInt)55;
                    case 6:
                        return (ObscuredInt)70;

                    default:
                        return (ObscuredInt)(-1);
                }

            }
        }

        public bool HasEnoughMaterialsToEvolve()
        {
            // Requirements are looked up for the card's current rarity; when there are none the
            // card cannot evolve and the method gives false.
            var _evolveRequirements = this.CardDefinition.GetEvolveRequirementsForRarity((int)Rarity);

            if (_evolveRequirements != null)
            {
                bool _enoughItems = true;
                // Every required item must be held in at least the required count; one shortfall
                // makes the result false.
                foreach (var _requiredItem in _evolveRequirements.Requirements)
                {
                    if ((int)GameInfoManager.instance.PlayerItems.GetItem(_requiredItem.ItemId, true).Count < (int)_requiredItem.Count)
                    {
                        _enoughItems = false;
                    }
                }

                return _enoughItems;
            }

            return false;
        }

        public int GetExpNeededForNextLevel()
        {
            // Level 10 to 11 needs 200 and 292 exp, so GetExpNeededForNextLevelDelta gives 92 and,
            // at exp 230, GetExpAmountDelta gives 30 of those 92.
            return GetExpNeededForLevel((int)Level + 1);
        }
        public int GetExpNeededForLastLevel()
        {
            return GetExpNeededForLevel((int)Level);
        }



        public int GetExpNeededForLevel(int _level)
        {
            if (ExpNeededForLevel.ContainsKey(_level))
            {
                return ExpNeededForLevel[_level];
            }

            // Level to the fourth power times 0.02, floored: level 5 needs floor(12.5) = 12 and
            // level 10 needs 200.
            ExpNeededForLevel.Add(_level, (int)Math.Floor((float)(Mathf.Pow(_level, 4) * 0.02f + 0)));

            return ExpNeededForLevel[_level];
        }

        public int GetAmountOfExpGivenWhenConsumed(PlayerCard _cardWhichIsConsumingMe, bool withoutAffinity=false, bool onlyAffinity=false)
        {
            int _exp = 0;
            int _affinityBonus = 0;

            // Same affinity as the consuming card adds a bonus that scales with this card's rarity
            // + 1.
            if (CardDefinition.Affinity == _cardWhichIsConsumingMe.CardDefinition.Affinity)
            {
                _affinityBonus = Mathf.RoundToInt(Utils.AFFINITY_PER_RARITY_EXP_BONUS * ((int)rarity + 1));
                Debug.Log("Afinity bonus: " + _affinityBonus);

            }
          


            if (!this.CardDefinition.IsPotion)
            {

                // A normal card gives its rarity-based exp plus a share of its own Exp and a base
                // amount, with the affinity bonus on top.
                _exp = 
                    _affinityBonus + Mathf.RoundToInt((int)Rarity * Utils.EXP_PER_RARITY + (int)Exp/Utils.EXP_DEPRECIATION_DIVIDER + Utils.BASE_EXP_BONUS);
   


            }
            else
            {
                // A potion gives exp only to a card of its own affinity and 0 otherwise; at rarity
                // 2 its core is 2^3 * 60 = 480, plus the base amount and the bonus.
                if (CardDefinition.Affinity == _cardWhichIsConsumingMe.CardDefinition.Affinity)
                {
                    _exp = _affinityBonus + Mathf.RoundToInt(Mathf.Pow((int)Rarity, 3) * 60) + Utils.BASE_EXP_BONUS;
                }
            }
            Debug.Log("exp:" + _exp);


            // withoutAffinity is checked first, so when both flags are set the bonus is removed
            // rather than returned alone.
            if (withoutAffinity)
            {
                return _exp - _affinityBonus;
            }
            if (onlyAffinity)
            {
                return _affinityBonus;
            }
            return _exp;
        }

        public int GetExpNeededForNextLevelDelta()
        {
            return GetExpNeededForNextLevel()- GetExpNeededForLastLevel() ;
        }

        public int GetExpAmountDelta()
        {
            return Exp - GetExpNeededForLastLevel();
        }
        

        public bool IsPlayerOwnerOfThisCard()
        {
            bool _isOwner = false;
            // Compares CardUID against the player's whole collection and keeps scanning after a
            // match.
            foreach (var _card in GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList)
            {
                if (_card.CardUID == this.CardUID)
                {
                    _isOwner = true;
                }
            }
            return _isOwner;
        }

        public bool IsThereAnyOtherCardThatCanBeConsumedByThisCard()
        {


            // Other cards are excluded by reference, not by UID, and the first one found outside
            // every deck makes the result true.
            foreach (var _c in GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList)
            {
                if (_c != this)
                {
                  
                    //check if the cards are not being used in any deck
                    if (!_c.IsCardUsedInAnyPlayerDeck())
                    {
                        return true;
                    }


                }
            }

            return false;
        }

        public bool IsCardUsedInAnyPlayerDeck()
        {
            
            //check in all decks
            foreach (var _deck in GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.DecksList)
            {
                // Uses each deck's IsCardInList, so membership is matched by CardUID.
                if (_deck.DeckCards.IsCardInList(this))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsCardUsedInActivePlayerDeck()
        {
            //are you in the deck
            if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.MAIN).DeckCards.IsCardInList(this))
            {
                return true;
            }
            return false;


        }

        public ObscuredInt TotalSpellEffectAmount
        {
            get
            {
                // Both spell values come from the definition's active skill at the card's current
                // rarity.
                return CardDefinition.ActiveSkill.EffectAmountTotal(Rarity);

            }
        }
        public ObscuredInt TotalSpellManaCost
        {
            get
            {
                return CardDefinition.ActiveSkill.ManaCostTotal(Rarity);

            }
        }

       

      

    }

   
    }

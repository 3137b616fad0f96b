/*
 * Holds the static definition of every card and answers lookups against it. Each CardDefinition is
 * built from string and nullable database values: names become enums, the secondary and tertiary
 * stats are derived from the primary one, and absent fields get defaults. Name, portrait, skills
 * and class icon are not stored but resolved through global managers on each read, so those
 * managers must be loaded first. Affinity checks and slayer-bonus tests compare stored values with
 * the argument or with the current event number and server year.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CardsDefinitions {
	public List<CardDefinition>	Cards = new List<CardDefinition>();
	public CardsDefinitions () {}

	/// <summary>
	/// Linear scan that returns the first definition whose CardId matches; when none matches it
	/// logs a warning and returns null, so callers must handle null.
	/// </summary>
	public CardDefinition GetCardDefinitionById (LegendaryGlobals.CARD_ID cardId) {
		foreach (CardDefinition card in Cards) {
			if (card.CardId == cardId) {
				return card;
			}
		}
		Debug.LogWarning("CANNOT FIND CARDID : " + cardId);
		return null;
	}

    //******************************************************
    // CARD DEFINITION
    //******************************************************

	public class CardDefinition {
		public LegendaryGlobals.CARD_ID						CardId;
		public ObscuredInt									RarityMax;
		public LegendaryGlobals.AFFINITY					Affinity;
		public LegendaryGlobals.CARD_TYPE					Type;
		public LegendaryGlobals.HERO_CLASS					Class;
		public LegendaryGlobals.HERO_CARD_STAT				PrimaryStat;
		public LegendaryGlobals.HERO_CARD_STAT				SecondaryStat;
		public LegendaryGlobals.HERO_CARD_STAT				TetriaryStat;
		public ObscuredInt									Recovery;
		public ObscuredInt									Health;
		public ObscuredInt									Attack;
		/// <summary>
		/// Year and Event hold -1 when the source value was null, and are compared with the server
		/// year and current event number by the slayer-bonus checks.
		/// </summary>
		public ObscuredInt									Year;
		public ObscuredInt									Event;
		public ObscuredBool									IsPotion;
		public ObscuredFloat								StatMultiplierByLevel;
		public ObscuredFloat								StatMultiplierByRarity;
		public List<LegendaryGlobals.PASSIVE_SKILL_TYPE> 	PassiveSkillIds = new List<LegendaryGlobals.PASSIVE_SKILL_TYPE>();
		/// <summary>
		/// Kept private; callers reach the resolved definition through ActiveSkill.
		/// </summary>
		private LegendaryGlobals.ACTIVE_SKILL_TYPE 			ActiveSkillId;
		public ObscuredFloat								LevelDiffMult;
		public List<EvolveRequirements>						EvolveRequirements;

		/// <summary>
		/// Card ID, affinity, class, type and primary stat are parsed inside try blocks, so an
		/// unknown name is only logged and the field keeps its default enum value; an unknown
		/// active or passive skill name is not caught and throws out of the constructor, as does a
		/// null passive skill list.
		/// </summary>
		public CardDefinition (string _cardId, string _affinity, string _class, string _type, string _primaryStat
				, int _rarityMax, int? _event, int? _year, int _recovery, int _health, int _attack, bool? _isPotion
				, float _statMultiplierByLevel, float _statMultiplierByRarity, float _levelDiffMult
				, string _activeSkill, List<string> _passiveSkills, List<EvolveRequirements> _evolveRequirements) {
			try {
				CardId = (LegendaryGlobals.CARD_ID)System.Enum.Parse(typeof(LegendaryGlobals.CARD_ID), _cardId);
			} catch {
				Debug.LogWarning("Database has some UNKNOWN CARD !!! : " + _cardId);
			}
			try {
				Affinity = (LegendaryGlobals.AFFINITY)System.Enum.Parse(typeof(LegendaryGlobals.AFFINITY), _affinity);
			} catch {
				Debug.LogWarning("Database has some UNKNOWN AFFINITY !!! : " + _affinity);
			}
			try {
				Class = (LegendaryGlobals.HERO_CLASS)System.Enum.Parse(typeof(LegendaryGlobals.HERO_CLASS), _class);
			} catch {
				Debug.LogWarning("Database has some UNKNOWN CLASS !!! : " + _class);
			}
			try {
				Type = (LegendaryGlobals.CARD_TYPE)System.Enum.Parse(typeof(LegendaryGlobals.CARD_TYPE), _type);
			} catch {
				Debug.LogWarning("Database has some UNKNOWN TYPE !!! : " + _type);
			}
			try {
				PrimaryStat = (LegendaryGlobals.HERO_CARD_STAT)System.Enum.Parse(typeof(LegendaryGlobals.HERO_CARD_STAT), _primaryStat);
			} catch {
				Debug.LogWarning("Database has some UNKNOWN PRIMARY STAT !!! : " + _primaryStat);
			}

			//INIT THE OTHERS STATS
			if (PrimaryStat == LegendaryGlobals.HERO_CARD_STAT.ATTACK) { SecondaryStat = LegendaryGlobals.HERO_CARD_STAT.HEALTH; }
			else if (PrimaryStat == LegendaryGlobals.HERO_CARD_STAT.HEALTH) { SecondaryStat = LegendaryGlobals.HERO_CARD_STAT.RECOVERY; }
			else { SecondaryStat = LegendaryGlobals.HERO_CARD_STAT.ATTACK; }
			// Traced order: primary ATTACK gives HEALTH then RECOVERY; HEALTH gives RECOVERY then
			// ATTACK; RECOVERY gives ATTACK then HEALTH, so for these primaries the three slots
			// cover all three stats once each.
			if (PrimaryStat != LegendaryGlobals.HERO_CARD_STAT.HEALTH && SecondaryStat != LegendaryGlobals.HERO_CARD_STAT.HEALTH) { TetriaryStat = LegendaryGlobals.HERO_CARD_STAT.HEALTH; }
			else if (PrimaryStat != LegendaryGlobals.HERO_CARD_STAT.RECOVERY && SecondaryStat != LegendaryGlobals.HERO_CARD_STAT.RECOVERY) { TetriaryStat = LegendaryGlobals.HERO_CARD_STAT.RECOVERY; }
			else { TetriaryStat = LegendaryGlobals.HERO_CARD_STAT.ATTACK; }

			RarityMax = _rarityMax;

			// An absent event or year becomes -1 and an absent potion flag becomes false.
			if (_event != null) {
				Event = (int)_event;
			} else {
				Event = -1;
			}

			if (_year != null) {
				Year = (int)_year;
			} else {
				Year = -1;
			}	

			if (_isPotion != null) {
				IsPotion = (bool)_isPotion;
			} else {
				IsPotion = false;
			}		

			Recovery = _recovery;
			Health = _health;
			Attack = _attack;
			StatMultiplierByLevel = _statMultiplierByLevel;
			StatMultiplierByRarity = _statMultiplierByRarity;
			LevelDiffMult = _levelDiffMult;

			ActiveSkillId = (LegendaryGlobals.ACTIVE_SKILL_TYPE)System.Enum.Parse(typeof(LegendaryGlobals.ACTIVE_SKILL_TYPE), _activeSkill);
			foreach (string passiveSkill in _passiveSkills) {	
				PassiveSkillIds.Add((LegendaryGlobals.PASSIVE_SKILL_TYPE)System.Enum.Parse(typeof(LegendaryGlobals.PASSIVE_SKILL_TYPE), passiveSkill));
			}
			// The caller's list reference is stored as is, so changes the caller makes to it later
			// show up here.
			EvolveRequirements = _evolveRequirements;
		}


		public string Name {
			get { return Utils.GetLocalizedText ("CardName", CardId.ToString(), null); }
		}

		public CardUIData UIData {
			get { return CardManager.instance.GetCardUIData(CardId); }
		}
		
		public CardSkillsDefinitions.ActiveSkillDefinition ActiveSkill {
			get { return GameInfoManager.instance.CardSkillsDefinitions.GetActiveSkillDefinition(ActiveSkillId); }
		}

		/// <summary>
		/// Builds a new list on every read with one lookup per stored id in the same order, so
		/// duplicate ids give duplicate entries.
		/// </summary>
		public List<CardSkillsDefinitions.PassiveSkillDefinition> PassiveSkills {
			get { 
				List<CardSkillsDefinitions.PassiveSkillDefinition> _passives = new List<CardSkillsDefinitions.PassiveSkillDefinition>();				
				foreach (LegendaryGlobals.PASSIVE_SKILL_TYPE passive in PassiveSkillIds) {
					_passives.Add(GameInfoManager.instance.CardSkillsDefinitions.GetPassiveSkillDefinition(passive));
				}
				return _passives; 
			}
		}
		/// <summary>
		/// Keeps passives limited to the given event group plus those with no limit (NONE); asking
		/// for WORLD returns WORLD and NONE passives and drops GUILD ones. Reads PassiveSkills, so
		/// every lookup is redone on each call.
		/// </summary>
		public List<CardSkillsDefinitions.PassiveSkillDefinition> GetPassiveSkillsWhichAreActiveForEvent (LegendaryGlobals.EVENT_GROUP_TYPE eventType) {
				List<CardSkillsDefinitions.PassiveSkillDefinition> _passives = new List<CardSkillsDefinitions.PassiveSkillDefinition>();				
				foreach (CardSkillsDefinitions.PassiveSkillDefinition passive in PassiveSkills) {
					if (passive.EventGroupTypeLimit == eventType || passive.EventGroupTypeLimit == LegendaryGlobals.EVENT_GROUP_TYPE.NONE) {
						_passives.Add(passive);
					}
				}
				return _passives; 
		}

		public Sprite HeroClassImage {
			get { return AssetManager.instance.ImageManager.GetHeroClassIcon(Class); }
		}
		
		/// <summary>
		/// Returns the first requirement whose Rarity equals the argument, or null when none
		/// matches; the EvolveRequirements list must not be null.
		/// </summary>
		public EvolveRequirements GetEvolveRequirementsForRarity(int _rarity) {
			foreach (EvolveRequirements req in EvolveRequirements) {
				if (req.Rarity == _rarity) {
					return req;
				}
			}
			return null;
		}
		public bool IsWorldSlayerBonusActive() {
			return Event == GameInfoManager.instance.EventInfo.EventNumber;
		}
		public bool IsGuildSlayerBonusActive() {
			return Year == GameInfoManager.instance.ServerTime.GetSoftTime().Year;
		}

		/// <summary>
		/// Returns true for these pairs of argument and this card's Affinity: BLUE with RED, RED
		/// with GREEN, GREEN with BLUE, PURPLE with YELLOW, YELLOW with PURPLE. Example: a RED card
		/// passed BLUE gives true; any other argument gives false.
		/// </summary>
		public bool IsVulnerable (LegendaryGlobals.AFFINITY _affinityType) {		
			if (_affinityType == LegendaryGlobals.AFFINITY.BLUE) {
				return (Affinity == LegendaryGlobals.AFFINITY.RED);
			} else if (_affinityType == LegendaryGlobals.AFFINITY.RED) {
				return (Affinity == LegendaryGlobals.AFFINITY.GREEN);
			} else if (_affinityType == LegendaryGlobals.AFFINITY.GREEN) {
				return (Affinity == LegendaryGlobals.AFFINITY.BLUE);
			} else if (_affinityType == LegendaryGlobals.AFFINITY.PURPLE) {
				return (Affinity == LegendaryGlobals.AFFINITY.YELLOW);
			} else if (_affinityType == LegendaryGlobals.AFFINITY.YELLOW) {
				return (Affinity == LegendaryGlobals.AFFINITY.PURPLE);
			}
			return false;
		}

		/// <summary>
		/// True pairs: argument BLUE with card GREEN, RED with BLUE, GREEN with RED, and PURPLE or
		/// YELLOW only with a card of the same affinity. No card is both vulnerable and resistant
		/// to the same argument.
		/// </summary>
		public bool IsResistant (LegendaryGlobals.AFFINITY _affinityType) {
			if (_affinityType == LegendaryGlobals.AFFINITY.BLUE) {
				return (Affinity == LegendaryGlobals.AFFINITY.GREEN);
			} else if (_affinityType == LegendaryGlobals.AFFINITY.RED) {
				return (Affinity == LegendaryGlobals.AFFINITY.BLUE);
			} else if (_affinityType == LegendaryGlobals.AFFINITY.GREEN) {
				return (Affinity == LegendaryGlobals.AFFINITY.RED);
			} else if (_affinityType == LegendaryGlobals.AFFINITY.PURPLE) {
				return (Affinity == LegendaryGlobals.AFFINITY.PURPLE);
			} else if (_affinityType == LegendaryGlobals.AFFINITY.YELLOW) {
				return (Affinity == LegendaryGlobals.AFFINITY.YELLOW);
			}
			return false;
		}

	}
	/// <summary>
	/// Cost of evolving at one rarity: a price plus an item list that the constructor leaves empty.
	/// </summary>
	public class EvolveRequirements {
		public int	Rarity;
		public int	Price;
		public List<GameItems.GameItem> Requirements;
		public EvolveRequirements (int _rarity, int _price) {
			Rarity = _rarity;
			Price = _price;
			Requirements = new List<GameItems.GameItem>();
		}
	}
}

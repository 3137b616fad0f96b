/*
 * Fills one passive-skill row for a given card: it builds a localized bonus description and picks
 * the icons. The text grows in steps (template, optional boss-battle suffix, optional class note),
 * and the main image follows the skill's event limit unless the hero portrait is requested, which
 * is applied last and replaces it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassiveSkillEntryUI : MonoBehaviour {
    public Text Description_Text;
    public Image Skill_Image;
    public Image SubSkill_Image;


    public void Setup(CardSkillsDefinitions.PassiveSkillDefinition _passiveSkill, PlayerCards.PlayerCard _card, bool displayHeroPortrait = false) {
        // Clearing first lets a reused entry be set up again without the old text piling up in
        // front of the new one.
        Description_Text.text = string.Empty;
        // Each unaffected part passes an empty string, so the template keeps the same argument
        // positions. For example, a skill affecting attack and health gives " ATK", " HP", "", "",
        // "", then the rarity-scaled amount.
        Description_Text.text += Utils.GetLocalizedText("PassiveSkillsDescription", "STANDART_PASSIVE_BONUS",
                                                        _passiveSkill.AttackAffected ? " ATK" : string.Empty,
                                                            _passiveSkill.HealthAffected ? " HP" : string.Empty,
                                                                _passiveSkill.RecoveryAffected ? " MANA" : string.Empty,
                                                                    _passiveSkill.IsAffinityAffected ? (" " + Utils.GetLocalizedText("Affinity", _card.CardDefinition.Affinity.ToString())) : string.Empty,
                                                                        _passiveSkill.IsTypeAffected ? (" " + Utils.GetLocalizedText("HeroType", _card.CardDefinition.Type.ToString())) : string.Empty,
                                                                            _passiveSkill.EffectAmountTotal(_card.Rarity).ToString());
        // Only GUILD and WORLD limits get an event icon and a suffix; any other limit keeps the
        // generic attack icon and adds no text.
        if (_passiveSkill.EventGroupTypeLimit == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD) {
            Skill_Image.sprite = AssetManager.instance.ImageManager.GetEventGroupType(_passiveSkill.EventGroupTypeLimit);
            Description_Text.text += " in Guild boss battles";
        }
        else if (_passiveSkill.EventGroupTypeLimit == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD) {
            Skill_Image.sprite = AssetManager.instance.ImageManager.GetEventGroupType(_passiveSkill.EventGroupTypeLimit);
            Description_Text.text += " in World boss battles";
        }
        else {
            Skill_Image.sprite = AssetManager.instance.ImageManager.GetStatImage(LegendaryGlobals.HERO_CARD_STAT.ATTACK);
        }
        if (_passiveSkill.IsClassSpecific) {
            // The sub-image shows the class only for a class-specific skill and is hidden otherwise.
            SubSkill_Image.gameObject.SetActive(true);
            SubSkill_Image.sprite = AssetManager.instance.ImageManager.GetHeroClassIcon(_card.CardDefinition.Class);
            Description_Text.text += "(" + Utils.GetLocalizedText("HeroClass", _card.CardDefinition.Class.ToString()) + "ONLY)";
        }
        else {
            SubSkill_Image.gameObject.SetActive(false);
        }

        // Checked after every other image choice, so the portrait wins over the event or stat icon
        // picked above.
        if(displayHeroPortrait) {
            Skill_Image.sprite = _card.CardDefinition.UIData.Portrait;
        }

    }

}

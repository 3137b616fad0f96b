/*
 * Shows a floating damage number on a battle label and drifts it to a random nearby spot. The
 * one-argument Setup always uses the normal-damage variant and also plays the Anim tween. The
 * three-argument Setup picks the vulnerable, resistant or normal variant from how the victim
 * card's definition treats the attacker's affinity. It can also show a class-bonus hint and append
 * slayer multipliers to the number. Both overloads first hide every variant and fill all three
 * damage texts, so whichever variant is then enabled already shows the right value.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


    public class DamageLabel : MonoBehaviour
{

    #region Public variables
    public DOTweenAnimation Anim;

    public Text Vulnerable_Damage_Text;

    public Text Normal_Damage_Text;

    public Text Resistant_Damage_Text;

    public Text ClassBonusHint_Text;

    public GameObject Vulnerable_GO;

    public GameObject Normal_GO;

    public GameObject Resistant_GO;

    public GameObject ClassBonusHint_GO;

    public DOTweenAnimation VulnerableAnim;

    public DOTweenAnimation NormalAnim;

    public DOTweenAnimation ResistantAnim;

    public DOTweenAnimation ClassBonusAnim;
    #endregion

    /// <summary>
    /// Simple path for damage with no attacker or victim context: the normal variant is always the
    /// one shown.
    /// </summary>
    public void Setup(int _damage)
    {
        // All variants start hidden because a reused label may still have one enabled from an
        // earlier hit.
        Vulnerable_GO.SetActive(false);
        Normal_GO.SetActive(false);
        Resistant_GO.SetActive(false);
        ClassBonusHint_GO.SetActive(false);
        // All three texts get the same formatted number; only the variant enabled below is
        // visible.
        Vulnerable_Damage_Text.text = _damage.ToString(Utils.MyStringFormat);
        Normal_Damage_Text.text = _damage.ToString(Utils.MyStringFormat);
        Resistant_Damage_Text.text = _damage.ToString(Utils.MyStringFormat);
        Vulnerable_Damage_Text.color = new Color(Vulnerable_Damage_Text.color.r, Vulnerable_Damage_Text.color.g, Vulnerable_Damage_Text.color.b, Vulnerable_Damage_Text.color.a);
        Normal_Damage_Text.color = new Color(Normal_Damage_Text.color.r, Normal_Damage_Text.color.g, Normal_Damage_Text.color.b, Normal_Damage_Text.color.a);
        Resistant_Damage_Text.color = new Color(Resistant_Damage_Text.color.r, Resistant_Damage_Text.color.g, Resistant_Damage_Text.color.b, Resistant_Damage_Text.color.a);
        ClassBonusHint_Text.color = new Color(ClassBonusHint_Text.color.r, ClassBonusHint_Text.color.g, ClassBonusHint_Text.color.b, ClassBonusHint_Text.color.a);

        // The normal variant is enabled only after all four have been hidden, so exactly one
        // variant shows.
        Normal_GO.SetActive(true);
        NormalAnim.DORestart();

        // Random.Range with ints excludes the upper bound, so the relative offset is -180..179 on
        // x and y, for example (42, -117). It eases out over 1 to 1.5 seconds, and the tween is
        // killed when it ends.
        transform.DOLocalMove(new Vector3(Random.Range(-180, 180), Random.Range(-180, 180), 0), Random.Range(1f, 1.5f)).SetRelative().SetEase(Ease.OutCubic).SetAutoKill();
        transform.DOPlay();

        // Only this overload plays Anim; the three-argument Setup leaves it alone.
        Anim.DOPlay();
    }

    /// <summary>
    /// Context-aware path: checks the class bonus first, then affinity, then the world and guild
    /// slayer multipliers, and finally starts the drift. The class-bonus hint can show alongside
    /// whichever damage variant is chosen.
    /// </summary>
    public void Setup(int _damage, PlayerCards.PlayerCard _victim, PlayerCards.PlayerCard _attacker)
    {
        Vulnerable_GO.SetActive(false);
        Normal_GO.SetActive(false);
        Resistant_GO.SetActive(false);
        ClassBonusHint_GO.SetActive(false);
        Vulnerable_Damage_Text.text = _damage.ToString(Utils.MyStringFormat);
        Normal_Damage_Text.text = _damage.ToString(Utils.MyStringFormat);
        Resistant_Damage_Text.text = _damage.ToString(Utils.MyStringFormat);
        Vulnerable_Damage_Text.color = new Color(Vulnerable_Damage_Text.color.r, Vulnerable_Damage_Text.color.g, Vulnerable_Damage_Text.color.b, Vulnerable_Damage_Text.color.a);
        Normal_Damage_Text.color = new Color(Normal_Damage_Text.color.r, Normal_Damage_Text.color.g, Normal_Damage_Text.color.b, Normal_Damage_Text.color.a);
        Resistant_Damage_Text.color = new Color(Resistant_Damage_Text.color.r, Resistant_Damage_Text.color.g, Resistant_Damage_Text.color.b, Resistant_Damage_Text.color.a);
        ClassBonusHint_Text.color = new Color(ClassBonusHint_Text.color.r, ClassBonusHint_Text.color.g, ClassBonusHint_Text.color.b, ClassBonusHint_Text.color.a);

        //Check for Class Bonus popup
        LegendaryGlobals.CARD_TYPE BonusClassActive = GameInfoManager.instance.HeroClassDefinitions.GetHeroClassDefinition(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass).TalentEnemyTypeAffected;
        // The hint shows only when the victim's card type equals the card type that the local
        // player's hero class talent affects.
        if (_victim.CardDefinition.Type == BonusClassActive)
        {
            // The hint text is looked up under the "HeroType" key using the enum name of the
            // affected type, and it is tinted in the hero class colour.
            ClassBonusHint_Text.text = Utils.GetLocalizedText("HeroType", BonusClassActive.ToString());
            ClassBonusHint_Text.color = Utils.GetColorByHeroClass(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass, true);
            ClassBonusHint_GO.SetActive(true);
            ClassBonusAnim.DORestart();
        }

        //Check for affinity vulnerability popup
        if (_victim.CardDefinition.IsVulnerable(_attacker.CardDefinition.Affinity))
        {
            // Vulnerability is tested before resistance, so a card that reports both shows as
            // vulnerable. Normal is the fallback when it reports neither.
            Vulnerable_GO.SetActive(true);
            VulnerableAnim.DORestart();
        }
        else if (_victim.CardDefinition.IsResistant(_attacker.CardDefinition.Affinity))
        {
            Resistant_GO.SetActive(true);
            ResistantAnim.DORestart();
        }
        else
        {
            Normal_GO.SetActive(true);
            NormalAnim.DORestart();
        }

        // A multiplier suffix is added only when the attacker's bonus is active and the battle's
        // event type matches. For example, a world bonus of 2 turns "150" into "150(x2)" on all
        // three texts.
        if (_attacker.CardDefinition.IsWorldSlayerBonusActive())
        {
            if (BattleManager.instance.EventType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD)
            {               
                Vulnerable_Damage_Text.text += "(x" + GameInfoManager.instance.ServerDefinitions.WorldBossSlayerBonus.ToString() + ")";
                Normal_Damage_Text.text += "(x" + GameInfoManager.instance.ServerDefinitions.WorldBossSlayerBonus.ToString() + ")";
                Resistant_Damage_Text.text += "(x" + GameInfoManager.instance.ServerDefinitions.WorldBossSlayerBonus.ToString() + ")";
            }
        }

        // This check is separate from the world check above. The two event types are compared
        // against a single EventType, so at most one of the two suffixes is appended.
        if (_attacker.CardDefinition.IsGuildSlayerBonusActive())
        {
            if (BattleManager.instance.EventType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD)
            {
                Vulnerable_Damage_Text.text += "(x" + GameInfoManager.instance.ServerDefinitions.GuildBossSlayerBonus.ToString() + ")";
                Normal_Damage_Text.text += "(x" + GameInfoManager.instance.ServerDefinitions.GuildBossSlayerBonus.ToString() + ")";
                Resistant_Damage_Text.text += "(x" + GameInfoManager.instance.ServerDefinitions.GuildBossSlayerBonus.ToString() + ")";
            }
        }

        transform.DOLocalMove(new Vector3(Random.Range(-180, 180), Random.Range(-180, 180), 0), Random.Range(1f, 1.5f)).SetRelative().SetEase(Ease.OutCubic).SetAutoKill();
        transform.DOPlay();
    }
}

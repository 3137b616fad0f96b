/*
 * Shows a card's spell charge state in battle. Each mana change reported by the battle's mana
 * counter is written into Charges, which caps it at the spell's total mana cost, updates the
 * charge bar and sets SpellReady. The SpellReady setter starts or pauses the ready animation only
 * on transitions, toggles the ready particle and tutorial hint, and RefreshPossibleSpellCasts then
 * shows how many casts the current mana would pay for. A click casts the spell only while it is
 * ready.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EnergyBarToolkit;

public class PlayerCardSpellBattleUI : MonoBehaviour
{
    public GameObject PossibleCharges;
    public Text PossibleChargesCount_Text;
    public Image Portrait;

    public Image Portrait_Rim;

    public EnergyBar ChargesBar;

    public FilledRendererUGUI ChargesBarApperience;

    public GameObject SpellCastedParticlePrefab;

    public PlayerBattleCardUI Owner;

    public ParticleSystem ReadyParticle;

    public GameObject CastSpellTutorialMessage;

    public DOTweenAnimation SpellReadyAnim;

    public DOTweenAnimation SpellClickedAnim;

    private ObscuredBool spellReady;

    private ObscuredInt charges;


    public ObscuredBool SpellReady
    {
        get { return spellReady; }
        set
        {
            // Restarts only on a false-to-true change, so the repeated true writes that come with
            // each mana change do not restart the animation.
            if (!spellReady && value)
            {
                SpellReadyAnim.DORestart();
            }

            if (spellReady && !value)
            {
                SpellReadyAnim.DOPause();
                // Pausing leaves the object at whatever scale the tween reached, so the scale is
                // set back to one.
                gameObject.transform.localScale = Vector3.one;
            }

            spellReady = value;
            ReadyParticle.gameObject.SetActive(spellReady);
            // The hint shows only in tutorial missions while the tutorial koeficient is below 3.
            CastSpellTutorialMessage.gameObject.SetActive(
                spellReady && BattleManager.instance.IsTutorialMission &&
                BattleManager.instance.TutorialTimeScaleKoeficient < 3);
        }
    }

    public ObscuredInt Charges
    {
        get { return charges; }
        set
        {
            charges = value;
            // e.g. cost 10 and mana 14: charges becomes 10, the bar shows 10 − 10 = 0 and
            // SpellReady turns true; mana 4 gives a bar value of 6 and not ready. The bar counts
            // the mana still missing.
            if (Charges > Owner.PlayerCard.TotalSpellManaCost)
            {
                charges = Owner.PlayerCard.TotalSpellManaCost;
            }

            ChargesBar.SetValueCurrent(Owner.PlayerCard.TotalSpellManaCost - Charges);
            
            SpellReady = charges >= Owner.PlayerCard.TotalSpellManaCost;

            RefreshPossibleSpellCasts();
        }
    }

    void RefreshPossibleSpellCasts()
    {
        if (SpellReady == true)
        {
            // Uses the raw mana pool, not the capped charges: mana 25 with cost 10 gives
            // floor(2.5) = 2, shown as "2"; a single possible cast hides the badge.
            int possibleCharges = Mathf.FloorToInt(BattleManager.instance.ManaCounter.ManaPoints /
                                                   (float) Owner.PlayerCard.TotalSpellManaCost);

            if (possibleCharges >= 2)
            {
                PossibleCharges.SetActive(true);
                PossibleChargesCount_Text.text = possibleCharges.ToString();
            }
            else
            {
                PossibleChargesCount_Text.text = "1";
                PossibleCharges.SetActive(false);
            }
        }
        else
        {
            PossibleChargesCount_Text.text = "0";
            PossibleCharges.SetActive(false);
        }
    }

    public void OnEnable()
    {
        // The handler is added again on each enable.
        BattleManager.instance.ManaCounter.OnManaCountChanged += OnManaCountChanged;
    }

    private void OnManaCountChanged(int _amount)
    {
        Charges = _amount;
    }

    void Start()
    {
        SpellReady = false;

        var main = ReadyParticle.main;
        main.startColor = new ParticleSystem.MinMaxGradient(Utils.GetColorByToken(Owner.PlayerCard.CardDefinition.Affinity));
        
        Portrait_Rim.color = Utils.GetColorByToken(Owner.PlayerCard.CardDefinition.Affinity);
        
        ChargesBar.SetValueMax((int) Owner.PlayerCard.TotalSpellManaCost);
        // The bar starts full at the cost, which matches zero charges under the missing-mana
        // reading.
        ChargesBar.SetValueCurrent((int) Owner.PlayerCard.TotalSpellManaCost);
        
        Portrait.sprite = Owner.PlayerCard.CardDefinition.ActiveSkill.UIData.Portrait;
    }

    void Update()
    {
    }

    public void ButtonClicked()
    {
        Debug.Log("clicked");
        // Charges are not changed here; they update on the next mana change.
        if (SpellReady)
        {
            SpellClickedAnim.DORestart();

            Owner.PlayerCard.SpellBehavior().ApplyEffect();
        }
    }
}

/*
 * Runs a tiered combo system for a battle. Each collected rail element flagged IsTriggeringCombo
 * raises a trigger counter, and once that counter reaches a per-level threshold and the player's
 * rank allows it, the combo level climbs one step and a meter of active charges is refilled. Two
 * timers drain state in parallel: a once-per-second InvokeRepeating removes one trigger charge,
 * and a coroutine running every 0.05 s subtracts the level's decay from the meter, dropping the
 * level back to 0 when the meter runs out. SetComboLevel applies a level's tuning and visuals,
 * CheckForComboState is the only place that chooses a new level, and GetComboBonus turns the level
 * into a fractional bonus.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ComboBar : MonoBehaviour
{
    /// <summary>
    /// Scene references set in the Inspector; SetComboLevel writes the level name, bonus text and
    /// bar values into them, and CheckForComboState hides ComboUI_GO at level 0.
    /// </summary>
    public GameObject ComboGainedPlace_GO;
    public GameObject ComboGainedParticle;
    public GameObject ComboUI_GO;
    public Text ComboName_Text;
    public Image ComboBonusBack_Image;
    public Text ComboBonus_Text;
    public EnergyBar ComboBar_EnergyBar;

    /// <summary>
    /// One color per level, applied by SetComboLevel to both texts and to ComboBonusParticle's
    /// start color.
    /// </summary>
    public Color Combo_1_Color;
    public Color Combo_2_Color;
    public Color Combo_3_Color;
    public Color Combo_4_Color;
    public Color Combo_5_Color;
    public Color Combo_6_Color;
    public Color Combo_7_Color;

    /// <summary>
    /// Bonus per level in whole percent; GetComboBonus divides it by 100, and SetComboLevel shows
    /// it as text, e.g. "+50%" for level 3.
    /// </summary>
    public int Combo_1_Bonus_Percentage = 10;
    public int Combo_2_Bonus_Percentage = 25;
    public int Combo_3_Bonus_Percentage = 50;
    public int Combo_4_Bonus_Percentage = 75;
    public int Combo_5_Bonus_Percentage = 100;
    public int Combo_6_Bonus_Percentage = 150;
    public int Combo_7_Bonus_Percentage = 200;

    /// <summary>
    /// Display names per level; Start replaces any Inspector value with the localized terms
    /// ComboBonus1 to ComboBonus7.
    /// </summary>
    public string Combo_1_Bonus_Name;
    public string Combo_2_Bonus_Name;
    public string Combo_3_Bonus_Name;
    public string Combo_4_Bonus_Name;
    public string Combo_5_Bonus_Name;
    public string Combo_6_Bonus_Name;
    public string Combo_7_Bonus_Name;

    public DOTweenAnimation ComboAnim;

    /// <summary>
    /// Copied from the player data once in Start; CheckForComboState gates each level behind a
    /// minimum rank, so a rank change during the battle has no effect here.
    /// </summary>
    private int PlayerRank;

    public ParticleSystem ComboBonusParticle;

    // 1
    public ObscuredFloat COMBO_1_SPEED = 1.1f;
    /// <summary>
    /// Level 1 tuning: trigger charges needed to reach it, meter cap it refills to, meter gain per
    /// combo collection, and meter drain per 0.05 s tick. With a drain of 3, a full 300 reaches 0
    /// after 100 ticks, about 5 s, if nothing is collected.
    /// </summary>
    private ObscuredInt COMBO_1_TRIGGER_TREASHOLD = 5;
    private ObscuredInt COMBO_1_ACTIVE_CHARGES = 300;
    private ObscuredInt COMBO_1_ACTIVE_CHARGES_INCREMENT = 10;
    private ObscuredInt COMBO_1_TRIGGER_CHARGES_DECAY = 3;

    // 2
    public ObscuredFloat COMBO_2_SPEED = 1.25f;
    private ObscuredInt COMBO_2_TRIGGER_TREASHOLD = 10;
    private ObscuredInt COMBO_2_ACTIVE_CHARGES = 300;
    private ObscuredInt COMBO_2_ACTIVE_CHARGES_INCREMENT = 13;
    private ObscuredInt COMBO_2_TRIGGER_CHARGES_DECAY = 4;

    // 3
    public ObscuredFloat COMBO_3_SPEED = 1.5f;
    private ObscuredInt COMBO_3_TRIGGER_TREASHOLD = 17;
    private ObscuredInt COMBO_3_ACTIVE_CHARGES = 300;
    private ObscuredInt COMBO_3_ACTIVE_CHARGES_INCREMENT = 16;
    private ObscuredInt COMBO_3_TRIGGER_CHARGES_DECAY = 5;

    // 4
    public ObscuredFloat COMBO_4_SPEED = 1.8f;
    private ObscuredInt COMBO_4_TRIGGER_TREASHOLD = 26;
    private ObscuredInt COMBO_4_ACTIVE_CHARGES = 300;
    private ObscuredInt COMBO_4_ACTIVE_CHARGES_INCREMENT = 19;
    private ObscuredInt COMBO_4_TRIGGER_CHARGES_DECAY = 6;

    // 5
    public ObscuredFloat COMBO_5_SPEED = 2.2f;
    /// <summary>
    /// 300 is not a multiple of 8, so level 5 drains the meter to 4 after 37 ticks and to -4 on the
    /// next, which means the meter can go negative before the coroutine resets the level.
    /// </summary>
    private ObscuredInt COMBO_5_TRIGGER_TREASHOLD = 37;
    private ObscuredInt COMBO_5_ACTIVE_CHARGES = 300;
    private ObscuredInt COMBO_5_ACTIVE_CHARGES_INCREMENT = 22;
    private ObscuredInt COMBO_5_TRIGGER_CHARGES_DECAY = 8;

    // 6
    public ObscuredFloat COMBO_6_SPEED = 2.7f;
    private ObscuredInt COMBO_6_TRIGGER_TREASHOLD = 52;
    private ObscuredInt COMBO_6_ACTIVE_CHARGES = 300;
    private ObscuredInt COMBO_6_ACTIVE_CHARGES_INCREMENT = 24;
    private ObscuredInt COMBO_6_TRIGGER_CHARGES_DECAY = 10;

    // 7
    public ObscuredFloat COMBO_7_SPEED = 3.3f;
    /// <summary>
    /// Level 7 drains 14 per tick: a full 300 falls to 6 after 21 ticks and to -8 on the 22nd, and
    /// the next tick ends the level, roughly 1.1 s without collections.
    /// </summary>
    private ObscuredInt COMBO_7_TRIGGER_TREASHOLD = 66;
    private ObscuredInt COMBO_7_ACTIVE_CHARGES = 300;
    private ObscuredInt COMBO_7_ACTIVE_CHARGES_INCREMENT = 25;
    private ObscuredInt COMBO_7_TRIGGER_CHARGES_DECAY = 14;


    // CURRENT COMBO VALUES
    private ObscuredInt CurrentComboChargesIncrement;
    /// <summary>
    /// Tuning of the active level, copied from the per-level fields by SetComboLevel; these stay 0
    /// until the first level is reached, when the meter is also 0 and the coroutine skips the
    /// subtraction.
    /// </summary>
    private ObscuredInt CurrentComboChargesDecay;
    private ObscuredInt CurrentComboActiveCharges;
    private ObscuredInt CurrentTriggerTreashold;

    /// <summary>
    /// Number of combo-triggering collections, plus one per collection and minus one per second;
    /// CheckForComboState compares it with the level thresholds, and it is set to 0 whenever the
    /// level drops to 0.
    /// </summary>
    private ObscuredInt ComboTriggerCharges = 0;
    /// <summary>
    /// Meter shown on ComboBar_EnergyBar. SetComboLevel refills it to the level's 300, and a
    /// collection adds the increment only while it is below that cap, so one addition can
    /// overshoot, e.g. level 1 at 295 becomes 305.
    /// </summary>
    private ObscuredInt ComboActiveCharges = 0;

    private ObscuredInt comboLevelActive;
    /// <summary>
    /// The setter raises OnComboLevelChanged on every assignment, even when the value is unchanged,
    /// such as the resets to 0 in Start and OnBattleOver.
    /// </summary>
    public ObscuredInt ComboLevelActive
    {
        get { return comboLevelActive; }
        set
        {
            comboLevelActive = value;
            if (OnComboLevelChanged != null)
                OnComboLevelChanged(comboLevelActive);
        }
    }
    /// <summary>
    /// Receives the new level. It is invoked from the setter, so during SetComboLevel subscribers
    /// run before the Current* fields and the UI are updated.
    /// </summary>
    public System.Action<ObscuredInt> OnComboLevelChanged;

    /// <summary>
    /// Maps the active level to its percentage as a fraction, e.g. level 4 gives 75 / 100 = 0.75;
    /// level 0 and any value outside 1 to 7 give 0.
    /// </summary>
    public ObscuredFloat GetComboBonus()
    {
        switch ((int)ComboLevelActive)
        {
            case 0:
                return 0f;
            case 1:
                return Combo_1_Bonus_Percentage / (float)100;
            case 2:
                return Combo_2_Bonus_Percentage / (float)100;
            case 3:
                return Combo_3_Bonus_Percentage / (float)100;
            case 4:
                return Combo_4_Bonus_Percentage / (float)100;
            case 5:
                return Combo_5_Bonus_Percentage / (float)100;
            case 6:
                return Combo_6_Bonus_Percentage / (float)100;
            case 7:
                return Combo_7_Bonus_Percentage / (float)100;
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Called once per second by InvokeRepeating; the counter stops at 0. A lower count never
    /// lowers the level, but the check can still raise it one step when earlier collections left
    /// enough charges for a further level.
    /// </summary>
    private void ComboTriggerDecay()
    {
        if (ComboTriggerCharges > 0)
        {
            ComboTriggerCharges--;
            CheckForComboState();
        }
    }



    /// <summary>
    /// Localizes the level names and reads the rank in every mission; in a tutorial mission nothing
    /// is subscribed and no timer starts, so the level stays 0 and GetComboBonus returns 0.
    /// </summary>
    public void Start()
    {
        Combo_1_Bonus_Name = Utils.GetLocalizedText("Term", "ComboBonus1", null);
        Combo_2_Bonus_Name = Utils.GetLocalizedText("Term", "ComboBonus2", null);
        Combo_3_Bonus_Name = Utils.GetLocalizedText("Term", "ComboBonus3", null);
        Combo_4_Bonus_Name = Utils.GetLocalizedText("Term", "ComboBonus4", null);
        Combo_5_Bonus_Name = Utils.GetLocalizedText("Term", "ComboBonus5", null);
        Combo_6_Bonus_Name = Utils.GetLocalizedText("Term", "ComboBonus6", null);
        Combo_7_Bonus_Name = Utils.GetLocalizedText("Term", "ComboBonus7", null);

        PlayerRank = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank;
        if (!BattleManager.instance.IsTutorialMission)
        {
            ComboActiveCharges = 0;
            ComboLevelActive = 0;
            ComboTriggerCharges = 0;
            BattleManager.instance.OnRailElementCollected += OnRailElementCollected;
            BattleManager.instance.OnPlayerMiss += OnPlayerMissed;
            BattleManager.instance.OnBattleOver += OnBattleOver;

            // Unity finds the method by this name string, so renaming ComboTriggerDecay stops the
            // trigger decay without a compile error; the first call runs immediately, then every 1
            // s.
            InvokeRepeating("ComboTriggerDecay", 0, 1);
            StartCoroutine(ComboActiveDecay());
        }
    }

    /// <summary>
    /// SetComboLevel(0) matches its default case and changes nothing; the reset is finished by
    /// CheckForComboState, whose last branch zeroes the meter and hides the combo UI because level
    /// and trigger count are both 0.
    /// </summary>
    private void OnBattleOver()
    {
        ComboLevelActive = 0;
        ComboTriggerCharges = 0;
        SetComboLevel(ComboLevelActive);
        CheckForComboState();
    }

    private void OnPlayerMissed()
    {
    }

    /// <summary>
    /// Only elements flagged IsTriggeringCombo have any effect. Each adds one trigger charge, tops
    /// up the meter while a level is active, and restarts the DOTween animation; the check
    /// afterwards may raise the level by one step.
    /// </summary>
    private void OnRailElementCollected(RailElementData _element)
    {
        if (_element.IsTriggeringCombo)
        {
            ComboTriggerCharges++;
            // The cap test uses the value before adding, so the meter can exceed
            // CurrentComboActiveCharges by up to one increment; at level 0 nothing is added,
            // because only reaching a level fills the meter.
            if (ComboLevelActive > 0 && ComboActiveCharges < CurrentComboActiveCharges && _element.IsTriggeringCombo)
                ComboActiveCharges += CurrentComboChargesIncrement;

            if (_element.IsTriggeringCombo)
                ComboAnim.DORestart();
            CheckForComboState();
        }
    }

    /// <summary>
    /// Drains the meter every 0.05 s while the component runs. The tick that brings the meter to 0
    /// or below only subtracts, and the level falls on the following tick.
    /// </summary>
    IEnumerator ComboActiveDecay()
    {
        while (true)
        {
            if (ComboActiveCharges > 0)
                ComboActiveCharges -= CurrentComboChargesDecay;
            else
            {
                // Dropping to level 0 also clears the trigger charges, so climbing back starts
                // again from the level 1 threshold of 5.
                if (ComboLevelActive > 0)
                {
                    ComboLevelActive = 0;
                    ComboTriggerCharges = 0;

                    SetComboLevel(ComboLevelActive);
                    CheckForComboState();
                }
            }
            // The bar receives the raw value every tick, including a negative remainder such as -4
            // at level 5.
            ComboBar_EnergyBar.SetValueCurrent(ComboActiveCharges);
            yield return new WaitForSeconds(0.05f);

        }
    }

    /// <summary>
    /// Applies levels 1 to 7: sets the level, copies its tuning into the Current* fields, refills
    /// the meter, sets the bar maximum and value, shows the localized name and "+N%" in the level
    /// color, recolors ComboBonusParticle, spawns ComboGainedParticle from a pool under
    /// ComboGainedPlace_GO, and plays sounds. Any other value, 0 included, matches the default case
    /// and changes nothing.
    /// </summary>
    void SetComboLevel(int comboLevel)
    {

        switch (comboLevel)
        {
            case 1:
                ComboLevelActive = 1;
                CurrentComboChargesIncrement = COMBO_1_ACTIVE_CHARGES_INCREMENT;
                CurrentComboChargesDecay = COMBO_1_TRIGGER_CHARGES_DECAY;
                CurrentComboActiveCharges = COMBO_1_ACTIVE_CHARGES;
                CurrentTriggerTreashold = COMBO_1_TRIGGER_TREASHOLD;

                // Each level-up refills the meter fully, so climbing a level also restarts the
                // time left before the combo ends.
                ComboActiveCharges = CurrentComboActiveCharges;
                ComboBar_EnergyBar.SetValueMax(COMBO_1_ACTIVE_CHARGES);
                ComboBar_EnergyBar.SetValueCurrent(COMBO_1_ACTIVE_CHARGES);
                ComboName_Text.text = Combo_1_Bonus_Name;
                ComboBonus_Text.text = "+" + Combo_1_Bonus_Percentage.ToString() + "%";
                ComboUI_GO.SetActive(true);
                ComboBonus_Text.color = Combo_1_Color;
                ComboName_Text.color = Combo_1_Color;
                ComboName_Text.color = Combo_1_Color;
                ParticleSystem.MainModule main = ComboBonusParticle.main;
                main.startColor = new ParticleSystem.MinMaxGradient(Combo_1_Color);
                FastPoolManager.GetPool(1656, ComboGainedParticle, true).FastInstantiate(ComboGainedPlace_GO.transform);
                // The second argument for COMBO_GAINED rises with the level, from 0.9 here to 1.5
                // at level 7; levels 1, 5 and 7 also play one extra sound each.
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBO_GAINED, .9f);
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBO);
                break;
            case 2:
                ComboLevelActive = 2;
                CurrentComboChargesIncrement = COMBO_2_ACTIVE_CHARGES_INCREMENT;
                CurrentComboChargesDecay = COMBO_2_TRIGGER_CHARGES_DECAY;
                CurrentComboActiveCharges = COMBO_2_ACTIVE_CHARGES;
                CurrentTriggerTreashold = COMBO_2_TRIGGER_TREASHOLD;

                ComboActiveCharges = CurrentComboActiveCharges;
                ComboBar_EnergyBar.SetValueMax(COMBO_2_ACTIVE_CHARGES);
                ComboBar_EnergyBar.SetValueCurrent(COMBO_2_ACTIVE_CHARGES);
                ComboName_Text.text = Combo_2_Bonus_Name;
                ComboBonus_Text.text = "+" + Combo_2_Bonus_Percentage.ToString() + "%";
                ComboUI_GO.SetActive(true);
                ComboBonus_Text.color = Combo_2_Color;
                ComboName_Text.color = Combo_2_Color;
                ComboName_Text.color = Combo_2_Color;
                FastPoolManager.GetPool(1656, ComboGainedParticle, true).FastInstantiate(ComboGainedPlace_GO.transform);
                ParticleSystem.MainModule main2 = ComboBonusParticle.main;
                main2.startColor = new ParticleSystem.MinMaxGradient(Combo_2_Color);
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBO_GAINED, 1);
                break;
            case 3:
                ComboLevelActive = 3;
                CurrentComboChargesIncrement = COMBO_3_ACTIVE_CHARGES_INCREMENT;
                CurrentComboChargesDecay = COMBO_3_TRIGGER_CHARGES_DECAY;
                CurrentComboActiveCharges = COMBO_3_ACTIVE_CHARGES;
                CurrentTriggerTreashold = COMBO_3_TRIGGER_TREASHOLD;

                ComboActiveCharges = CurrentComboActiveCharges;
                ComboBar_EnergyBar.SetValueMax(COMBO_3_ACTIVE_CHARGES);
                ComboBar_EnergyBar.SetValueCurrent(COMBO_3_ACTIVE_CHARGES);
                ComboName_Text.text = Combo_3_Bonus_Name;
                ComboBonus_Text.text = "+" + Combo_3_Bonus_Percentage.ToString() + "%";
                ComboUI_GO.SetActive(true);
                ComboBonus_Text.color = Combo_3_Color;
                ComboName_Text.color = Combo_3_Color;
                ComboName_Text.color = Combo_3_Color;
                ParticleSystem.MainModule main3 = ComboBonusParticle.main;
                main3.startColor = new ParticleSystem.MinMaxGradient(Combo_3_Color);
                FastPoolManager.GetPool(1656, ComboGainedParticle, true).FastInstantiate(ComboGainedPlace_GO.transform);
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBO_GAINED, 1.1f);
                break;
            case 4:
                ComboLevelActive = 4;
                CurrentComboChargesIncrement = COMBO_4_ACTIVE_CHARGES_INCREMENT;
                CurrentComboChargesDecay = COMBO_4_TRIGGER_CHARGES_DECAY;
                CurrentComboActiveCharges = COMBO_4_ACTIVE_CHARGES;
                CurrentTriggerTreashold = COMBO_4_TRIGGER_TREASHOLD;

                ComboActiveCharges = CurrentComboActiveCharges;
                ComboBar_EnergyBar.SetValueMax(COMBO_4_ACTIVE_CHARGES);
                ComboBar_EnergyBar.SetValueCurrent(COMBO_4_ACTIVE_CHARGES);
                ComboName_Text.text = Combo_4_Bonus_Name;
                ComboBonus_Text.text = "+" + Combo_4_Bonus_Percentage.ToString() + "%";
                ComboUI_GO.SetActive(true);
                ComboBonus_Text.color = Combo_4_Color;
                ComboName_Text.color = Combo_4_Color;
                ComboName_Text.color = Combo_4_Color;
                ParticleSystem.MainModule main4 = ComboBonusParticle.main;
                main4.startColor = new ParticleSystem.MinMaxGradient(Combo_4_Color);
                FastPoolManager.GetPool(1656, ComboGainedParticle, true).FastInstantiate(ComboGainedPlace_GO.transform);
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBO_GAINED, 1.2f);
                break;
            case 5:
                ComboLevelActive = 5;
                CurrentComboChargesIncrement = COMBO_5_ACTIVE_CHARGES_INCREMENT;
                CurrentComboChargesDecay = COMBO_5_TRIGGER_CHARGES_DECAY;
                CurrentComboActiveCharges = COMBO_5_ACTIVE_CHARGES;
                CurrentTriggerTreashold = COMBO_5_TRIGGER_TREASHOLD;

                ComboActiveCharges = CurrentComboActiveCharges;
                ComboBar_EnergyBar.SetValueMax(COMBO_5_ACTIVE_CHARGES);
                ComboBar_EnergyBar.SetValueCurrent(COMBO_5_ACTIVE_CHARGES);
                ComboName_Text.text = Combo_5_Bonus_Name;
                ComboBonus_Text.text = "+" + Combo_5_Bonus_Percentage.ToString() + "%";
                ComboUI_GO.SetActive(true);
                ComboBonus_Text.color = Combo_5_Color;
                ComboName_Text.color = Combo_5_Color;
                ComboName_Text.color = Combo_5_Color;
                ParticleSystem.MainModule main5 = ComboBonusParticle.main;
                main5.startColor = new ParticleSystem.MinMaxGradient(Combo_5_Color);
                FastPoolManager.GetPool(1656, ComboGainedParticle, true).FastInstantiate(ComboGainedPlace_GO.transform);
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.GOGOGO);
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBO_GAINED, 1.3f);
                break;
            case 6:
                ComboLevelActive = 6;
                CurrentComboChargesIncrement = COMBO_6_ACTIVE_CHARGES_INCREMENT;
                CurrentComboChargesDecay = COMBO_6_TRIGGER_CHARGES_DECAY;
                CurrentComboActiveCharges = COMBO_6_ACTIVE_CHARGES;
                CurrentTriggerTreashold = COMBO_6_TRIGGER_TREASHOLD;

                ComboActiveCharges = CurrentComboActiveCharges;
                ComboBar_EnergyBar.SetValueMax(COMBO_6_ACTIVE_CHARGES);
                ComboBar_EnergyBar.SetValueCurrent(COMBO_6_ACTIVE_CHARGES);
                ComboName_Text.text = Combo_6_Bonus_Name;
                ComboBonus_Text.text = "+" + Combo_6_Bonus_Percentage.ToString() + "%";
                ComboUI_GO.SetActive(true);
                ParticleSystem.MainModule main6 = ComboBonusParticle.main;
                main6.startColor = new ParticleSystem.MinMaxGradient(Combo_6_Color);
                ComboBonus_Text.color = Combo_6_Color;
                ComboName_Text.color = Combo_6_Color;
                ComboName_Text.color = Combo_6_Color;
                FastPoolManager.GetPool(1656, ComboGainedParticle, true).FastInstantiate(ComboGainedPlace_GO.transform);
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBO_GAINED, 1.4f);
                break;
            case 7:
                ComboLevelActive = 7;
                CurrentComboChargesIncrement = COMBO_7_ACTIVE_CHARGES_INCREMENT;
                CurrentComboChargesDecay = COMBO_7_TRIGGER_CHARGES_DECAY;
                CurrentComboActiveCharges = COMBO_7_ACTIVE_CHARGES;
                CurrentTriggerTreashold = COMBO_7_TRIGGER_TREASHOLD;

                ComboActiveCharges = CurrentComboActiveCharges;
                ComboBar_EnergyBar.SetValueMax(COMBO_7_ACTIVE_CHARGES);
                ComboBar_EnergyBar.SetValueCurrent(COMBO_7_ACTIVE_CHARGES);
                ComboName_Text.text = Combo_7_Bonus_Name;
                ComboBonus_Text.text = "+" + Combo_7_Bonus_Percentage.ToString() + "%";
                ComboUI_GO.SetActive(true);
                ParticleSystem.MainModule main7 = ComboBonusParticle.main;
                main7.startColor = new ParticleSystem.MinMaxGradient(Combo_7_Color);
                ComboBonus_Text.color = Combo_7_Color;
                ComboName_Text.color = Combo_7_Color;
                ComboName_Text.color = Combo_7_Color;
                FastPoolManager.GetPool(1656, ComboGainedParticle, true).FastInstantiate(ComboGainedPlace_GO.transform);
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.MONSTER_COMBO);
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBO_GAINED, 1.5f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Makes at most one level change per call: the first branch whose threshold, level and rank
    /// tests all hold wins. With 12 trigger charges, rank 3 and level 0, one call picks level 1,
    /// and only a later call, on the next collection or trigger decay tick, reaches level 2, since
    /// level 1 then fails the "&lt; 1" test.
    /// </summary>
    private void CheckForComboState()
    {
        // Rank minimums rise with the level (1, 3, 5, 8, 10, 12, 14), so once a rank test fails
        // every later branch fails too, and a rank 0 player never reaches any level.
        if (ComboTriggerCharges >= COMBO_1_TRIGGER_TREASHOLD && ComboLevelActive < 1 && PlayerRank >= 1)
        {
            SetComboLevel(1);
        }
        else if (ComboTriggerCharges >= COMBO_2_TRIGGER_TREASHOLD && ComboLevelActive < 2 && PlayerRank >= 3)
        {
            SetComboLevel(2);
        }
        else if (ComboTriggerCharges >= COMBO_3_TRIGGER_TREASHOLD && ComboLevelActive < 3 && PlayerRank >= 5)
        {
            SetComboLevel(3);
        }
        else if (ComboTriggerCharges >= COMBO_4_TRIGGER_TREASHOLD && ComboLevelActive < 4 && PlayerRank >= 8)
        {
            SetComboLevel(4);
        }
        else if (ComboTriggerCharges >= COMBO_5_TRIGGER_TREASHOLD && ComboLevelActive < 5 && PlayerRank >= 10)
        {
            SetComboLevel(5);
        }
        else if (ComboTriggerCharges >= COMBO_6_TRIGGER_TREASHOLD && ComboLevelActive < 6 && PlayerRank >= 12)
        {
            SetComboLevel(6);
        }
        else if (ComboTriggerCharges >= COMBO_7_TRIGGER_TREASHOLD && ComboLevelActive < 7 && PlayerRank >= 14)
        {
            SetComboLevel(7);
        }
        else if (ComboLevelActive == 0)
        {
            // Reached only when no level was raised and the level is 0, as after the battle ends
            // or the meter runs out; with a level active and no promotion, this call changes
            // nothing.
            ComboActiveCharges = 0;
            ComboUI_GO.SetActive(false);
        }
    }
}

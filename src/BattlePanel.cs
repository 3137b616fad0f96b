/*
 * Battle screen panel that mirrors BattleManager's health state. While enabled it listens to
 * BattleManager's damage and health events, and it unsubscribes on disable. The player bar and
 * label are always re-read from BattleManager, while the enemy bar takes the values passed in the
 * events. Showing the panel sets the back button and sparkles and fills the bars, and the start of
 * its fade-out spawns the heroes.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class BattlePanel : MenuPanel
{
    public Button Back_Button;
    public UnityEngine.UI.Image AffinityFront_Image;
    public UnityEngine.UI.Image Portrait_Image;
    public EnergyBar EnemyHealthbar;
    public EnergyBar PlayerHealthbar;
    public GameObject SpecialEffect_Sparkles_GO;
    public DOTweenAnimation PlayeHitEffect;
    public Text PlayerHealthAmount_Text;

    public void PlayPlayerHitEffect()
    {
        PlayeHitEffect.DORestart();
    }

    /// <summary>
    /// These subscriptions need BattleManager.instance to exist when the panel is enabled;
    /// OnDisable removes each of them.
    /// </summary>
    public void OnEnable()
    {
        BattleManager.instance.OnDamageDoneToEnemy += TakeHealthToEnemy;
        BattleManager.instance.OnDamageDoneToPlayer += TakeHealthToPlayer;

        BattleManager.instance.OnPlayerCurrentHealthChanged += RefreshHealthBars;
        BattleManager.instance.OnPlayerMaxHealthChanged += RefreshHealthBars;

        BattleManager.instance.OnEnemyCurrentHealthChanged += RefreshEnemyHealthCurrent;
        BattleManager.instance.OnEnemyMaxHealthChanged += RefreshEnemyHealthMax;
    }

    public override void OnDisable()
    {
       
        base.OnDisable();

        // The check skips unsubscribing when the manager is already gone at the time the panel is
        // disabled.
        if (BattleManager.instance != null)
        {
            BattleManager.instance.OnDamageDoneToEnemy -= TakeHealthToEnemy;
            BattleManager.instance.OnDamageDoneToPlayer -= TakeHealthToPlayer;

            BattleManager.instance.OnPlayerCurrentHealthChanged -= RefreshHealthBars;
            BattleManager.instance.OnPlayerMaxHealthChanged -= RefreshHealthBars;

            BattleManager.instance.OnEnemyCurrentHealthChanged -= RefreshEnemyHealthCurrent;
            BattleManager.instance.OnEnemyMaxHealthChanged -= RefreshEnemyHealthMax;
        }
       
    }
    /// <summary>
    /// The amount passed in is ignored, and the player's bars are always read back from
    /// BattleManager. The max is set before the current value.
    /// </summary>
    private void RefreshHealthBars(ObscuredInt amount)
    {
        PlayerHealthbar.SetValueMax(BattleManager.instance.PlayerMaxHealth);
        PlayerHealthbar.SetValueCurrent(BattleManager.instance.PlayerCurrentHealth);

        PlayerHealthAmount_Text.text = BattleManager.instance.PlayerCurrentHealth.ToString(Utils.MyStringFormat);
    }

    // The enemy bar shows the whole wave's health, as BattleManager passes it.
    private void RefreshEnemyHealthMax(ObscuredInt amount)
    {
        EnemyHealthbar.SetValueMax(amount);
    }

    private void RefreshEnemyHealthCurrent(ObscuredInt amount)
    {
        EnemyHealthbar.SetValueCurrent(amount);
    }

    /// <summary>
    /// This handler is subscribed but empty; enemy bar changes arrive through the enemy health
    /// events instead.
    /// </summary>
    void TakeHealthToEnemy(ObscuredInt _amount, PlayerBattleCardUI _attacker, EnemyBattleCardUI _taget)
    {
    }
    /// <summary>
    /// Only the bar is updated here; the numeric label changes only through RefreshHealthBars.
    /// </summary>
    void TakeHealthToPlayer(ObscuredInt _amount)
    {
        PlayerHealthbar.SetValueCurrent(BattleManager.instance.PlayerCurrentHealth);
    }

    public override void ShowPanel(MenuPanel lastPanel)
    {
        // Tutorial missions disable the back button, and the sparkles show only when
        // IsCombatSimplified is 0.
        Back_Button.interactable = !BattleManager.instance.IsTutorialMission;
        SpecialEffect_Sparkles_GO.SetActive(GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.IsCombatSimplified == 0);
        // Setup runs before base.ShowPanel, so the bars already hold current values when the panel
        // appears.
        Setup();
        base.ShowPanel(lastPanel);
    }

    void Setup()
    {
        RefreshHealthBars(-1);
    }

    private void Update()
    {

    }


    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
        base.OnFadeOutStarted(panelWeFadeFrom);

        // The heroes are spawned when this panel starts fading out, after the base fade-out
        // handling.
        BattleManager.instance.SpawnHeroes();
    }

}

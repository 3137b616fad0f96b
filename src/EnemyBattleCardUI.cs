/*
 * Battle view of an enemy card. Whenever the card or its data changes, it gives the affinity
 * colour to both affinity images and to the health bar fill, and it swaps the portrait.
 * EnemyCardBattleBehavior sets health values through HealthBar, and PlayHitEffect replays the hit
 * tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBattleCardUI : HeroCardUI
{
    public EnemyCardBattleBehavior BattleBehaviour;

    public Image AffinityFront_Image;
    public Image AffinityDot_Image;
    public Image Portrait_Image;
    public EnergyBar HealthBar;
    public EnergyBarToolkit.FilledRendererUGUI HealthBarUI;
    public DG.Tweening.DOTweenAnimation HitAnim;

    public void OnEnable()
    {
      
    }

    public void OnDisable()
    {
        
    }

    protected override void OnCardChanged()
    {
        RefreshCardAppearience();
    }

    protected override void OnCardDataChanged()
    {
        RefreshCardAppearience();
    }

    /// <summary>
    /// Reads PlayerCard.CardDefinition and CardUIData, so it can run only once a card has been
    /// assigned.
    /// </summary>
    public void RefreshCardAppearience()
    {
        AffinityFront_Image.color = Utils.GetColorByToken(PlayerCard.CardDefinition.Affinity, true);
        AffinityDot_Image.color = Utils.GetColorByToken(PlayerCard.CardDefinition.Affinity, true);
        HealthBarUI.spriteBarColor = Utils.GetColorByToken(PlayerCard.CardDefinition.Affinity, true);
        Portrait_Image.sprite = PlayerCard.CardUIData.Portrait;
    }

    public void PlayHitEffect() {
        // Restarts only the tweens whose id is "hit" on this animation component.
        HitAnim.DORestartById("hit");
    }
}

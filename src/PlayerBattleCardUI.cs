/*
 * Battle view of a player hero card. Whenever the card or its data changes, it gives the affinity
 * colour to both affinity images and replaces the portrait, which requires a card to be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBattleCardUI : HeroCardUI
{
    public PlayerCardBattleBehavior BattleBehaviour;

    public Image AffinityFront_Image;
    public Image AffinityDot_Image;
    public Image Portrait_Image;
    public PlayerCardSpellBattleUI SpellButton;

    protected override void OnCardChanged()
    {
        RefreshCardAppearience();
    }

    protected override void OnCardDataChanged()
    {
        RefreshCardAppearience();
    }

    public void RefreshCardAppearience()
    {
        AffinityFront_Image.color = Utils.GetColorByToken(PlayerCard.CardDefinition.Affinity, true);
        AffinityDot_Image.color = Utils.GetColorByToken(PlayerCard.CardDefinition.Affinity, true);
       
        Portrait_Image.sprite = PlayerCard.CardUIData.Portrait;
    }
}

/*
 * Runs the XP bonus panel that shows a rolled bonus percentage and lets the player redraw it by
 * watching an ad or paying gems. Both paths call GameSparksManager.DrawFortuneFavorBonus for the
 * same card, with 0 for the ad draw and 1 for the gem draw. Show stores the card, starting exp and
 * first bonus, then displays that roll through GiveBonus. Each draw reply raises Bonus only if the
 * new roll is higher, adds the gained exp to BonusExp and replays the tween. The tween's start and
 * finish handlers lock and unlock the buttons, and BackClicked hides the panel and passes BonusExp
 * to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class FortuneFavorOffer : MonoBehaviour
{
    public Button WatchVideoAd_Button;
    public Button ReviveForGems_Button;
    public Button AcceptFate_Button;
    public Text ReDrawPrice_Text;
    public Text TotalBonusXP_Text;

    /// <summary>
    /// Highest bonus rolled so far; BonusExp sums the exp from the first roll and every redraw.
    /// </summary>
    ObscuredInt Bonus = 0;
    ObscuredInt BonusExp = 0;
    /// <summary>
    /// Latest roll, compared with Bonus when the tween finishes to decide whether the total label
    /// and effect update.
    /// </summary>
    ObscuredInt RolledBonusTemp = 0;
    string CardUID;

    Action<ObscuredInt> OnFortuneFavorResults;

    public GameObject BonusAddedEffectPrefab;
    public GameObject BonusAddedEffect_GO;

    public Text RolledFortuneBonus_Text;

    public DOTweenAnimation AddBonusEffect_Tween;

    public void Show(string cardUID, int expGained, int bonusAmount, Action<ObscuredInt> OnFortuneFavorResults)
    {
        BonusExp = expGained;
        CardUID = cardUID;
        this.OnFortuneFavorResults = OnFortuneFavorResults;
        // Bonus equals the first roll, so when its tween ends RolledBonusTemp >= Bonus holds and
        // the first bonus is always celebrated.
        Bonus = bonusAmount;

        this.gameObject.SetActive(true);
        // The total label stays at 0% until the tween finishes and BonusExpEffectFinieshed writes
        // Bonus into it.
        TotalBonusXP_Text.text = "0% XP BONUS";
        WatchVideoAd_Button.transform.parent.gameObject.SetActive(true);
        ReviveForGems_Button.transform.parent.gameObject.SetActive(true);
        // The ad button works only when an ad is ready; the gem button only when the gem balance
        // covers the redraw price.
        WatchVideoAd_Button.interactable = UnityEngine.Advertisements.Advertisement.IsReady();
        ReviveForGems_Button.interactable = GameInfoManager.instance.PlayerCurrecy.GetVCBalance(LegendaryGlobals.VC_TYPE.GEMS) >= GameInfoManager.instance.ServerDefinitions.FortuneFavorRedrawPrice;

        ReDrawPrice_Text.text = GameInfoManager.instance.ServerDefinitions.FortuneFavorRedrawPrice.ToString();

        GiveBonus(bonusAmount);
    }

    #region Ads
    public void WatchAdClicked()
    {
        // Disabled at once so the ad cannot be started again while it is showing.
        WatchVideoAd_Button.interactable = false;
        var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };
        UnityEngine.Advertisements.Advertisement.Show(options);
    }

    void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        if (result == UnityEngine.Advertisements.ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            // Argument 0 selects the ad draw; DrawFortuneForGemsClicked passes 1.
            GameSparksManager.instance.DrawFortuneFavorBonus(CardUID, 0, OnDrawFortuneFavorBonusForAd);
        }
        else if (result == UnityEngine.Advertisements.ShowResult.Skipped)
        {
            // A skipped ad gives no draw but lets the player try again.
            WatchVideoAd_Button.interactable = true;
            Debug.Log("Video was skipped - Do NOT reward the player");

        }
        else if (result == UnityEngine.Advertisements.ShowResult.Failed)
        {
            Debug.Log("Video failed to show");
            ImmortalUIManager.instance.NotificationPanel.Show("Not Video Ads available at the moment....", 3);
            // After a failure the ad button stays disabled until BonusExpEffectFinieshed re-checks
            // ad readiness.
            WatchVideoAd_Button.interactable = false;

        }
    }
    #endregion

    public void BackClicked()
    {
        this.gameObject.SetActive(false);

        if (OnFortuneFavorResults != null)
            OnFortuneFavorResults(BonusExp);
    }

    public void DrawFortuneForGemsClicked()
    {
        GameSparksManager.instance.DrawFortuneFavorBonus(CardUID, 1, OnDrawFortuneFavorBonusForGems);
    }

    void OnDrawFortuneFavorBonusForGems(ObscuredInt bonusAmount, ObscuredInt expGained)
    {
        // Gems are deducted locally only after the server reply, using the current redraw price.
        GameInfoManager.instance.PlayerCurrecy.SubVC(LegendaryGlobals.VC_TYPE.GEMS, GameInfoManager.instance.ServerDefinitions.FortuneFavorRedrawPrice);

        Debug.Log("Bonus ze fortuny je : " + bonusAmount.ToString() + "a ziskane exp :" +expGained.ToString());

        // Bonus keeps the maximum: with Bonus 20 and a redraw of 15, Bonus stays 20, the label
        // shows 15% and, because 15 < 20, the total label is not rewritten.
        if (bonusAmount > Bonus)
        {
            Bonus = bonusAmount;
        }

        BonusExp = BonusExp + expGained;
        GiveBonus(bonusAmount);

    }

    void OnDrawFortuneFavorBonusForAd(ObscuredInt bonusAmount, ObscuredInt expGained)
    {
        // Hides the ad option after one completed ad draw; Show makes it visible again.
        WatchVideoAd_Button.transform.parent.gameObject.SetActive(false);

        Debug.Log("Bonus ze fortuny je : " + bonusAmount.ToString() + "a ziskane exp :" + expGained.ToString());

        if (bonusAmount > Bonus)
        {
            Bonus = bonusAmount;
        }

        BonusExp = BonusExp + expGained;
        GiveBonus(bonusAmount);
    }

    void GiveBonus(int rolledBonusAmount)
    {
        RolledBonusTemp = rolledBonusAmount;
        RolledFortuneBonus_Text.text = rolledBonusAmount.ToString() + "%";
        // Restarting the tween triggers BonusExpEffectStarted and BonusExpEffectFinieshed around
        // the animation.
        AddBonusEffect_Tween.DORestart();


    }

    public void BonusExpEffectFinieshed()
    {
        // Balance and ad readiness are checked again because a gem draw may have lowered the
        // balance since Show.
        WatchVideoAd_Button.interactable = UnityEngine.Advertisements.Advertisement.IsReady();
        ReviveForGems_Button.interactable = GameInfoManager.instance.PlayerCurrecy.GetVCBalance(LegendaryGlobals.VC_TYPE.GEMS) >= GameInfoManager.instance.ServerDefinitions.FortuneFavorRedrawPrice;
        AcceptFate_Button.interactable = true;

        // The >= also covers a redraw that ties the current best.
        if (RolledBonusTemp >= Bonus)
        {
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.CARD_REWARD_SPAWNED);
            Utils.CreateGameObject(BonusAddedEffectPrefab, BonusAddedEffect_GO.transform, false, true);
            TotalBonusXP_Text.text = Bonus + "% XP BONUS";
        }



    }

    public void BonusExpEffectStarted()
    {
        // All three buttons stay locked while the roll animation plays.
        WatchVideoAd_Button.interactable = false;
        AcceptFate_Button.interactable = false;
        ReviveForGems_Button.interactable = false;
        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.FORTUNE_ROLLED);
    }



}

/*
 * Runs the revive offer panel shown when the player dies in a campaign or dungeon battle. Each
 * battle allows two separate revives: one by watching a rewarded video ad and one by paying gems.
 * The flags that track them live on BattleManager, so they survive when this panel is hidden and
 * shown again. Both paths set their flag first and then call RevivePlayer, which revives through
 * BattleManager and hides the panel. BackClicked gives up the offer and shows the defeat summary
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;

public class DeathReviveOffer : MonoBehaviour
{
    #region Public variables
    public UnityEngine.UI.Button WatchVideoAd_Button;
    public UnityEngine.UI.Button ReviveForGems_Button;
    public UnityEngine.UI.Text ReviveForAdPrice_Text;
    #endregion

    /// <summary>
    /// Refreshes the panel every time it opens. The ad option is hidden through its parent
    /// container once used, and the gem button is hidden once used.
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);

        WatchVideoAd_Button.interactable = true;
        // The button is enabled only if an ad is loaded right now. This second assignment
        // overrides the line above.
        WatchVideoAd_Button.interactable = Advertisement.IsReady();

        WatchVideoAd_Button.transform.parent.gameObject.SetActive(!BattleManager.instance.AlreadyRevivedForWatchAd);
        ReviveForGems_Button.gameObject.SetActive(!BattleManager.instance.AlreadyRevivedForGems);
        // The price shown is the server-defined gem cost, which is the same amount later deducted
        // in OnPayForCampaignDeathRevive.
        ReviveForAdPrice_Text.text = GameInfoManager.instance.ServerDefinitions.DeathReviveCampaignPrice.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// True only in campaign or dungeon battles while at least one of the two revives is still
    /// unused; any other battle origin gets no offer.
    /// </summary>
    public bool IsReviveOfferAvailable()
    {
        return (BattleManager.instance.BattleOrigin == SceneTransportData.BATTLE_ORIGIN.CAMPAIGN || BattleManager.instance.BattleOrigin == SceneTransportData.BATTLE_ORIGIN.DUNGEON) && !(BattleManager.instance.AlreadyRevivedForGems && BattleManager.instance.AlreadyRevivedForWatchAd);
    }

    /// <summary>
    /// Both buttons are locked until the ad reports a result, so the gem revive can't be started
    /// while the ad is playing.
    /// </summary>
    public void WatchAdClicked()
    {
        if (!BattleManager.instance.AlreadyRevivedForWatchAd)
        {
            // lock out other buttons
            ReviveForGems_Button.interactable = false;
            WatchVideoAd_Button.interactable = false;

            //Advertisement Code
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult; // Assign the function, which should be called when the ad is shown.
            Advertisement.Show(options); // Show the video ad.          
        }
    }

    /// <summary>
    /// The gem button is always re-enabled here. The ad button stays disabled after every outcome,
    /// so a skipped or failed ad can't be retried from this panel while it stays open.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        ReviveForGems_Button.interactable = true;

        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");

            // The flag is set before reviving so that reopening the panel hides the ad option.
            BattleManager.instance.AlreadyRevivedForWatchAd = true;
            
            RevivePlayer();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.Log("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.Log("Video failed to show");
           
            ImmortalUIManager.instance.NotificationPanel.Show("Video Ad failed to complete....", 3);

            WatchVideoAd_Button.interactable = false;
        }
    }

    public void BackClicked()
    {
        BattleManager.instance.ShowCampaignDefeatBattleSummary();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The gem purchase goes through the server. Nothing changes locally until the callback reports
    /// success.
    /// </summary>
    public void PlayGemsClicked()
    {
        if (!BattleManager.instance.AlreadyRevivedForGems)
        {
            GameSparksManager.instance.PayForCampaignDeathRevive(OnPayForCampaignDeathRevive);
        }
    }

    private void OnPayForCampaignDeathRevive(bool result)
    {
        if (result == true)
        {
            BattleManager.instance.AlreadyRevivedForGems = true;
            // On success the local gem balance is reduced by the same server-defined price that
            // was shown on the panel.
            GameInfoManager.instance.PlayerCurrecy.SubVC(LegendaryGlobals.VC_TYPE.GEMS, GameInfoManager.instance.ServerDefinitions.DeathReviveCampaignPrice);
            RevivePlayer();
        }
    }

    private void RevivePlayer()
    {
        BattleManager.instance.RevivePlayerFromDeath();
        this.gameObject.SetActive(false);
    }
}

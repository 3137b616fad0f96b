/*
 * Rate-me window that plays a sound, greets the player by name, tells the server which button was
 * pressed (1 for rate, 0 for close) and then claims the reward if it is not yet claimed. A claim
 * made through rate or close closes the window once the server answers. The separate claim button
 * only greys itself out and, on success, gives a GEMS item of 88.
 */
using UnityEngine;
using UnityEngine.UI;

using BrivaVia.Lantelin;

using CodeStage.AntiCheat.ObscuredTypes;

public class RateMeWindow : MonoBehaviour {

	public Button ClaimRewardButton;
	public Text ClaimButton_Text;

	private bool RewardClaimed;

	public Text RateMeTextMain;

	public void Start() {
		AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.RATE_ME_SHOWN);

		RateMeTextMain.text = Utils.GetLocalizedText("RateMe", "TextMain", GameInfoManager.instance.PlayerInfo.PlayerName);
	}

	public void RateMeClicked() {
		GameSparksManager.instance.RateMeButtonClicked(1, OnRateMeButtonClicked);
	}

	public void CloseClicked() {
		GameSparksManager.instance.RateMeButtonClicked(0, OnCloseButtonClicked);
	}

	private void OnRateMeButtonClicked() {
		GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RateMeRateButtonClicked = 1;

		// While the reward is unclaimed, the forced claim closes the window after the server
		// reply, so the store page opens right away while the claim is still pending.
		if (!RewardClaimed) {
			ClaimRewardClickedForced();

			RateMe.OpenRateMe();

		} else {
			RateMe.OpenRateMe();

			Destroy(gameObject);
		}
	}

	private void OnCloseButtonClicked() {
		if (!RewardClaimed) {
			ClaimRewardClickedForced();
		} else {
			Destroy(gameObject);
		}
	}

	public void ClaimRewardClicked() {
		GameSparksManager.instance.RateMeRewardClaim(OnClaimReward);
	}

	private void OnClaimReward(bool result) {
		// The button is disabled whatever the result, so a failed claim can't be retried from this
		// window.
		ClaimRewardButton.interactable = false;
		ClaimButton_Text.color = Color.gray;
		ClaimButton_Text.text = Utils.GetLocalizedText("RateMe", "RewardClaimed");

		if(result) {
			GameItems.GameItem gemsReward = new GameItems.GameItem("GEMS", 88);
			gemsReward.GiveContent(true, true, false, true);
			RewardClaimed = true;
			GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RateMeRewardClaimed = 1;
		}
	}

	private void ClaimRewardClickedForced() {
		GameSparksManager.instance.RateMeRewardClaim(OnClaimRewardForced);
	}

	private void OnClaimRewardForced(bool result) {
		OnClaimReward(result);
		Destroy(gameObject);
	}

}

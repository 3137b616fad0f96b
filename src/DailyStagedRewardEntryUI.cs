/*
 * Fills one row for a staged daily reward. Assigning DailyStagedReward calls Setup, which either
 * fills in the colours, progress bar, claim counts, expiry and portrait, or destroys the row when
 * the reward is not available. A claim goes through CollectReward, and its callback runs Setup
 * again, so after a claim the row either refreshes or removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using EnergyBarToolkit;

public class DailyStagedRewardEntryUI : MonoBehaviour {

	private DailyStagedRewards.DailyStagedReward dailyStagedReward;
	public DailyStagedRewards.DailyStagedReward DailyStagedReward
	{
		get
		{
			return dailyStagedReward;
		}
		set
		{
			dailyStagedReward = value;
			Setup();
		}
	}

	public Image Back_Image;
	public Text YourClaimsCount_Text;
	public Text MaxPossibleClaimsLeft_Text;
	public Text Title_Text;
	public Image Portrait_Image;
	public Button Claim_Button;
	public Text Claim_Text;
	public Text ExpiresIn_Text;

	public GameObject TimeToNextDay_GO;
	public EnergyBar StagesProgress_EnergyBar;
	public EnergyBarToolkit.RepeatedRendererUGUI ProgressBarUI;
	// Use this for initialization
	public void Setup()
	{
		// An unavailable reward is not shown at all: the else branch destroys this row's
		// GameObject.
		if(DailyStagedReward.IsAvailable())
		{
			Title_Text.text = Utils.GetLocalizedText("DailyStagedRewards", DailyStagedReward.Definition.DailyStagedRewardId.ToString());

			Color backColor = AssetManager.instance.DailyStagedRewardsManager.GetDailyStagedRewar(DailyStagedReward.DailyStagedRewardId).BackColor;
			Back_Image.color = backColor;	
			ProgressBarUI.spriteIcon.color = backColor;


			// The repeated renderer draws one icon per day of the duration, and the energy bar
			// uses the same day count as its maximum and claimed stages as its current value; 7
			// days with 3 claimed shows 3 of 7.
			ProgressBarUI.repeatCount = (int)dailyStagedReward.Definition.DurationDays;
			StagesProgress_EnergyBar.SetValueMax((int)dailyStagedReward.Definition.DurationDays);
			StagesProgress_EnergyBar.SetValueCurrent((int)dailyStagedReward.DayStagesClaimed);

			ExpiresIn_Text.text = Utils.GetLocalizedText("Term", "ExpiresIn", DailyStagedReward.EndsInDays());
			MaxPossibleClaimsLeft_Text.text = dailyStagedReward.Definition.DurationDays.ToString();
			YourClaimsCount_Text.text = dailyStagedReward.DayStagesClaimed.ToString();
			Portrait_Image.sprite = AssetManager.instance.DailyStagedRewardsManager.GetDailyStagedRewar(DailyStagedReward.DailyStagedRewardId).GetPortrait();

			// The claim label and the time-to-next-day element are mutually exclusive; only one
			// shows, depending on CanClaim.
			if(dailyStagedReward.CanClaim())
			{
				Claim_Button.interactable = true;
				Claim_Text.gameObject.SetActive(true);
				TimeToNextDay_GO.SetActive(false);
			}
			else
			{
				Claim_Button.interactable = false;				
				Claim_Text.gameObject.SetActive(false);
				TimeToNextDay_GO.SetActive(true);

			}
		}
		else
		{
			GameObject.Destroy(this.gameObject);
		}
	
	}
	public void ClaimButtonClicked()
	{
		DailyStagedReward.CollectReward(OnRewardClaimed);
	}
	/// <summary>
	/// Running Setup again updates the counts and button state, or removes the row if the reward
	/// has stopped being available.
	/// </summary>
	private void OnRewardClaimed()
	{
		Setup();
	}
}

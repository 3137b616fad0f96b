/*
 * Fills in a shop button for one reward pack whenever RewardPack is assigned. Event packs get a
 * badge whose particles take the pack's affinity colour. Packs with an end date get a countdown
 * that destroys the button when it runs out. Either way, the price alternates with that time
 * display. Clicking opens the pack info panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardPackButtonUI : MonoBehaviour {
	RewardPackDefinitions.RewardPackDefinition rewardPack;

	public RewardPackDefinitions.RewardPackDefinition RewardPack
	{
		get
		{
			return rewardPack;
		}
		set
		{
			 rewardPack = value;
			Setup();
		}
	}

	public GameObject TierBanner_GO;
	public SwapblinkObjects SwapBlink;
	public Image Portrait_Image;
	public Image Price_Image;
	public Text Title_Text;
	public Text Tier_Text;
	public Text Price_Text;
	public Image Banner_Image;
	public GameObject BackHighlight_GO;
	public GameObject ArrowkHighlight_GO;
	public GameObject PossibleOpenCount_GO;
	public Text PossibleOpenCount_Text;
	public TimeCountdownCounter EndTime_Countdown;

	public GameObject EventTime_GO;
	public GameObject Price_GO;

	public GameObject EventPackBadge_GO;
	public ParticleSystem EventPackBadgeParticle_GO;

	/// <summary>
	/// Reads the pack's current tier for the tier label, price and open count, so it must run again
	/// if that tier changes.
	/// </summary>
	void Setup()
	{
		Price_Image.sprite = AssetManager.instance.ImageManager.GetVCIcon(RewardPack.CurrencyType);
		// The price is always the first blink object, and at most one time display is added, so
		// reassigning the pack never stacks entries.
		SwapBlink.ObjectsToSwapblink.Clear();
		SwapBlink.ObjectsToSwapblink.Add(Price_GO);

		EventPackBadge_GO.SetActive(false);
		EventPackBadgeParticle_GO.gameObject.SetActive(false);

		// An event pack takes the event branch even when it also has an end date, so it never gets
		// the countdown.
		if (RewardPack.EventNumber != -1)
		{
			SwapBlink.ObjectsToSwapblink.Add(EventTime_GO);
			EventPackBadge_GO.SetActive(true);
			EventPackBadgeParticle_GO.gameObject.SetActive(true);
			var mainModule = EventPackBadgeParticle_GO.main;
			mainModule.startColor= new ParticleSystem.MinMaxGradient(Utils.GetColorByToken(RewardPack.Affinity, true));
			// Each child particle system is tinted the same as the parent badge, one level deep.
			for (int i = 0; i < EventPackBadgeParticle_GO.gameObject.transform.childCount; i++)
			{
				mainModule = EventPackBadgeParticle_GO.gameObject.transform.GetChild(i).GetComponent<ParticleSystem>().main;
				mainModule.startColor = new ParticleSystem.MinMaxGradient(Utils.GetColorByToken(RewardPack.Affinity, true));
			}
		}
		else if (RewardPack.EndDate != System.DateTime.MaxValue)
		{
			EndTime_Countdown.Time = RewardPack.EndDate;
			SwapBlink.ObjectsToSwapblink.Add(EndTime_Countdown.gameObject);
			// Unsubscribing first keeps a second Setup from registering the handler twice.
			EndTime_Countdown.OnTimerOver -= OnTimerOver;
			EndTime_Countdown.OnTimerOver += OnTimerOver;
		}

		// Blinking is on only when there is a time display to alternate with the price.
		SwapBlink.enabled = RewardPack.EventNumber != -1 || RewardPack.EndDate != System.DateTime.MaxValue;
		;

		TierBanner_GO.SetActive(RewardPack.IsMultiTierPack);
		Portrait_Image.sprite = RewardPack.RewardPackUI.Portrait_Image;
		Title_Text.text = Utils.GetLocalizedText("RewardPack", RewardPack.RewardPackId.ToString());
		
		if(RewardPack.IsMultiTierPack)
		{
			// The zero-based tier number plus one is passed to Utils.ToRoman, so tier 0 is shown
			// as tier 1.
			Tier_Text.text = "Tier "+Utils.ToRoman((int)RewardPack.GetCurrentTier().TierNumber+1);
		}
		else
		{
			Tier_Text.text = "Rewards";
		}
		
		Price_Text.text = RewardPack.GetCurrentTier().Price.ToString(Utils.MyStringFormat);

		// The whole price and blink display is hidden for free tiers.
		SwapBlink.gameObject.SetActive(RewardPack.GetCurrentTier().Price > 0);

		if (RewardPack.RewardPackUI.ShowPossibleOpenCount)
		{
			// Whole openings the balance can pay for, rounded down: a balance of 250 at a price of
			// 100 gives 2.
			int possibleOpenCount = Mathf.FloorToInt((float)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(RewardPack.CurrencyType) / (float)RewardPack.GetCurrentTier().Price);
			PossibleOpenCount_GO.SetActive(possibleOpenCount > 0);
			PossibleOpenCount_Text.text = possibleOpenCount.ToString();
		}
		else
		{
			PossibleOpenCount_GO.SetActive(false);
		}
		
	}


	private void OnDestroy()
	{
		EndTime_Countdown.OnTimerOver -= OnTimerOver;
	}

	void OnTimerOver()
	{
		Destroy(gameObject);
	}

	public void ButtonClicked()
	{
		ImmortalUIManager.instance.PackInfoPanel.Setup(RewardPack.RewardPackId);
		ImmortalUIManager.instance.PackInfoPanel.ShowPanel(ImmortalUIManager.instance.ActivePanel);
	}

	public void ShowHighlight(bool show, bool showArrowHighlight)
	{
		BackHighlight_GO.SetActive(show);
		// The arrow can show only while the back highlight does.
		ArrowkHighlight_GO.SetActive(show && showArrowHighlight);
	}
}

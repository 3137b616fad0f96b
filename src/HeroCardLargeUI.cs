/*
 * Shows a large, flippable view of one player card. It refreshes texts, portrait, affinity tint
 * and rarity stars once on Start and again whenever the base class reports that the card or its
 * data changed. A click plays a flip sound and then the flip or flip-back animation, depending on
 * which side is showing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HeroCardLargeUI : HeroCardUI
{
	public Animation FlipAnim;
	public GameObject Front_GO;
	public GameObject Back_GO;
	public Text Name_Text;
	public Text Power_Text;
	public Text Attack_Text;
	public Text Recovery_Text;
	public Text Health_Text;
	public Text Max_Level;
	public Text Level;
	public Image Portrait_Image;

	public bool IsFrontDisplayed = true;

	public List<Image> ImagesToColorBasedOnAffinity = new List<Image>();
	public List<GameObject> StarImages = new List<GameObject>();

	public void Start() {
		RefreshCardAppearience();
	}
	
	protected override void OnCardChanged(){
		RefreshCardAppearience();
	}

	protected override void OnCardDataChanged()
	{
		RefreshCardAppearience();
		Debug.Log("Data VELKE karty changed");
	}
	/// <summary>
	/// All stars and their parent slots are hidden first, so no star stays lit from a previously
	/// shown card. Then RarityMax slots are shown and the first Rarity stars lit: RarityMax 5 and
	/// Rarity 3 give five slots with three filled. StarImages must hold at least RarityMax entries.
	/// </summary>
	public void RefreshCardAppearience(bool IndicateIfCardIsInUse = false){
		foreach (GameObject obj in StarImages)
		{
			obj.SetActive(false);
			obj.transform.parent.gameObject.SetActive(false);
		}

		Name_Text.text = Utils.GetLocalizedText("CardsName", PlayerCard.CardDefinition.CardId.ToString(), null);
		Power_Text.text = PlayerCard.TotalPower.ToString();
		Attack_Text.text = PlayerCard.CardDefinition.Attack.ToString();
		Recovery_Text.text = PlayerCard.CardDefinition.Recovery.ToString();
		Health_Text.text = PlayerCard.CardDefinition.Health.ToString();
		Max_Level.text = PlayerCard.CardDefinition.RarityMax.ToString();
		Level.text = PlayerCard.Exp.ToString();
		Portrait_Image.sprite = PlayerCard.CardUIData.Portrait;

		Color AffinityColor = Utils.GetColorByToken(PlayerCard.CardDefinition.Affinity, true);
		foreach (Image img in ImagesToColorBasedOnAffinity){
			img.color = AffinityColor;
		}
		for (int i = 0; i < (int)PlayerCard.CardDefinition.RarityMax; i++){
			StarImages[i].transform.parent.gameObject.SetActive(true);
		}
		for (int i = 0; i < (int)PlayerCard.Rarity; i++){
			StarImages[i].SetActive(true);
		}
	}

	public void CardClicked() {
		AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.CARD_FLIP);		
		// The animation is chosen from the side shown before the click, and only then is the flag
		// flipped.
		if (IsFrontDisplayed) {
			FlipAnim.Play("CardFlipAnim");
		} else {
			FlipAnim.Play("CardFlipBackAnim");
		}
		IsFrontDisplayed = !IsFrontDisplayed;
	}
}

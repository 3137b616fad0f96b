/*
 * Single portrait tile: assigning PlayerPortrait sets its sprite and, depending on IsAvailable,
 * either full opacity with a live button or a fade to 0.42 alpha with the button disabled; clicks
 * report the portrait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PortraitEntryUI : MonoBehaviour {

	public Action<GameItemScriptable> OnPortraitClicked;

	public Image Portrait_Image;

	public bool IsAvailable;

	public Button TheButton;

	//PRIVATE
	private GameItemScriptable playerPortrait;

	public GameItemScriptable PlayerPortrait {
		get {
			return playerPortrait;
		}

		set {
			playerPortrait = value;
			Setup();
		}
	}

	public void ButtonClicked() {
		if(OnPortraitClicked != null) {
			OnPortraitClicked(PlayerPortrait);
		}
	}

	private void Setup() {
		Portrait_Image.sprite = PlayerPortrait.Portrait;

		if(IsAvailable) {
			Portrait_Image.color = new Color(1, 1, 1, 1.0f);
			TheButton.interactable = true;
		} else {
			Portrait_Image.color = new Color(1, 1, 1, 0.42f);
			TheButton.interactable = false;
		}
	}
}

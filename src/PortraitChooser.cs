/*
 * Portrait chooser that lists every portrait item, with owned ones first as clickable entries and
 * unowned ones after them greyed out. It then hands the picked portrait, or null on back, to the
 * callback and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PortraitChooser : MonoBehaviour {

	public GameObject PlayerPortraitEntryUI_Prefab;

	public GameObject PortraitList_GO;

	//PRIVATE

	private Action<GameItemScriptable> OnPlayerPortraitChoosen;

	private List<GameItemScriptable> NotObtained;

	//PUBLIC
	public void Show(Action<GameItemScriptable> OnPlayerPortraitChoosen) {
		//SETUP LOCAL DATA
		this.OnPlayerPortraitChoosen = OnPlayerPortraitChoosen;

		// Unowned portraits are gathered here during the first pass so they can be added after all
		// owned ones.
		NotObtained = new List<GameItemScriptable>();

		foreach(GameItemScriptable playerPortrait in AssetManager.instance.GameItemsManager.GameItemsList) {
			Debug.Log("ID:" + playerPortrait.ItemId);
			if (playerPortrait.Definition.ItemType == LegendaryGlobals.ITEM_TYPE.PORTRAIT) {
				if (GameInfoManager.instance.PlayerItems.HasItem(playerPortrait.Definition.ItemId)) {
					PortraitEntryUI _portrait = Utils.CreateGameObject<PortraitEntryUI>(PlayerPortraitEntryUI_Prefab, PortraitList_GO.transform, false);
					// IsAvailable is set before PlayerPortrait because the property setter runs
					// Setup, which reads it.
					_portrait.IsAvailable = true;
					_portrait.PlayerPortrait = playerPortrait;
					_portrait.OnPortraitClicked += PortraitSelected;
				} else {
					NotObtained.Add(playerPortrait);
				}
			}
		}

		foreach(GameItemScriptable playerPortrait in NotObtained) {
			PortraitEntryUI _portrait = Utils.CreateGameObject<PortraitEntryUI>(PlayerPortraitEntryUI_Prefab, PortraitList_GO.transform, false);
			_portrait.IsAvailable = false;
			// Unowned entries get no click handler, and their button is disabled anyway.
			_portrait.PlayerPortrait = playerPortrait;
		}

		// Forces a canvas update so the list layout reflects the new entries at once.
		Canvas.ForceUpdateCanvases();
	}

	private void PortraitSelected(GameItemScriptable _portrait) {
		if(OnPlayerPortraitChoosen != null) {
			OnPlayerPortraitChoosen(_portrait);
		}

		Destroy(gameObject);
	}

	public void BackButtonClicked() {
		PortraitSelected(null);
	}

}

/*
 * Reward card that reveals its item when clicked. It spawns a click particle, plays the click
 * animation and sound, and shakes the open-packs camera. It then spawns a generic reward UI
 * showing ItemInfo, hides the card image and invokes OnRewardOpened.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CardReward : MonoBehaviour {
	public GameObject Prefab_CardReward_Clicked_Particle;
	public GameObject GenericReward_Prefab;
	public Animation ClickAnim;
	public Image Card_Image;
	private GameItems.GameItem itemInfo;

	public GameItems.GameItem ItemInfo
	{
		get
		{
			return itemInfo;
		}
		set
		{
			itemInfo = value;
		}
	}

	public void Clicked()
	{
		Utils.CreateGameObject (Prefab_CardReward_Clicked_Particle, gameObject.transform, true);
		ClickAnim.Play ();
		AudioManager.instance.PlaySound (AudioManager.AUDIO_ID.CARD_DISCOVERED);

		ImmortalUIManager.instance.OpenPacksPanel.CameraShakeEffect.Shake ();
		// ItemInfo must be set before the click, because it is handed to the new reward UI.
		GenericRewardUI rewardUI = Utils.CreateGameObject<GenericRewardUI> (GenericReward_Prefab, gameObject.transform);
		rewardUI.Item = ItemInfo;
		Card_Image.gameObject.SetActive (false);
		// With no subscriber the callback is null, so it is skipped.
		if (OnRewardOpened != null)
		{
			OnRewardOpened ();
		}
	}
	/// <summary>
	/// Raised after each click, once the reward UI has been spawned.
	/// </summary>
	public System.Action OnRewardOpened;
}

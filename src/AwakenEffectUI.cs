/*
 * Popup that shows a card being awakened. Setup tints the particles to the card's affinity colour,
 * spawns a copy of the card and plays the flip animation and sound. ShowAwakenUpEffect then shows
 * the particles, raises the displayed copy's AwakenRank by one and enables closing. Clicking the
 * card or the close button destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AwakenEffectUI : MonoBehaviour
{
	public DOTweenAnimation ShowCardAnim;
	public ParticleSystem Particle;
	public HeroCardMediumUI SpawnedCard;
	public GameObject CardParentGO;
	public Button Close_Button;

	public void Setup(PlayerCards.PlayerCard _cardBefore)
	{
		//UI
		var main = Particle.main;
		// Tints the root particle system and then each direct child; every child is expected to
		// carry a ParticleSystem.
		main.startColor = new ParticleSystem.MinMaxGradient (Utils.GetColorByToken(_cardBefore.CardDefinition.Affinity));
		

		for(int i = 0;  i < Particle.gameObject.transform.childCount; i++)
		{
			 main = Particle.gameObject.transform.GetChild(i).GetComponent<ParticleSystem>().main;
			main.startColor = new ParticleSystem.MinMaxGradient (Utils.GetColorByToken(_cardBefore.CardDefinition.Affinity));
		}

		Debug.Log("Ok setupuju rarity gained!");
		SpawnedCard = Utils.CreateGameObject<HeroCardMediumUI> (AssetManager.instance.Prefab_HeroCardMediumUI, CardParentGO.transform);
		// A new PlayerCard is built from the earlier card's values, so the rank increase later
		// changes this displayed card and not _cardBefore.
		SpawnedCard.PlayerCard = new PlayerCards.PlayerCard (string.Empty, _cardBefore.CardDefinition.CardId.ToString (), (int)_cardBefore.Rarity, (int)_cardBefore.Exp,(int)_cardBefore.AwakenRank);
		// The card stays uninteractable until ShowAwakenUpEffect.
		SpawnedCard.SetCardAsUninteractable (true);
		SpawnedCard.OnCardClicked += CardClicked;
		ShowCardAnim.DORestart ();
		AudioManager.instance.PlaySound (AudioManager.AUDIO_ID.CARD_FLIP);

	}
	private void CardClicked(HeroCardUI card)
	{
		CloseButton_Clicked ();
	}
	public void CloseButton_Clicked()
	{
		AudioManager.instance.PlaySound (AudioManager.AUDIO_ID.BUTTON_TAP);
		Destroy (gameObject);
	}

	public void ShowAwakenUpEffect()
	{
		Particle.gameObject.SetActive (true);
		AudioManager.instance.PlaySound (AudioManager.AUDIO_ID.AWAKEN);
		// The display starts at the old rank and shows the new rank only from here.
		SpawnedCard.PlayerCard.AwakenRank+=1;
		Close_Button.interactable = true;
		SpawnedCard.SetCardAsUninteractable (false);
	}
}

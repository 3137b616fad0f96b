using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Popup for a rarity increase. Setup tints the particles to the card's affinity colour, spawns a
/// display card and plays the flip animation. ShowRarityUpEffect then shows the particles, raises
/// the displayed card's Rarity by one and enables closing. Clicking the card or the close button
/// destroys the popup.
/// </summary>
public class CardEvolveEffectUI : MonoBehaviour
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
		main.startColor = new ParticleSystem.MinMaxGradient (Utils.GetColorByToken(_cardBefore.CardDefinition.Affinity));


		// Only direct children are tinted, and each one must carry a ParticleSystem.
		for(int i = 0;  i < Particle.gameObject.transform.childCount; i++)
		{
			main = Particle.gameObject.transform.GetChild(i).GetComponent<ParticleSystem>().main;
			main.startColor = new ParticleSystem.MinMaxGradient (Utils.GetColorByToken(_cardBefore.CardDefinition.Affinity));
		}

		Debug.Log("Ok setupuju rarity gained!");
		SpawnedCard = Utils.CreateGameObject<HeroCardMediumUI> (AssetManager.instance.Prefab_HeroCardMediumUI, CardParentGO.transform);
		// The display copy is built with an awaken rank of 0, not the earlier card's rank.
		SpawnedCard.PlayerCard = new PlayerCards.PlayerCard (string.Empty, _cardBefore.CardDefinition.CardId.ToString (), (int)_cardBefore.Rarity, (int)_cardBefore.Exp,0);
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

	public void ShowRarityUpEffect()
	{
		Particle.gameObject.SetActive (true);
		AudioManager.instance.PlaySound (AudioManager.AUDIO_ID.RARITY_UP);
		// Changes only the separately built display card.
		SpawnedCard.PlayerCard.Rarity+=1;
		Close_Button.interactable = true;
		SpawnedCard.SetCardAsUninteractable (false);
	}
}

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Popup that animates a card's experience gain. Setup tints the particles, spawns a display copy
/// with its exp bar and works out a per-frame step. ShowRarityUpEffect sets ShowEffect, after which
/// Update adds the step to the copy's Exp every frame until it reaches OriginalExp + ExpGained.
/// Clicking the card or the close button destroys the popup.
/// </summary>
public class CardPowerUpEffectUI : MonoBehaviour
{
	public DOTweenAnimation ShowCardAnim;
	public ParticleSystem Particle;
	public HeroCardMediumUI SpawnedCard;
	public GameObject CardParentGO;
	public Button Close_Button;


	private int ExpDeltaStep;
	/// <summary>
	/// The gain is split into about this many frames.
	/// </summary>
	private const int NUMBER_OF_STEPS =10;

	private int ExpGained;
	private int OriginalExp;

	/// <summary>
	/// Stays false until ShowRarityUpEffect, so Update does nothing before then.
	/// </summary>
	private bool ShowEffect;

	private int expEfectTemp = 0;
	public void Update()
	{
		if(ShowEffect)
		{
			// Once the target is reached, the else branch logs every frame while ShowEffect stays
			// true.
			if(SpawnedCard.PlayerCard.Exp < OriginalExp+ExpGained)
			{

				Debug.Log("Effek pridava v tomhle stepu : "+ExpDeltaStep);
				expEfectTemp = SpawnedCard.PlayerCard.Exp + ExpDeltaStep;
				Debug.Log("Clkove expy karty tedy budou : "+ExpDeltaStep);

				// Clamps the last step. Example: 100 exp gaining 26 gives a step of
				// RoundToInt(2.6) = 3; after 8 frames Exp is 124, the next step would give 127, so
				// it is set to 126.
				if(expEfectTemp > OriginalExp+ExpGained)
				{
					expEfectTemp = OriginalExp+ExpGained;
					Debug.Log("Ups, prekrocili sme expy, vracim zpet a celkove expy karty budou : "+expEfectTemp);
				}
				SpawnedCard.PlayerCard.Exp = expEfectTemp;
				
			}
			else
			{
				Debug.Log("Effek skoncil a pridal celkove : "+SpawnedCard.PlayerCard.Exp.ToString());
			}
		}
	}
	public void Setup(PlayerCards.PlayerCard _cardBefore, int expGained)
	{
		//UI
		expEfectTemp = 0;
		var main = Particle.main;
		main.startColor = new ParticleSystem.MinMaxGradient (Utils.GetColorByToken(_cardBefore.CardDefinition.Affinity));


		for(int i = 0;  i < Particle.gameObject.transform.childCount; i++)
		{
			main = Particle.gameObject.transform.GetChild(i).GetComponent<ParticleSystem>().main;
			main.startColor = new ParticleSystem.MinMaxGradient (Utils.GetColorByToken(_cardBefore.CardDefinition.Affinity));
		}

		SpawnedCard = Utils.CreateGameObject<HeroCardMediumUI> (AssetManager.instance.Prefab_HeroCardMediumUI, CardParentGO.transform);
		SpawnedCard.PlayerCard = new PlayerCards.PlayerCard (string.Empty, _cardBefore.CardDefinition.CardId.ToString (), (int)_cardBefore.Rarity, (int)_cardBefore.Exp,(int)_cardBefore.AwakenRank);
		SpawnedCard.SetCardAsUninteractable (true);
		SpawnedCard.ShowExpBar (true);
		SpawnedCard.OnCardClicked += CardClicked;
		ShowCardAnim.DORestart ();
		AudioManager.instance.PlaySound (AudioManager.AUDIO_ID.CARD_FLIP);
		//Effect Settup

		OriginalExp = SpawnedCard.PlayerCard.Exp;
		// Max(1, …) keeps the step at least 1, so a gain of 4 (0.4 rounds to 0) still moves. A
		// gain of 0 or less never enters the add branch.
		ExpDeltaStep = Mathf.Max(1, Mathf.RoundToInt(expGained /(float)NUMBER_OF_STEPS));
		ExpGained = expGained;

		Debug.Log("PowerUp effekt mela puvodne expu: "+_cardBefore.Exp+" expu");
		Debug.Log("a diky powerupu ziksla : "+ExpGained+" expu");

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

	/// <summary>
	/// This method must be called for the exp animation to start.
	/// </summary>
	public void ShowRarityUpEffect()
	{
		Particle.gameObject.SetActive (true);
		AudioManager.instance.PlaySound (AudioManager.AUDIO_ID.POWER_UP);
		ShowEffect = true;
		Close_Button.interactable = true;
		SpawnedCard.SetCardAsUninteractable (false);
	}
}

/*
 * Evolution screen for one card. SetupPanel spawns the current card and a preview card one rarity
 * higher. ShowPanel, which must follow SetupPanel, shows the price and material rows. It enables
 * the button only when materials and gold both suffice, and in that case shows the tutorial
 * pointers. The server callback applies the spend locally, plays an effect, raises the card's
 * rarity and finishes the tutorial step. Going back marks the step failed if it is still
 * available, then reopens the card info panel.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class EvolvePanel : MenuPanel {

	public Button EvolveButton;
	public GameObject GenericReward_Evolve_Prefab;
	public GameObject EvolveMatsList_GO;
	public GameObject BeforeCardPlace_GO;
	public GameObject AfterCardPlace_GO;

	public HeroCardMediumUI Before_Card;
	public HeroCardMediumUI After_Card;
	public Text EvolvePrice_Text;

	/// <summary>
	/// Recomputed on every ShowPanel by comparing the gold balance with the price for the card's
	/// current rarity.
	/// </summary>
	public ObscuredBool HasEnoughGold = false;

	public GameObject TutorialArrow_GO;
	public GameObject TutorialHighlight_GO;
	public void SetupPanel(PlayerCards.PlayerCard cardToEvolve)
	{
		Debug.Log("SETTINg UP PANEL");
		Utils.DestroyAllChildren(BeforeCardPlace_GO.transform);
		Utils.DestroyAllChildren(AfterCardPlace_GO.transform);
		Before_Card =  Utils.CreateGameObject<HeroCardMediumUI>(AssetManager.instance.Prefab_HeroCardMediumUI, BeforeCardPlace_GO.transform, false);
		After_Card =   Utils.CreateGameObject<HeroCardMediumUI>(AssetManager.instance.Prefab_HeroCardMediumUI, AfterCardPlace_GO.transform, false);
		Before_Card.PlayerCard = cardToEvolve;
		// The preview card has an empty UID, the card's rarity plus one, the same exp and a final
		// argument of 0. It is for display only and is made uninteractable below.
		After_Card.PlayerCard = new PlayerCards.PlayerCard(string.Empty,cardToEvolve.CardId.ToString(),(int)cardToEvolve.Rarity + 1, (int)cardToEvolve.Exp,0);
		Before_Card.SetCardAsUninteractable(true);
		After_Card.SetCardAsUninteractable(true);
	}
	public void EvolveButtonClicked()
	{
		GameSparksManager.instance.EvolveCard(Before_Card.PlayerCard.CardUID, OnCardEvovled);
	}
	private void OnCardEvovled(bool result)
	{
		if(result)
		{
			// Price and materials are read for the current rarity before the rarity is raised
			// further down; raising it first would charge the next rarity's costs.
			GameInfoManager.instance.PlayerCurrecy.SubVC(LegendaryGlobals.VC_TYPE.GOLD, Before_Card.PlayerCard.CardDefinition.GetEvolveRequirementsForRarity((int)Before_Card.PlayerCard.Rarity).Price);
			foreach(GameItems.GameItem mat in Before_Card.PlayerCard.CardDefinition.GetEvolveRequirementsForRarity((int)Before_Card.PlayerCard.Rarity).Requirements)
			{
				GameItems.GameItem toSpend = GameInfoManager.instance.PlayerItems.GetItem(mat.ItemId);
				toSpend.Count = toSpend.Count - mat.Count;

			}
			// The effect is given the card before its rarity changes.
			CardEvolveEffectUI effect = Utils.CreateGameObject<CardEvolveEffectUI>(AssetManager.instance.EvolveEffectUIPrefab, ImmortalUIManager.instance.FrontContentParent.transform, false);
			effect.Setup(Before_Card.PlayerCard);
			Before_Card.PlayerCard.Rarity =  Before_Card.PlayerCard.Rarity + 1;
			if(TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_EVOLVE).IsAvailable)
			{
				TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_EVOLVE).MarkAsFinished();
			}
		}
		// Runs on failure as well. On success the tutorial step has already been marked finished
		// just above.
		BackButton_Clicked();
	}
	public override void ShowPanel(MenuPanel lastPanel)
	{
		Debug.Log("SHOWING PANEL");
		EvolvePrice_Text.text = Before_Card.PlayerCard.CardDefinition.GetEvolveRequirementsForRarity((int)Before_Card.PlayerCard.Rarity).Price.ToString(Utils.MyStringFormat);

		// For example, a price of 500 against 480 gold gives false, a red price label and a
		// disabled button.
		HasEnoughGold = Before_Card.PlayerCard.CardDefinition.GetEvolveRequirementsForRarity((int)Before_Card.PlayerCard.Rarity).Price <= GameInfoManager.instance.PlayerCurrecy.GetVCBalance(LegendaryGlobals.VC_TYPE.GOLD);
		if(HasEnoughGold)
		{
			EvolvePrice_Text.color = Color.white;
		}
		else
		{
			EvolvePrice_Text.color = Color.red;
		}
		EvolveButton.interactable = Before_Card.PlayerCard.HasEnoughMaterialsToEvolve() && HasEnoughGold;
		// Material rows are destroyed and rebuilt on every show, so they always match the current
		// rarity.
		Utils.DestroyAllChildren(EvolveMatsList_GO.transform);
		foreach(GameItems.GameItem mat in Before_Card.PlayerCard.CardDefinition.GetEvolveRequirementsForRarity((int)Before_Card.PlayerCard.Rarity).Requirements)
		{
			GenericRewardUI gameReward = Utils.CreateGameObject<GenericRewardUI>(GenericReward_Evolve_Prefab,EvolveMatsList_GO.transform, false);
			gameReward.Item = mat;

		}


		if(TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_EVOLVE).IsAvailable)
		{
			if( Before_Card.PlayerCard.HasEnoughMaterialsToEvolve() && HasEnoughGold)
			{
				TutorialArrow_GO.SetActive(true);
				TutorialHighlight_GO.SetActive(true);
			}
		}
		base.ShowPanel(lastPanel);
	}
	public override void BackButton_Clicked()
	{
		if(TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_EVOLVE).IsAvailable)
		{
			TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.FINISH_EVOLVE).MarkAsFailed();
		}
		// The card info panel is reset with this card, which after a successful evolve carries the
		// raised rarity.
		ImmortalUIManager.instance.CardInfoPanel.SetupPanel(Before_Card.PlayerCard);
		base.BackButton_Clicked();
	}
	public void EvolveHelp_Clicked()
	{
		AssetManager.instance.SpawnPromptWindow(null,Utils.GetLocalizedText(string.Empty,"Evolve_Help"));
	}
}

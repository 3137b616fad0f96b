/*
 * Shown when the card list is over capacity: it shows the card count in red against the maximum
 * and offers either the cards screen or a capacity increase bought through the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooManyHereoesWindow : MonoBehaviour {
	public Text Capacity_Text;

	public Text Description_Text;

	public void Show() {
		//SETUP LOCAL DATA
		Capacity_Text.text = "<color=\"red\">" + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Count + "</color>/" + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.GetMaxCardCapacity();
		Description_Text.text = Utils.GetLocalizedText("Term", "TooManyCardsDesc", GameInfoManager.instance.ServerDefinitions.CardCapacitySizeIncrement);
	}

	public void ManageTeamClicked() {
		BackButtonClicked();
		ImmortalUIManager.instance.CardsButton_Clicked();
	}

	public void IncreaseCapacityClicked() {
		GameSparksManager.instance.PurchaseIncreaseCardCapacity(OnIncreaseCapacityPurchased);
	}

	private void OnIncreaseCapacityPurchased(bool result) {
		if(result) {
			// On success, the gem price and the increment count are also updated in the local
			// player record.
			GameInfoManager.instance.PlayerCurrecy.SubVC(LegendaryGlobals.VC_TYPE.GEMS, GameInfoManager.instance.ServerDefinitions.CardCapacitySizeIncrementPrice);
			GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CardCapacityIncrementBought++;
			BackButtonClicked();

			ImmortalUIManager.instance.NotificationPanel.Show(Utils.GetLocalizedText("Term", "DeckSizeIncreased"), 3);
		} else {
			// Any failed result is reported as being at maximum capacity.
			ImmortalUIManager.instance.NotificationPanel.Show("You are at maximum capacity!", 3);
		}
	}

	public void BackButtonClicked() {
		Destroy(gameObject);
	}
}

/*
 * Drives the awaken screen: it previews the card one awaken rank higher, lets the player pick a
 * material card through the card list, and asks the server to awaken. SetupPanel must run before
 * ShowPanel, because ShowPanel checks the price that SetupPanel computes against the mana balance.
 * Local card, mana and inventory state change only after the server callback reports success.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class AwakenPanel : MenuPanel
{
    /// <summary>
    /// Base price step. The awaken price is (AwakenRank + 1) × rarity × 400.
    /// </summary>
    public const int MANA_PER_RARITY = 400;
    public Text AwakePrice_Text;
    public Button AwakenButton;
    public GameObject CardToAwakenPlace_GO;
    public GameObject CardToChoose_GO;
    public HeroCardMediumUI CardToAwaken_Card;
    public HeroCardMediumUI CardToChoose_Card;
    bool HasEnoughMana;
    bool IsThereAnyOtherCardForAwaken;
    ObscuredInt AwakenPrice = 0;
    PlayerCards.PlayerCard CardToAwake;
    public GameObject AwakenEffectUIPrefab;
    public Button ChooseCardButton;
    public Text Hint_Text;
    public Image AwakeButton_Image;

    public void HelpButtonClicked()
    {
        AssetManager.instance.SpawnPromptWindow(null,
            Utils.GetLocalizedText("InGame", "Awaken_Help"));
    }

    public void SetupPanel(PlayerCards.PlayerCard cardToAwake)
    {
        CardToAwake = cardToAwake;

        Debug.Log("SETTINg UP PANEL");
        //Reset panel
        Utils.DestroyAllChildren(CardToAwakenPlace_GO.transform);
        Utils.DestroyAllChildren(CardToChoose_GO.transform);
        // Example: rarity 5 at rank 0 costs 1 × 2000 = 2000 mana; at rank 2 it costs 3 × 2000 =
        // 6000.
        AwakenPrice = (CardToAwake.AwakenRank + 1) * ((int)CardToAwake.Rarity * MANA_PER_RARITY);

        CardToAwaken_Card = Utils.CreateGameObject<HeroCardMediumUI>(AssetManager.instance.Prefab_HeroCardMediumUI, CardToAwakenPlace_GO.transform, false);
        // The preview is a new PlayerCard built from the original's id, rarity, exp and rank, so
        // raising its rank later does not change CardToAwake.
        CardToAwaken_Card.PlayerCard = new PlayerCards.PlayerCard(string.Empty, CardToAwake.CardId.ToString(), (int)CardToAwake.Rarity, (int)CardToAwake.Exp, CardToAwake.AwakenRank);

        IsThereAnyOtherCardForAwaken = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.IsThereAnyOtherCardForAwaken(cardToAwake);

        CardToAwaken_Card.SetCardAsUninteractable(true);
        ChooseCardButton.interactable = IsThereAnyOtherCardForAwaken;

        //Set desc
        if(IsThereAnyOtherCardForAwaken == true)
            Hint_Text.text = Utils.GetLocalizedText("InGame", "Awaken_TapHint");
        else
            Hint_Text.text = Utils.GetLocalizedText("InGame", "Awaken_TapHintNoCard");

        // The awaken button stays disabled until a material card is chosen; the image alpha only
        // dims it when no material exists.
        AwakenButton.interactable = false;

        if (IsThereAnyOtherCardForAwaken == true)
            AwakeButton_Image.color = new Color(1, 1, 1, 1);
        else
            AwakeButton_Image.color = new Color(1, 1, 1, 0.3f);
    }

    /// <summary>
    /// Called with the material card the player picked. The rank cap of 5 matches the check on the
    /// card info panel's awaken button.
    /// </summary>
    public void AddCardToAwake(CardCell_Data _cardClicked)
    {
        CardToChoose_Card = Utils.CreateGameObject<HeroCardMediumUI>(AssetManager.instance.Prefab_HeroCardMediumUI, CardToChoose_GO.transform, false);
        CardToChoose_Card.PlayerCard = _cardClicked.PlayerCard;
        CardToChoose_Card.SetCardAsUninteractable(true);

        if (CardToAwaken_Card.PlayerCard.AwakenRank < 5)
        {
            // HasEnoughMana is only set in ShowPanel, so that call must have happened first.
            AwakenButton.interactable = HasEnoughMana && IsThereAnyOtherCardForAwaken;
            //Add ascension
            CardToAwaken_Card.PlayerCard.AwakenRank = CardToAwake.AwakenRank + 1;
            CardToAwaken_Card.RefreshCardAppearience();
        }
    }

    public void ChooseButtonClicked()
    {
        // Opens the card list in awaken mode, with this panel as the one to return to.
        MainMenuManager.instance.AllCardsWindow.SetupPanel(CardToAwake, AllCardsPanel.DISPLAY_TYPE.AWAKEN_CARD);
        MainMenuManager.instance.AllCardsWindow.ShowPanel(this);
        MainMenuManager.instance.MenuState = MainMenuManager.MENU_STATE.CHOOSING_CARD_TO_AWAKEN;
    }

    public void AwakeButtonClicked()
    {
        GameSparksManager.instance.AwakenCard(CardToAwake.CardUID, CardToChoose_Card.PlayerCard.CardUID, OnAwakenCard);
    }

    void OnAwakenCard(bool result)
    {
        // On success the local state follows the server: the rank goes up, the consumed card is
        // removed, and the price is taken from mana. On failure nothing changes, and the panel
        // closes either way.
        if (result == true)
        {
            CardToAwake.AwakenRank++;
            GameInfoManager.instance.RemoveCardFromPlayer(CardToChoose_Card.PlayerCard);
            GameInfoManager.instance.PlayerCurrecy.SubVC(LegendaryGlobals.VC_TYPE.MANA, AwakenPrice);

            Utils.CreateGameObject<AwakenEffectUI>(AwakenEffectUIPrefab, ImmortalUIManager.instance.FrontContentParent.transform, false).Setup(CardToAwake);
        }

        BackButton_Clicked();
    }

    public override void ShowPanel(MenuPanel lastPanel)
    {
        Debug.Log("SHOWING PANEL");

        HasEnoughMana = AwakenPrice <= GameInfoManager.instance.PlayerCurrecy.GetVCBalance(LegendaryGlobals.VC_TYPE.MANA);
        AwakePrice_Text.text = AwakenPrice.ToString(Utils.MyStringFormat);
        if (HasEnoughMana == true)
            AwakePrice_Text.color = Color.white;
        else
            AwakePrice_Text.color = Color.red;

        base.ShowPanel(lastPanel);
    }

    public override void BackButton_Clicked()
    {
        MainMenuManager.instance.MenuState = MainMenuManager.MENU_STATE.NORMAL;
        // Refreshes the card info panel with CardToAwake, so an awaken rank gained here shows
        // there.
        ImmortalUIManager.instance.CardInfoPanel.SetupPanel(CardToAwake);

        base.BackButton_Clicked();
    }
}

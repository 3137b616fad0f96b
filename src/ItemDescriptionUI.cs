/*
 * Detail card for one item that decides which actions (send, claim) are offered and carries them
 * out. Setup must run first: it stores the item and send context, toggles the buttons, fills the
 * localized texts and spawns a reward preview. Claiming asks whether to take one or all and asks
 * the server to consume that amount. When the server answers, the amount is subtracted locally and
 * the returned rewards are granted. Sending hands the item and context to the shared send panel.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemDescriptionUI : MonoBehaviour
{
    //Classes
    //Texts
    public Text Name_Loc;
    public Text Desc_Loc;
    public GameObject ItemPlace_GO;
    public GameObject SendButton_GO;
    public GameObject ClaimButton_GO;
    GenericRewardUI RewardUI;
    public GameObject GenericReward_Prefab;

    //Properties
    public SendItemsPanel.SEND_TYPE SendType;

    GameItems.GameItem Item;
    int AmountClaimed;

    //Methods
    //Other
    /// <param name="_item"></param>
    /// <param name="_sendType"></param>
    public void Setup(GameItems.GameItem _item, SendItemsPanel.SEND_TYPE _sendType)
    {
        Item = _item;

        SendType = _sendType;

        // In the guild treasury, sending needs a sendable item, guild membership and the rank
        // MEMBER or JUDGE. Claiming is never offered there.
        if (SendType == SendItemsPanel.SEND_TYPE.GUILD_TREASURY)
        {
            SendButton_GO.SetActive(Item.ItemDefinition.IsSendable
                && GameInfoManager.instance.PlayerInfo.IsInGuild
                && (GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(GameInfoManager.instance.PlayerInfo.PlayerID).Promotion == LegendaryGlobals.GUILD_PROMOTION.MEMBER
                   || GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(GameInfoManager.instance.PlayerInfo.PlayerID).Promotion == LegendaryGlobals.GUILD_PROMOTION.JUDGE));
            ClaimButton_GO.SetActive(false);
        }
        else if (SendType == SendItemsPanel.SEND_TYPE.PLAYER_INVENTORY)
        {
            // In the player inventory, sending needs a sendable item and guild membership.
            // Claiming needs a consumable item whose content lists at least one item.
            SendButton_GO.SetActive(Item.ItemDefinition.IsSendable && GameInfoManager.instance.PlayerInfo.IsInGuild);
            ClaimButton_GO.SetActive(Item.ItemDefinition.Content.Items.Count > 0 && Item.ItemDefinition.IsConsumable == true);
        }

        //Don't enable for drawing coupons
        if (Item.Count <= 0)
        {
            SendButton_GO.SetActive(false);
            ClaimButton_GO.SetActive(false);
        }


        //Get localized name
        Name_Loc.text = string.Format(I2.Loc.ScriptLocalization.Get("Items/" + Item.ItemDefinition.ItemId));

        //Get localized description
        Desc_Loc.text = string.Format(I2.Loc.ScriptLocalization.Get("ItemDescriptions/" + Item.ItemDefinition.ItemId));

        //Spawn reward
        RewardUI = Utils.CreateGameObject<GenericRewardUI>(GenericReward_Prefab, ItemPlace_GO.transform);
        RewardUI.Item = Item;

    }

    /// <summary>
    /// Closes us
    /// </summary>
    public void BackButtonClicked()
    {
        Destroy(gameObject);
    }

    public void ClaimButton_Clicked()
    {
        // Checked again at click time, since the count can drop after Setup, for example through
        // an earlier claim.
        if (Item.Count > 0)
        {
            AssetManager.instance.SpawnPromptAdvancedWindow(OnOptionChoosen,Utils.GetLocalizedText("Prompt", "ClaimOneOrMany"), Utils.GetLocalizedText("Term", "Claim"),Utils.GetLocalizedText("Term", "ClaimAll"),null);
        }
    }

    /// <param name="result"></param>
    void OnOptionChoosen(PromptWindowAdvanced.OPTION_CHOOSEN result)
    {
        switch (result)
        {
            case PromptWindowAdvanced.OPTION_CHOOSEN.FIRST_BUTTON:// first button aka YES
                {
                    // The amount is kept in a field because OnItemConsumed needs it to adjust the
                    // local count once the server answers.
                    AmountClaimed = 1;
                    GameSparksManager.instance.ConsumeItem(Item.ItemId, AmountClaimed, OnItemConsumed);
                    break;
                }
            case PromptWindowAdvanced.OPTION_CHOOSEN.SECOND_BUTTON:
                {
                    // "Claim all" consumes the whole count as it stands when the option is picked.
                    AmountClaimed = (int)Item.Count;
                    GameSparksManager.instance.ConsumeItem(Item.ItemId, AmountClaimed, OnItemConsumed);
                    break;
                }
            default:
                {
                    break;
                }

        }
    }

    /// <param name="_rewards"></param>
    void OnItemConsumed(GameItems _rewards)
    {
        //Remove Items from player
        Item.Count -= AmountClaimed;

        _rewards.GiveContent(true, false, true, true);

        //Destroy if empty
        if (Item.Count<= 0)
        {
          
            BackButtonClicked();
        }
    }

    public void SendButon_Clicked()
    {
        // The send panel gets the same item and context. The panel it returns to follows the send
        // type, and any other send type leaves it unshown.
        MainMenuManager.instance.SendItemsWindow.Setup(Item, SendType);

        if (SendType == SendItemsPanel.SEND_TYPE.PLAYER_INVENTORY)
        {
            MainMenuManager.instance.SendItemsWindow.ShowPanel(MainMenuManager.instance.InventoryWindow);
        }
        else if (SendType == SendItemsPanel.SEND_TYPE.GUILD_TREASURY)
        {
            MainMenuManager.instance.SendItemsWindow.ShowPanel(MainMenuManager.instance.GuildTreasuryPanel);
        }
    }
}

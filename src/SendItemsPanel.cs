/*
 * Lets the player share out one item among guild members, either to their inventories or into the
 * guild treasury. Each click on a member takes one from the displayed remaining count and adds one
 * to that member's entry in SendItemsData. Send submits the entries, and a success subtracts the
 * sent amount from the item and backs out. Setup must run before ShowPanel, because the member
 * list is filtered by the SendType that Setup stores.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SendItemsPanel : MenuPanel
{

	public enum SEND_TYPE
	{
		PLAYER_INVENTORY,
		GUILD_TREASURY,

	}


	public GameObject PromotionTitle_Prefab;
	public GameObject GuildmemberEntry_Prefab;
	public GameObject Guildmembers_List_GO;
	GenericRewardUI ItemUI;

	public GameObject ItemToSendPlace_GO;
	public GameObject ItemToSendPrefab;
	
	ObscuredString GuildID;
	public Button Send_Button;
	public GameObject Content_GO;

	Text tmpText;

	SEND_TYPE SendType = SEND_TYPE.PLAYER_INVENTORY;

	SendItemsToPlayersJSON SendItemsData = new SendItemsToPlayersJSON();


	/// <summary>
	/// Does nothing until at least one member has been given an item.
	/// </summary>
	public void SendButton_Clicked()
	{ 
		if (SendItemsData.entries.Count > 0)
		{
			if (SendType == SEND_TYPE.PLAYER_INVENTORY) 
			{
				GameSparksManager.instance.SendItems(SendItemsData, OnSendItems);
			}
			else if (SendType == SEND_TYPE.GUILD_TREASURY)
			{
				GameSparksManager.instance.SendItemsGuildTreasury(SendItemsData, OnSendTreasuryItems);
			}
		}

	}

	/// <summary>
	/// On a false result nothing changes and the panel stays open with its selections.
	/// </summary>
	void OnSendTreasuryItems(bool result, int amountSent)
	{
		if (result)
		{
			Debug.Log("Wow, you sent: " + amountSent.ToString() + " of " + ItemUI.Item.ItemDefinition.ItemId.ToString());
			ImmortalUIManager.instance.NotificationPanel.Show("Guild Treasury items sent!", 3);
			ItemUI.Item.Count -= amountSent;
			BackButton_Clicked();
		}
	}

	void OnSendItems(bool result, int amountSent)
	{
		if (result)
		{
			Debug.Log("Wow, you sent: "+amountSent.ToString() +" of "+ItemUI.Item.ItemDefinition.ItemId.ToString());
			ImmortalUIManager.instance.NotificationPanel.Show("Items Sent!", 3);
			ItemUI.Item.Count -= amountSent;
			BackButton_Clicked();
		}
	}

	



	/// <summary>
	/// A fresh SendItemsData drops any selections from an earlier opening.
	/// </summary>
	public override void ShowPanel(MenuPanel lastPanel)
	{
		
		SendItemsData = new SendItemsToPlayersJSON();
		SpawnGuildmembers(GameInfoManager.instance.PlayerInfo.GuildInfo);
		base.ShowPanel(lastPanel);
	}


	public override void HidePanel()
	{
		
		base.HidePanel();
	}

	public void Setup(GameItems.GameItem _itemToSend, SEND_TYPE _sendType)
	{
		SendType = _sendType;
		// Sending stays disabled until the first member click.
		Send_Button.interactable = false;
		// The item shown by an earlier send goes first.
		Utils.DestroyAllChildren(ItemToSendPlace_GO.transform);
		ItemUI = Utils.CreateGameObject<GenericRewardUI>(ItemToSendPrefab, ItemToSendPlace_GO.transform);
		ItemUI.Item = _itemToSend;
	}


	/// <summary>
	/// Adds a localized title for each promotion, then that promotion's members, and removes the
	/// title if no member matched. Sending to inventories skips the player's own entry, while
	/// treasury sends list every member.
	/// </summary>
	public void SpawnGuildmembers(GuildInfo _guildInfo)
	{
		Utils.DestroyAllChildren(Guildmembers_List_GO.transform);
		GuildID = _guildInfo.GuildID;
		bool promotionIsEmpty = true;
		foreach (LegendaryGlobals.GUILD_PROMOTION promo in Utils.GetEnumValues<LegendaryGlobals.GUILD_PROMOTION>())
		{
			promotionIsEmpty = true;
			PromotionTitle newTitle = Utils.CreateGameObject<PromotionTitle>(PromotionTitle_Prefab, Guildmembers_List_GO.transform);
			newTitle.TitleName = Utils.GetLocalizedText("GuildPromotion", promo.ToString());
			foreach (GuildmemberInfo gMemberInfo in _guildInfo.Members)
			{

				if (SendType == SEND_TYPE.PLAYER_INVENTORY)
				{
					if (gMemberInfo.Promotion == promo && gMemberInfo.PlayerID != GameInfoManager.instance.PlayerInfo.PlayerID)
					{
						GuildmemberEntryUI newEntry = Utils.CreateGameObject<GuildmemberEntryUI>(GuildmemberEntry_Prefab, Guildmembers_List_GO.transform);
						newEntry.GuildmemberInfo = gMemberInfo;
						promotionIsEmpty = false;
						newEntry.OnButtonClicked = OnGuildMemberButtonClicked;
					}
				}
				else if (SendType == SEND_TYPE.GUILD_TREASURY)
				{
					if (gMemberInfo.Promotion == promo)
					{
						GuildmemberEntryUI newEntry = Utils.CreateGameObject<GuildmemberEntryUI>(GuildmemberEntry_Prefab, Guildmembers_List_GO.transform);
						newEntry.GuildmemberInfo = gMemberInfo;
						promotionIsEmpty = false;
						newEntry.OnButtonClicked = OnGuildMemberButtonClicked;
					}
				}

			}
			if (promotionIsEmpty)
			{
				Destroy(newTitle.gameObject);
			}
		}
	}

	void OnGuildMemberButtonClicked(GuildmemberEntryUI entry)
	{
		// The displayed amount text is the running remaining count, read back with thousands
		// separators allowed. For example, "3" becomes "2" after one click. At zero, clicks are
		// ignored.
		int numberOfItemsLeft = int.Parse(ItemUI.Reward_Amount_Text.text, System.Globalization.NumberStyles.Number);
		if (numberOfItemsLeft > 0)
		{
			Send_Button.interactable = true;
			numberOfItemsLeft--;
			ItemUI.Reward_Amount_Text.text = numberOfItemsLeft.ToString(Utils.MyStringFormat);

			SendItemsData.IncreasePlayerSendAmount(entry.GuildmemberInfo.PlayerID,ItemUI.Item.ItemId.ToString());
	
			entry.AddCount();
		}
	}


	public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
	{
		// Forces the content layout to rebuild before the fade-out proceeds.
		LayoutRebuilder.ForceRebuildLayoutImmediate(Content_GO.GetComponent<RectTransform>());
		base.OnFadeOutStarted(panelWeFadeFrom);
	}

}

/// <summary>
/// Collects one entry per receiving player for a send request.
/// </summary>
public class SendItemsToPlayersJSON
{
	public List<EntryJSON> entries = new List<EntryJSON>();

	public class EntryJSON
	{
		public string playerId;
		public string itemId;
		public string type;
		public int count;
		public string who;
		public string whoId;
		public string description;
		public long when;
		public bool displaySendBack = true;
		/// <summary>
		/// Stamps the entry with the sender's name and ID, the current server soft time in
		/// milliseconds, and the item type from the item's definition.
		/// </summary>
		public EntryJSON( int _count,string _playerId, string _itemId)
		{
			description = string.Empty;
			Debug.Log("TIME: " + Utils.GetMilisecondsFromUTCDateTime(GameInfoManager.instance.ServerTime.GetSoftTime()).ToString());
			Debug.Log("TIME_long: " + System.Convert.ToInt64(Utils.GetMilisecondsFromUTCDateTime(GameInfoManager.instance.ServerTime.GetSoftTime())).ToString());
			when = System.Convert.ToInt64( Utils.GetMilisecondsFromUTCDateTime(GameInfoManager.instance.ServerTime.GetSoftTime()));
			who = GameInfoManager.instance.PlayerInfo.PlayerName;
			whoId = GameInfoManager.instance.PlayerInfo.PlayerID;
			count = _count;
			playerId = _playerId;
			itemId = _itemId;
			type = GameInfoManager.instance.ItemDefinitions.GetItemDefinition(_itemId).ItemType.ToString();
		}
	}


	/// <summary>
	/// Entries are matched by playerId alone. itemID is used only when a new entry is created. Two
	/// clicks on the same member give one entry with count 2.
	/// </summary>
	public  void IncreasePlayerSendAmount( string playerID, string itemID, int amount = 1)
	{
		bool playerExists = false;
		for (int i = 0; i < entries.Count; i++)
		{
			if (entries[i].playerId == playerID)
			{
				entries[i].count += amount;
				playerExists = true;
			}
		}
		if (!playerExists)
		{
			entries.Add(new EntryJSON(amount, playerID, itemID));
		}
	}
}

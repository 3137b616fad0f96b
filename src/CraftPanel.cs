/*
 * Shows the recipe for one craftable item and asks the server to craft it. SetupPanel fills in the
 * item, gold price, title and one row per required material. ShowPanel then enables the button
 * from HasEnoughToCraft. The server callback applies the spend locally and closes the panel.
 * SetupPanel must run before ShowPanel, because ShowPanel reads CraftedItem.Item.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftPanel : MenuPanel {

	public Button CraftButton;
	public GameObject CraftItemsRequirements_Prefab;
	public GameObject CraftMatsList_GO;
	public GenericRewardUI CraftedItem;
	public Text Title_Text;
	public Text CraftHint_Text;
	public Text CraftPrice_Text;

	public void SetupPanel(GameItems.GameItem _itemToCraft)
	{
		CraftedItem.Item = _itemToCraft;
		// Removes material rows left over from the previous item, so rows do not pile up across
		// calls.
		Utils.DestroyAllChildren(CraftMatsList_GO.transform);

		// Hides the button's container when the item has neither a gold price nor any materials,
		// for example price 0 with an empty material list.
		CraftButton.transform.parent.gameObject.SetActive(CraftedItem.Item.ItemDefinition.CraftPrice>0 ||CraftedItem.Item.ItemDefinition.CraftMaterials.Items.Count>0);
		CraftPrice_Text.text = CraftedItem.Item.ItemDefinition.CraftPrice.ToString(Utils.MyStringFormat);
		Title_Text.text = CraftedItem.Item.ItemDefinition.ItemName;

		foreach(GameItems.GameItem mat in _itemToCraft.ItemDefinition.CraftMaterials.Items)
		{
			GenericRewardUI gameReward = Utils.CreateGameObject<GenericRewardUI>(CraftItemsRequirements_Prefab, CraftMatsList_GO.transform, false);
			gameReward.Item = mat;

		}
	}

	public void CraftButtonClicked()
	{
		GameSparksManager.instance.CraftItem(CraftedItem.Item.ItemId, OnItemCrafted);
	}
	private void OnItemCrafted(bool result, LegendaryGlobals.ITEM_ID itemId)
	{
		if(result)
		{

			// On success the local inventory is changed to match the server: each material count
			// drops by its recipe amount, the crafted item gains one, and the craft price is taken
			// from gold.
			foreach(GameItems.GameItem mat in CraftedItem.Item.ItemDefinition.CraftMaterials.Items)
			{
				GameItems.GameItem toSpend = GameInfoManager.instance.PlayerItems.GetItem(mat.ItemId);
				toSpend.Count = toSpend.Count - mat.Count;

			}
			GameInfoManager.instance.PlayerItems.GetItem(CraftedItem.Item.ItemId).Count += 1;
			GameInfoManager.instance.PlayerCurrecy.SubVC(LegendaryGlobals.VC_TYPE.GOLD, CraftedItem.Item.ItemDefinition.CraftPrice);
		}
		// Runs whether or not crafting succeeded, so the panel closes in both cases.
		BackButton_Clicked();
	}


	public override void ShowPanel(MenuPanel lastPanel)
	{
		CraftButton.interactable = CraftedItem.Item.HasEnoughToCraft();
		base.ShowPanel(lastPanel);
	}
	public override void BackButton_Clicked()
	{
		base.BackButton_Clicked();
	}

}

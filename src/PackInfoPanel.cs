using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one reward pack: its current tier, price, featured reward and possible rewards, and the
/// button that opens it in the OpenPacksPanel.
/// </summary>
public class PackInfoPanel : MenuPanel
{
    public Text Title_Text;
    public Text Tier_Text;
    public Text Price_Text;
    public Image Portrait_Image;
    public Image Price_Image;
    public Button Open_Button;
    public GameObject GuaranteedRewards_GO;
    public GameObject RandomRewards_GO;
    public GameObject Reward_Prefab;
    public RewardTeaser RewardTeaser;

    LegendaryGlobals.REWARD_PACK_ID PackId;

    public void Setup(LegendaryGlobals.REWARD_PACK_ID rewardPackId)
    {
        PackId = rewardPackId;
        Refresh();
    }

    /// <summary>
    /// Refreshed again on return from opening, since the tier and balance may have changed.
    /// </summary>
    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
        Refresh();
        base.OnFadeOutStarted(panelWeFadeFrom);
    }

    void Refresh()
    {
        RewardPackDefinitions.RewardPackDefinition pack = GameInfoManager.instance.RewardPackDefinitions.GetRewardDefinition(PackId);
        RewardPackDefinitions.RewardPackTier tier = pack.GetCurrentTier();

        Title_Text.text = Utils.GetLocalizedText("RewardPack", PackId.ToString());
        Tier_Text.text = pack.IsMultiTierPack ? "Tier " + Utils.ToRoman((int)tier.TierNumber + 1) : "Rewards";
        Price_Text.text = tier.Price.ToString(Utils.MyStringFormat);
        Price_Image.sprite = AssetManager.instance.ImageManager.GetVCIcon(pack.CurrencyType);
        Portrait_Image.sprite = pack.RewardPackUI.Portrait_Image;

        // The tier may feature its first guaranteed reward instead of the pack's teaser; only
        // RandomRewardsToShow of the random rewards are listed.
        Utils.DestroyAllChildren(RewardTeaser.FeaturedRewardPlace.transform);
        RewardTeaser.Setup(tier.FeatureFirstGuarateedCard ? tier.RewardsGuaranteed[0] : pack.TeaserReward);
        Utils.DestroyAllChildren(GuaranteedRewards_GO.transform);
        foreach (GameItems.GameItem item in tier.RewardsGuaranteed)
            Utils.CreateGameObject<GenericRewardUI>(Reward_Prefab, GuaranteedRewards_GO.transform).Item = item;
        Utils.DestroyAllChildren(RandomRewards_GO.transform);
        foreach (GameItems.GameItem item in tier.RewardsRandom.Take(tier.RandomRewardsToShow))
            Utils.CreateGameObject<GenericRewardUI>(Reward_Prefab, RandomRewards_GO.transform).Item = item;

        Open_Button.interactable = pack.IsPackAvailable;
    }

    public void OpenButton_Clicked()
    {
        RewardPackDefinitions.RewardPackDefinition pack = GameInfoManager.instance.RewardPackDefinitions.GetRewardDefinition(PackId);
        if (!pack.IsPackAvailable)
            return;
        if (GameInfoManager.instance.PlayerCurrecy.GetVCBalance(pack.CurrencyType) < pack.GetCurrentTier().Price)
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Not enough ressources!", 3);
            return;
        }

        ImmortalUIManager.instance.OpenPacksPanel.Setup(PackId);
        ImmortalUIManager.instance.OpenPacksPanel.ShowPanel(this);
    }
}

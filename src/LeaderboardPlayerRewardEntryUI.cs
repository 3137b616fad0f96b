/*
 * Renders the title row for one leaderboard reward bracket. It shows the rank range, a localized
 * group label with a roman-numeral part, a banner color and, for world leaderboards, the league
 * icon. Setup takes the bracket definition and maps its RankMin to a group. ButtonClicked opens
 * the shared rewards panel configured for the bracket's leaderboard type, and HideRewardsButton
 * lets a caller switch that click path off.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;

public class LeaderboardPlayerRewardEntryUI : MonoBehaviour
{
    public Text RankingGroup_Loc;
    public Text RankingGroupPartNumber_Text;
    public Text Rank_Text;
    public Image Banner_Image;
    public Image Reward_Image;
    public Image League_Image;
    public Button Reward_Button;


    /// <summary>
    /// Stored by Setup and read again by ButtonClicked, so Setup must run before the button is
    /// used.
    /// </summary>
    LeaderboardEventRewardsDefinitions.EventRewardDefiniton RewardDef;

    /// <summary>
    /// Hides the reward icon and disables the button, so this row can no longer open the rewards
    /// panel.
    /// </summary>
    public void HideRewardsButton()
    {
        Reward_Image.gameObject.SetActive(false);
        Reward_Button.interactable = false;
    }

    public void Setup(LeaderboardEventRewardsDefinitions.EventRewardDefiniton rewardDef)
    {
        RewardDef = rewardDef;

        Debug.Log("RewardDef.LeaderboardType: " + RewardDef.LeaderboardType.ToString() + "RankMin:" + rewardDef.RankMin.ToString() + " RankMax:" + rewardDef.RankMax.ToString());

        // Only world brackets set the league sprite. For other types, League_Image keeps whatever
        // sprite it already had.
        if (RewardDef.LeaderboardType == LegendaryGlobals.LEADERBOARD_TYPE.WORLD)
        {
            League_Image.sprite = AssetManager.instance.ImageManager.GetLeague(RewardDef.League);
        }
        // Rank text: a single rank gives "#3", an open-ended bracket whose RankMax is int.MaxValue
        // gives "#101+", and any other range gives "#6-#10".
        if(rewardDef.RankMin == rewardDef.RankMax)
        {
            Rank_Text.text = "#" + rewardDef.RankMin.ToString();
        }
        else  if (rewardDef.RankMax == int.MaxValue)
        {
            Rank_Text.text = "#" + rewardDef.RankMin.ToString() + "+";
        }
        else
        {
            Rank_Text.text = "#" + rewardDef.RankMin.ToString() + "-#" + rewardDef.RankMax.ToString();
        }            

        // Each of the first five ranks gets its own label with no part number. Rank 1 alone has a
        // red banner, and ranks 2 to 5 are blue.
        if (rewardDef.RankMin == 1)
        {
            // Labels come from localization terms and are upper-cased after lookup.
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_1stPlace").ToUpper();
            RankingGroupPartNumber_Text.text = string.Empty;
            Banner_Image.color = Color.red;
        }
        else if (rewardDef.RankMin == 2)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_2ndPlace").ToUpper();
            RankingGroupPartNumber_Text.text = string.Empty;
            Banner_Image.color = Color.blue;
        }
        else if (rewardDef.RankMin == 3)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_3rdPlace").ToUpper();
            RankingGroupPartNumber_Text.text = string.Empty;
            Banner_Image.color = Color.blue;
        }
        else if (rewardDef.RankMin == 4)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_4thPlace").ToUpper();
            RankingGroupPartNumber_Text.text = string.Empty;
            Banner_Image.color = Color.blue;
        }
        else if (rewardDef.RankMin == 5)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_5thPlace").ToUpper();
            RankingGroupPartNumber_Text.text = string.Empty;
            Banner_Image.color = Color.blue;
        }
        else if (rewardDef.RankMin > 5 && rewardDef.RankMin < 11)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "I";
            Banner_Image.color = Color.yellow;
        }
        else if (rewardDef.RankMin > 10 && rewardDef.RankMin < 16)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "II";
            Banner_Image.color = Color.yellow;
        }
        else if (rewardDef.RankMin > 15 && rewardDef.RankMin < 21)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "III";
            Banner_Image.color = Color.yellow;
        }
        else if (rewardDef.RankMin > 20 && rewardDef.RankMin < 26)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "IV";
            Banner_Image.color = Color.yellow;
        }
        else if (rewardDef.RankMin > 25 && rewardDef.RankMin < 31)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "V";
            Banner_Image.color = Color.yellow;
        }
        else if (rewardDef.RankMin > 30 && rewardDef.RankMin < 36)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "I";
            Banner_Image.color = Color.gray;
        }
        else if (rewardDef.RankMin > 35 && rewardDef.RankMin < 41)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "II";
            Banner_Image.color = Color.gray;
        }
        else if (rewardDef.RankMin > 40 && rewardDef.RankMin < 46)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "III";
            Banner_Image.color = Color.gray;
        }
        else if (rewardDef.RankMin > 45 && rewardDef.RankMin < 51)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "IV";
            Banner_Image.color = Color.gray;
        }
        else if (rewardDef.RankMin > 50 && rewardDef.RankMin < 56)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "V";
            Banner_Image.color = Color.gray;
        }
        else if (rewardDef.RankMin > 55 && rewardDef.RankMin < 61)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "I";
            Banner_Image.color = Color.magenta;
        }
        else if (rewardDef.RankMin > 60 && rewardDef.RankMin < 71)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "II";
            Banner_Image.color = Color.magenta;
        }
        else if (rewardDef.RankMin > 70 && rewardDef.RankMin < 81)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "III";
            Banner_Image.color = Color.magenta;
        }
        else if (rewardDef.RankMin > 80 && rewardDef.RankMin < 91)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "IV";
            Banner_Image.color = Color.magenta;
        }
        else if (rewardDef.RankMin > 90 && rewardDef.RankMin < 101)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "V";
            Banner_Image.color = Color.magenta;
        }
        else if (rewardDef.RankMin > 100)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText(string.Empty, "Term_IronPlace").ToUpper();
            RankingGroupPartNumber_Text.text = string.Empty;
            Banner_Image.color = Color.black;
        }
    }

    /// <summary>
    /// Configures the shared rewards panel by leaderboard type: league rewards for world, top
    /// rewards for guild, global rewards for global. It then shows the panel. For any other type
    /// the panel is shown without being reconfigured.
    /// </summary>
    public void ButtonClicked()
    {
        if (RewardDef.LeaderboardType == LegendaryGlobals.LEADERBOARD_TYPE.WORLD)
        {
            QuestsMenuManager.instance.LeaderboardsRewardPanel.Setup(RewardDef.League);
        }
        else if (RewardDef.LeaderboardType == LegendaryGlobals.LEADERBOARD_TYPE.GUILD)
        {
            QuestsMenuManager.instance.LeaderboardsRewardPanel.SetupTopRewardsGuild();
        }
        else if (RewardDef.LeaderboardType == LegendaryGlobals.LEADERBOARD_TYPE.GLOBAL)
        {
            QuestsMenuManager.instance.LeaderboardsRewardPanel.SetupGlobalRewards();
        }
        QuestsMenuManager.instance.LeaderboardsRewardPanel.ShowPanel();
    }
}

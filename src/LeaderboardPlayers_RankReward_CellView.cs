/*
 * Fills one reward-tier row of the leaderboard scroller from a reward definition and opens the
 * matching rewards list when tapped. SetData hands the row's data item to Setup, which stores the
 * definition in RewardDef and sets the banner sprite, league icon, rank range text, group label,
 * part text and banner colour. ButtonClicked later reads the same RewardDef to choose how
 * LeaderboardsRewardPanel is configured before it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPlayers_RankReward_CellView : LeaderboardsPlayersCellView
{
    public Text RankingGroup_Loc;
    public Text RankingGroupPartNumber_Text;
    public Text Rank_Text;

    public Image Banner_Image;
    public Image Reward_Image;
    public Image League_Image;

    public Button Reward_Button;

    public Sprite DivisionBanner_Sprite;
    public Sprite GlobalBanner_Sprite;

    /// <summary>
    /// Kept from the last Setup call so ButtonClicked knows the leaderboard type and league of this
    /// row.
    /// </summary>
    LeaderboardEventRewardsDefinitions.EventRewardDefiniton RewardDef;

    LeaderboardsPlayersData_RankReward Data;

    public override void SetData(LeaderboardsPlayersDataBase _data)
    {
        base.SetData(_data);

        // The as-cast yields null for any other data item type, and the next line then throws a
        // NullReferenceException, so this cell must only be given rank-reward items.
        Data = _data as LeaderboardsPlayersData_RankReward;

        Setup(Data.RewardInfo);
    }

    /// <summary>
    /// Setup never turns the image or button back on, so a hidden state carries over if this view
    /// is set up again.
    /// </summary>
    public void HideRewardsButton()
    {
        Reward_Image.gameObject.SetActive(false);
        Reward_Button.interactable = false;
    }

    public void Setup(LeaderboardEventRewardsDefinitions.EventRewardDefiniton rewardDef)
    {
        RewardDef = rewardDef;

        Debug.Log("RewardDef.LeaderboardType: " + RewardDef.LeaderboardType.ToString());

        // Only WORLD rows get DivisionBanner_Sprite; GUILD, GLOBAL and any other type get
        // GlobalBanner_Sprite.
        if(RewardDef.LeaderboardType == LegendaryGlobals.LEADERBOARD_TYPE.WORLD)
        {
            Banner_Image.sprite = DivisionBanner_Sprite;
        }
        else
        {
            Banner_Image.sprite = GlobalBanner_Sprite;
        }

        League_Image.sprite = AssetManager.instance.ImageManager.GetLeague(RewardDef.League);

        // Examples: RankMin 3 with RankMax 3 gives "#3"; RankMin 101 with RankMax int.MaxValue,
        // the open-ended marker, gives "#101+"; RankMin 6 with RankMax 10 gives "#6-#10".
        if(rewardDef.RankMin == rewardDef.RankMax)
        {
            Rank_Text.text = "#" + rewardDef.RankMin;
        }
        else if(rewardDef.RankMax == int.MaxValue)
        {
            Rank_Text.text = "#" + rewardDef.RankMin + "+";
        }
        else
        {
            Rank_Text.text = "#" + rewardDef.RankMin + "-#" + rewardDef.RankMax;
        }

        // The label, part text and colour depend on RankMin alone. Places 1 to 5 each have their
        // own term and no part text, red for first and blue for the rest. A RankMin of 0 or below
        // matches no branch and leaves the previous label, part text and colour in place.
        if (rewardDef.RankMin == 1)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_1stPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "";

            Banner_Image.color = Color.red;
        }
        else if (rewardDef.RankMin == 2)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_2ndPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "";

            Banner_Image.color = Color.blue;
        }
        else if (rewardDef.RankMin == 3)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_3rdPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "";

            Banner_Image.color = Color.blue;
        }
        else if (rewardDef.RankMin == 4)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_4thPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "";

            Banner_Image.color = Color.blue;
        }
        else if (rewardDef.RankMin == 5)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_5thPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "";

            Banner_Image.color = Color.blue;
        }
        //GOLD
        else if (rewardDef.RankMin > 5 && rewardDef.RankMin < 11)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "I";

            Banner_Image.color = Color.yellow;
        }
        else if (rewardDef.RankMin > 10 && rewardDef.RankMin < 16)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "II";

            Banner_Image.color = Color.yellow;
        }
        else if (rewardDef.RankMin > 15 && rewardDef.RankMin < 21)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "III";

            Banner_Image.color = Color.yellow;
        }
        else if (rewardDef.RankMin > 20 && rewardDef.RankMin < 26)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "IV";

            Banner_Image.color = Color.yellow;
        }
        else if (rewardDef.RankMin > 25 && rewardDef.RankMin < 31)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_GoldPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "V";

            Banner_Image.color = Color.yellow;
        }
        //SILVER
        else if (rewardDef.RankMin > 30 && rewardDef.RankMin < 36)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "I";

            Banner_Image.color = Color.gray;
        }
        else if (rewardDef.RankMin > 35 && rewardDef.RankMin < 41)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "II";

            Banner_Image.color = Color.gray;
        }
        else if (rewardDef.RankMin > 40 && rewardDef.RankMin < 46)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "III";

            Banner_Image.color = Color.gray;
        }
        else if (rewardDef.RankMin > 45 && rewardDef.RankMin < 51)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "IV";

            Banner_Image.color = Color.gray;
        }
        else if (rewardDef.RankMin > 50 && rewardDef.RankMin < 56)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_SilverPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "V";

            Banner_Image.color = Color.gray;
        }
        //BRONZE
        else if (rewardDef.RankMin > 55 && rewardDef.RankMin < 61)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "I";

            Banner_Image.color = Color.magenta;
        }
        else if (rewardDef.RankMin > 60 && rewardDef.RankMin < 71)
        {
            // From here bronze parts widen to ten ranks, so RankMin 75 lands in 71–80 and gets
            // bronze part III on magenta, while 56–60 above is a five-rank part I.
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "II";

            Banner_Image.color = Color.magenta;
        }
        else if (rewardDef.RankMin > 70 && rewardDef.RankMin < 81)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "III";

            Banner_Image.color = Color.magenta;
        }
        else if (rewardDef.RankMin > 80 && rewardDef.RankMin < 91)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "IV";

            Banner_Image.color = Color.magenta;
        }
        else if (rewardDef.RankMin > 90 && rewardDef.RankMin < 101)
        {
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_BronzePlace").ToUpper();
            RankingGroupPartNumber_Text.text = "V";

            Banner_Image.color = Color.magenta;
        }
        //WOODEN
        else if (rewardDef.RankMin > 100)
        {
            // Every RankMin above 100 shares the Term_IronPlace label, with no part text and a
            // black banner.
            RankingGroup_Loc.text = Utils.GetLocalizedText("", "Term_IronPlace").ToUpper();
            RankingGroupPartNumber_Text.text = "";

            Banner_Image.color = Color.black;
        }
    }

    /// <summary>
    /// The rewards panel builds its list when shown, from flags set by the Setup call made here, so
    /// the configuration must come before ShowPanel. WORLD rows open the rewards of this row's
    /// league. A type matching none of the three branches leaves whatever mode the panel last had.
    /// </summary>
    public void ButtonClicked()
    {
        if(RewardDef.LeaderboardType == LegendaryGlobals.LEADERBOARD_TYPE.WORLD)
        {
            QuestsMenuManager.instance.LeaderboardsRewardPanel.Setup(RewardDef.League);
        }
        else if(RewardDef.LeaderboardType == LegendaryGlobals.LEADERBOARD_TYPE.GUILD)
        {
            QuestsMenuManager.instance.LeaderboardsRewardPanel.SetupTopRewardsGuild();
        }
        else if(RewardDef.LeaderboardType == LegendaryGlobals.LEADERBOARD_TYPE.GLOBAL)
        {
            QuestsMenuManager.instance.LeaderboardsRewardPanel.SetupGlobalRewards();
        }

        QuestsMenuManager.instance.LeaderboardsRewardPanel.ShowPanel();
    }
}

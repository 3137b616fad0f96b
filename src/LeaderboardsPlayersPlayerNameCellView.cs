/*
 * Displays one player's leaderboard entry and opens that player's profile when tapped. The entry
 * shows name, score, rank, country flag, portrait with a class-coloured rim, a rank-band
 * background and, in the division view, promotion or demotion arrows. SetData passes the item's
 * player info to the Info setter, which redraws the whole row, so assigning Info is the path that
 * refreshes it. ButtonClicked requests full player data by the stored id and shows the profile
 * from the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsPlayersPlayerNameCellView : LeaderboardsPlayersCellView
{
    public Text PlayerName_Text;
    public Text Value_Text;
    public Text Rank_Text;

    public Image Back_Image;
    public Image Country_Image;
    public Image Trophy_Image;

    public GameObject RankUp_GO;
    public GameObject RankDown_GO;

    public Image ClassRim_Image;
    public Image PlayerPortrait_Image;

    LeaderboardsPlayersData_PlayerName Data;

    LeaderboardsPlayerInfo info;

    /// <summary>
    /// The setter, not SetData, does all the drawing; reading Info back has no side effects.
    /// </summary>
    public LeaderboardsPlayerInfo Info
    {
        get
        {
            return info;
        }

        set
        {
            info = value;

            PlayerName_Text.text = Info.Name;
            // Value is formatted with the shared Utils.MyStringFormat pattern.
            Value_Text.text = Info.Value.ToString(Utils.MyStringFormat);
            Rank_Text.text = "#" + Info.Rank.ToString();

            Country_Image.sprite = AssetManager.instance.CountryManager.GetCountry(Info.Country).Flag_Icon;

            // The rim shows only for a real portrait, but the portrait sprite is still looked up
            // for NONE.
            ClassRim_Image.gameObject.SetActive(Info.PlayerPortrait != LegendaryGlobals.ITEM_ID.NONE);
            PlayerPortrait_Image.sprite = AssetManager.instance.GameItemsManager.GetGameItem(Info.PlayerPortrait).GetPortrait();

            ClassRim_Image.color = AssetManager.instance.HeroClassManager.GetHeroClass(Info.PlayerClass).ClassColor;

            // Background bands by rank: 1 red, 2–5 blue, 6–30 yellow, 31–55 gray, 56–80 magenta,
            // and black for everything else, including rank 0 and ranks from 81 up. Rank 40, for
            // example, is gray.
            if (Info.Rank == 1)
            {
                Back_Image.color = Color.red;
            }
            else if (Info.Rank > 1 && Info.Rank <= 5)
            {
                Back_Image.color = Color.blue;
            }
            else if (Info.Rank > 5 && Info.Rank <= 30)
            {
                Back_Image.color = Color.yellow;
            }
            else if (Info.Rank > 30 && Info.Rank <= 55)
            {
                Back_Image.color = Color.gray;
            }
            else if (Info.Rank > 55 && Info.Rank <= 80)
            {
                Back_Image.color = Color.magenta;
            }
            else
            {
                Back_Image.color = Color.black;
            }

            // Both arrows are cleared first so a reused cell drops the arrows of its previous
            // player; they come back only for division entries.
            RankUp_GO.SetActive(false);
            RankDown_GO.SetActive(false);

            if (Info.IsShowingAsDivisionEntry)
            {
                // Wooden rows can only show the up arrow and gold rows only the down arrow; bronze
                // and silver can show either. With a promotion count of 3, ranks 1 to 3 get the up
                // arrow.
                if (Info.League == LegendaryGlobals.LEAGUE.WOODEN)
                {
                    RankUp_GO.SetActive(Info.Rank <= (int)GameInfoManager.instance.ServerDefinitions.NumberOfTopPlayersPromotion_WOODEN);
                }
                else if (Info.League == LegendaryGlobals.LEAGUE.BRONZE)
                {
                    RankUp_GO.SetActive(Info.Rank <= (int)GameInfoManager.instance.ServerDefinitions.NumberOfTopPlayersPromotion_BRONZE);
                    // Example: with a division size of 50 and a demotion count of 5, ranks 46–50
                    // show the down arrow.
                    RankDown_GO.SetActive(Info.Rank > (int)GameInfoManager.instance.ServerDefinitions.DivisionSize_BRONZE - (int)GameInfoManager.instance.ServerDefinitions.NumberOfBottomPlayersDemotion_BRONZE);
                }
                else if (Info.League == LegendaryGlobals.LEAGUE.SILVER)
                {
                    RankUp_GO.SetActive(Info.Rank <= (int)GameInfoManager.instance.ServerDefinitions.NumberOfTopPlayersPromotion_SILVER);
                    RankDown_GO.SetActive(Info.Rank > (int)GameInfoManager.instance.ServerDefinitions.DivisionSize_SILVER - (int)GameInfoManager.instance.ServerDefinitions.NumberOfBottomPlayersDemotion_SILVER);
                }
                else if (Info.League == LegendaryGlobals.LEAGUE.GOLD)
                {
                    RankDown_GO.SetActive(Info.Rank > (int)GameInfoManager.instance.ServerDefinitions.DivisionSize_GOLD - (int)GameInfoManager.instance.ServerDefinitions.NumberOfBottomPlayersDemotion_GOLD);
                }
            }
        }
    }

    public override void SetData(LeaderboardsPlayersDataBase _data)
    {
        base.SetData(_data);

        // Any other item type gives null here, and the next line then throws.
        Data = _data as LeaderboardsPlayersData_PlayerName;

        Info = Data.PlayerInfo;
    }

    public void SetTrophyImage(Sprite _image)
    {
        Trophy_Image.sprite = _image;
    }

    /// <summary>
    /// The loading screen stays up until OnGetPlayerInfo opens the profile, which returns to the UI
    /// manager's LastPanel, or finds that the server returned no player.
    /// </summary>
    public void ButtonClicked()
    {
        // The loading screen goes up before the request because the answer arrives later in
        // OnGetPlayerInfo.
        ImmortalUIManager.instance.LoadingScreen.Show();

        GameSparksManager.instance.GetPlayerInfo(Info.PlayerId, OnGetPlayerInfo);
    }

    void OnGetPlayerInfo(PlayerInfo _playerInfo)
    {
        // A null reply skips the profile; the loading screen is hidden either way.
        if (_playerInfo != null)
        {
            ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(_playerInfo, ImmortalUIManager.instance.LastPanel);
        }
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }
}

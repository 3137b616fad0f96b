/*
 * Displays one guild row on an event leaderboard and opens that guild's profile when clicked.
 * Assigning Info fills the row with the guild ID as its name, the value formatted with
 * Utils.MyStringFormat, the rank and the country flag.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;

public class LeaderboardsGuildEntryUI : MonoBehaviour
{
	public Text GuildName_Text;
    public Text Value_Text;
	public Text Rank_Text;
	public Image Back_Image;
	public Image Country_Image;
    public Image TrophyImage;


    LeaderboardsGuildInfo info;
	public LeaderboardsGuildInfo Info
	{
		get
		{
			return info;
		}
		set
		{
			info = value;
		    GuildName_Text.text = Info.GuildId;
            Value_Text.text = Info.Value.ToString(Utils.MyStringFormat);
            Rank_Text.text = "#" + Info.Rank.ToString();
			Country_Image.sprite = AssetManager.instance.CountryManager.GetCountry(Info.Country).Flag_Icon;

            // Background color by rank: 1 red, 2-5 blue, 6-30 yellow, 31-55 gray, 56-80 magenta.
            // Everything else is black, including rank 0 and ranks above 80.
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

        }


	}

    public void SetTrophyImage(Sprite _image)
	{
        TrophyImage.sprite = _image;
	}

    public void ButtonClicked()
	{
        // OnGetGuildId hides the loading screen once the guild arrives. It shows the profile panel
        // with ImmortalUIManager's LastPanel passed as the previous panel.
        ImmortalUIManager.instance.LoadingScreen.Show();
        GameSparksManager.instance.GetGuild(Info.GuildId, OnGetGuildId);
        
	}

    void OnGetGuildId(GuildInfo guildInfo)
    {
        ImmortalUIManager.instance.GuildProfilePanel.SetupGuildProfile(guildInfo);
        ImmortalUIManager.instance.GuildProfilePanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
        ImmortalUIManager.instance.LoadingScreen.Hide();

    }



}

/*
 * One row in the list of guilds to join: setting BasicGuildInfo fills name, member count out of
 * the server maximum and country flag, and a click fetches the full guild and hands it to the join
 * guild window's OnGetGuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoinGuildEntryUI : MonoBehaviour
{
    public Text GuildName_Text;
    public Text MembersCount_Text;
    public Image Nationality_Image;
    private BasicGuildInfo basicGuildInfo;

    public BasicGuildInfo BasicGuildInfo
    {
        get { return basicGuildInfo; }
        set
        {
            basicGuildInfo = value;
            GuildName_Text.text = basicGuildInfo.GuildID;
            MembersCount_Text.text = basicGuildInfo.MemberIDs.Count + "/" + GameInfoManager.instance.ServerDefinitions.MaxGuildMembers.ToString();
            Nationality_Image.sprite = AssetManager.instance.CountryManager.GetCountry(basicGuildInfo.CountryID).Flag_Icon;
        }
    }

    private void OnEnable()
    {
    }

    public void Button_Clicked()
    {
        GameSparksManager.instance.GetGuild(this.BasicGuildInfo.GuildID, MainMenuManager.instance.JoinGuildWindow.OnGetGuild);
    }
}

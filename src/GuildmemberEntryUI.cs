/*
 * Displays one guild member row. Assigning GuildmemberInfo fills the name, last-seen text,
 * portrait and class colour on the name and border, and sets the online dot to green or gray. A
 * click passes this row to OnButtonClicked, and AddCount raises a visible counter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GuildmemberEntryUI : MonoBehaviour
{
    private int count;
    public Text Counter_Text;
    public GameObject Counter_GO;
    public Text PlayeName_Text;
    public Text LastTimeSeen_Text;
    public Image Online_Image;
    public Image Portrait_Image;
    public Image PortraitBorder_Image;



    public Action<GuildmemberEntryUI> OnButtonClicked;

    GuildmemberInfo guildmemberInfo;

    public GuildmemberInfo GuildmemberInfo
    {
        get
        {
            return this.guildmemberInfo;
        }
        set
        {
            this.guildmemberInfo = value;
            this.PlayeName_Text.text = this.guildmemberInfo.PlayerName;
            // The last-seen text is written first and then replaced with "Now" for online members.
            this.LastTimeSeen_Text.text = Utils.GetLocalizedText(string.Empty, "MM_Title_LastOnline") + ": " + this.guildmemberInfo.LastTimeOnline();
            // The same hero class colour tints both the name and the portrait border.
            this.PlayeName_Text.color = AssetManager.instance.HeroClassManager.GetHeroClass(this.GuildmemberInfo.HeroClass).ClassColor;
            this.PortraitBorder_Image.color = AssetManager.instance.HeroClassManager.GetHeroClass(this.GuildmemberInfo.HeroClass).ClassColor;
            this.Portrait_Image.sprite = AssetManager.instance.GameItemsManager.GetGameItem(this.GuildmemberInfo.PlayerPortraitId).GetPortrait();

            if (this.guildmemberInfo.IsOnline)
            {
                this.Online_Image.color = Color.green;
                this.LastTimeSeen_Text.text = Utils.GetLocalizedText(string.Empty, "MM_Title_LastOnline") + ": Now" ;

            }
            else
            {
                this.Online_Image.color = Color.gray;
            }

        }
    }

    public void Button_Clicked()
    {
        // With no subscriber the click does nothing.
        if (OnButtonClicked!=null)
        {
            OnButtonClicked(this);
        }
    }

    public void AddCount()
    {
        // count starts at 0, so the first call shows 1; after that first call the counter stays
        // visible.
        count++;
        Counter_GO.SetActive(true);
        Counter_Text.text = count.ToString();
    }
}

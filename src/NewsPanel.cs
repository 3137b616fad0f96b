/*
 * Rebuilds the news text every time the panel is shown, then runs the base transition.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shows the game's news, newest first.
/// </summary>
public class NewsPanel : MenuPanel
{
    public Text News_Text;

    public override void ShowPanel(MenuPanel lastPanel = null)
    {
        // Sorting a copy leaves NewsDefinitions.News in its own order; comparing b to a puts later
        // timestamps first.
        List<NewsDefinitions.NewsDefinition> news = new List<NewsDefinitions.NewsDefinition>(GameInfoManager.instance.NewsDefinitions.News);
        news.Sort((a, b) => b.Timestamp.CompareTo(a.Timestamp));

        News_Text.text = string.Empty;
        foreach (NewsDefinitions.NewsDefinition newsEntry in news)
        {
            // Each entry is a bold title, its date as yyyy-MM-dd, then its body, with a blank line
            // between entries.
            News_Text.text += "<b>" + newsEntry.Title + "</b>\n" + newsEntry.Timestamp.ToString("yyyy-MM-dd") + "\n" + newsEntry.Body + "\n\n";
        }

        base.ShowPanel(lastPanel);
    }
}

/*
 * Shows how many ranks the player still lacks before class selection and, once none are lacking,
 * sends the continue button into the profile editor's class-change flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseClassTeaserWindow : MonoBehaviour
{
	public Text Description_Text;
    int rankNeeded;

    void Start()
    {
        // Computed once in Start and reused by ContinueClicked. For example, a minimum of 10 and a
        // rank of 7 give 3, while 0 or less means the player qualifies.
        rankNeeded = GameInfoManager.instance.ServerDefinitions.MinimumRankForClassSelect - GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank;
        if (rankNeeded > 0)
        {
            Description_Text.text = Utils.GetLocalizedText("Term", "ClassTeaserDesc", new object[]{rankNeeded});
        }
        else
        {
            Description_Text.text = "Choose Class!";
        }
    }

    void Update()
    {
    }

    public void ContinueClicked()
    {
        if (rankNeeded > 0)
        {
            Destroy(gameObject);
        } else
        {
            // Order matters: the profile panel is set up first, then its edit window is opened,
            // and only then is EditPlayerProfileWindow_Temp asked to start the class change.
            ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(GameInfoManager.instance.PlayerInfo, ImmortalUIManager.instance.LastPanel);

            ImmortalUIManager.instance.PlayerProfilePanel.EditPlayerProfileClicked();
            ImmortalUIManager.instance.PlayerProfilePanel.EditPlayerProfileWindow_Temp.ChangeHeroClassClicked();

            Destroy(gameObject);
        }
    }
}

/*
 * Keeps a player portrait image and its class-colored border matched to the player's profile data.
 * Start subscribes Setup to both the all-data-loaded event and the profile-modified event, so the
 * sprite and color are refreshed each time either event fires rather than at Start itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPortraitUIImage : MonoBehaviour 
{
    public Image PortraitImage;
    public Image BorderClassImage;

	public void Start () 
    {
        GameInfoManager.instance.OnAllDataFromGSLoaded += Setup;
        ImmortalUIManager.instance.PlayerProfilePanel.OnPlayerProfileModified += Setup;
	}

    private void Setup()
    {
        Debug.Log("PlayerPROFILE MODIFIED!!! : " + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerPortraitId);

        // Either image reference may be left unassigned in the Inspector; each one is updated only
        // when it is present.
        if (PortraitImage != null)
        {
            PortraitImage.sprite = AssetManager.instance.GameItemsManager.GetGameItem(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerPortraitId).GetPortrait();
        }
        if (BorderClassImage != null)
        {
            BorderClassImage.color = AssetManager.instance.HeroClassManager.GetHeroClass(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass).ClassColor;
        }
    }
}

/*
 * Opens the native share sheet with an invite title, subject and text that holds the player's name
 * and a store link; Start and Update are empty.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

    public void Open()
    {
        NativeShare share = new NativeShare();
        share.SetTitle("Join me in Guild Loot!");
        share.SetText("This game is awesome! Come join me in Guild Loot my username is " + GameInfoManager.instance.PlayerInfo.PlayerName + ". https://play.google.com/store/apps/details?id=com.brivavia.legendary");
        share.SetSubject("Join me in Guild Loot!");
        Debug.Log("Calling share");
        share.Share();
    }
}

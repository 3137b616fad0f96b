/*
 * Screen shown when login is refused. Setup hides the startup loading overlay, puts the player id
 * into an input field and picks a localized explanation for the reason. The update button appears
 * only for a version mismatch.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginDeniedMessage : MonoBehaviour {
    public enum DENY_REASON
    {
        BANNED = 0,
        VERSION_MISMATCH = 1,
        MAINTENANCE = 2,
    };


    public Text Description_Text;
    public InputField PlayerId_Input;
    //Only available when version mismatch
    public GameObject UpdateButton;

    public void Setup(DENY_REASON reason, string playerId)
    {
        //Hide loading now
        ImmortalUIManager.instance.LoadingScreen.HideInitLoading();

        PlayerId_Input.text = playerId;

        // A reason outside these three cases leaves the text and the update button as they were.
        switch (reason)
        {
            case DENY_REASON.VERSION_MISMATCH:
                {
                    // The terms are looked up with an empty category name.
                    Description_Text.text = Utils.GetLocalizedText(string.Empty, "MM_LoginFailed_Update");
                    UpdateButton.SetActive(true);
                    break;
                }
            case DENY_REASON.MAINTENANCE:
                {
                    Description_Text.text = Utils.GetLocalizedText(string.Empty, "MM_LoginFailed_Maintenance");
                    UpdateButton.SetActive(false);
                    break;
                }
            case DENY_REASON.BANNED:
                {
                    Description_Text.text = Utils.GetLocalizedText(string.Empty, "MM_LoginFailed_Banned");
                    UpdateButton.SetActive(false);
                    break;
                }

        }
    }


}

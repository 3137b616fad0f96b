/*
 * Lets the player pick a display name, pre-filling either the current name or a random one, and
 * sends it to the server only when it passes the local length and reserved-word checks. OnEnable
 * and OnDisable pair a value-changed listener that enables Ok_Button only for valid text. A
 * successful server reply finishes the name tutorial step, stores the name locally and closes the
 * window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LegendaryGlobals;


public class ChooseNameWindow : MonoBehaviour
{
	public InputField PlayerName;
    public Button Ok_Button;


	public void OnEnable ()
	{
		// The listener is attached before the text is assigned so that the prefilled name can
		// drive Ok_Button through OnValueChanged.
		PlayerName.onValueChanged.AddListener (OnValueChanged);
        if (GameInfoManager.instance.PlayerInfo.PlayerName != "Guest")
        {
            PlayerName.text = GameInfoManager.instance.PlayerInfo.PlayerName;
        }
        else
        {
            // Random.Range with int bounds excludes the upper bound, so the random name has 5 to 8
            // entries.
            PlayerName.text = GenerateRandomName(UnityEngine.Random.Range(5, 9));
        }
    }

    public void OnDisable()
    {
        // Clears the runtime listener added in OnEnable so that enabling the window again does not
        // stack callbacks.
        PlayerName.onValueChanged.RemoveAllListeners();
    }

    private bool InputValid(string _text)
    {
        // Accepts 4 to 12 characters that are not one of the listed reserved or blocked words. The
        // comparisons are exact, so other casings of those words pass.
        return (PlayerName.text.ToCharArray().Length > 3) &&
            (PlayerName.text.ToCharArray().Length < 13 ) &&
            (PlayerName.text != "Guest") &&
            (PlayerName.text != "Admin") &&
            (PlayerName.text != "admin") &&
            (PlayerName.text != "Fuck") &&
            (PlayerName.text != "Fucker") &&
            (PlayerName.text != "Bitch");
    }

    private void OnValueChanged (string text)
	{
        Ok_Button.interactable = InputValid(text);
	}

    public void OkButtonClicked()
    {
        if (InputValid(PlayerName.text))
        {
            // The result arrives in OnNameChanged, and the window stays open until then.
            GameSparksManager.instance.ChangeName(PlayerName.text, OnNameChanged);
        } else
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Invalid player name! Choose different one, please", (int)NOTIFICATION_TYPE.ERROR);
        }
    }


    /// <summary>
    /// Once the server took the name, marks the tutorial step finished and copies the field into
    /// local player info before closing. A refused name leaves the window open.
    /// </summary>
    private void OnNameChanged(bool result)
    {
        if (!result)
        {
            return;
        }
        TutorialManager.instance.GetTutorialPart(TUTORIAL_PART_ID.CHOOSE_YOUR_NAME).MarkAsFinished();
        ImmortalUIManager.instance.NotificationPanel.Show("Name change successful!", (int)NOTIFICATION_TYPE.ERROR);

        GameInfoManager.instance.PlayerInfo.PlayerName = PlayerName.text;
        Destroy(gameObject);
    }


    /// <summary>
    /// Builds a name by alternating vowel and consonant entries, starting with a vowel, then
    /// uppercases the first letter; for example, length 5 could give "Abeti". Because "sh" and "zh"
    /// are two letters, the result can be longer than length, up to 12 characters for length 8,
    /// which still fits InputValid's limit.
    /// </summary>
    private string GenerateRandomName(int length)
    {
        // Arrays with letters
        string[] constants = new string[23]{"b", "c", "d", "f", "g", "h","j","k","l","m","n",
				"p","q","r","s","sh","z","zh","t","v","w","x","y"};
        string[] vovels = new string[5] { "a", "e", "i", "o", "u" };
        Debug.Log("arrayName[i]:" + constants[3]);


        // The result string
        string name;
        // Array for random generated string to be contained
        string[] arrayName = new string[length];
        bool vovelsConsonants;
        vovelsConsonants = false;

        // Alternate between a vovel and a consonant.
        for (int i = 0; i < length; i++)
        {
            // The flag starts false, so index 0 is always a vowel, and each pick flips it for the
            // next entry.
            if (vovelsConsonants == true)
            {
                arrayName[i] = constants[UnityEngine.Random.Range(0, constants.Length)];
                Debug.Log("arrayName[i]:" + arrayName[i]);
                vovelsConsonants = false;
            }
            else
            {
                arrayName[i] = vovels[UnityEngine.Random.Range(0, vovels.Length)];
                Debug.Log("arrayName[i]:" + arrayName[i]);
                vovelsConsonants = true;
            }

        }
        // Capitalize the first letter
        arrayName[0] = arrayName[0].ToUpper();

        // Concatenate all the letters in the array
        name = string.Join(string.Empty, arrayName);

        return name;
    }
}

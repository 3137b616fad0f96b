/*
 * The settings menu panel. It restores the volume sliders and the simplified-combat toggle from
 * saved values, and shows the language flag, player id and client version. It also handles account
 * linking, code redemption and beta purchase claims through GameSparksManager. The saved
 * "LOGGED_WITH" value ("DEVICE_ID" or "GOOGLE_PLAY") picks the link button text and which
 * authentication call runs. Slider changes reach the audio mixer at once, but they are written to
 * PlayerPrefs only when the back button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class SettingsPanel : MenuPanel {

    public InputField PlayerId_Input;
    public Text ClientVersion_Text;

    /// <summary>
    /// Kept here between slider changes and the save in BackButton_Clicked; nothing is persisted on
    /// every change.
    /// </summary>
    private float MusicVolume;
    private float SoundVolume;
    public Slider SoundSlider;
    public Slider MusicSlider;

    public Image Language_Image;

    public Text LinkGooglePlay_Text;
    public Image LinkGooglePlay_Image;

    public Button LinkButton;

    public InputField RedeemInput;

    public Toggle LowerQualityEffects_Toggle;

    private void Start()
    {
        GameInfoManager.instance.OnAllDataFromGSLoaded += OnAllDataLoaded;

        // A missing key falls back to 0.
        if (PlayerPrefs.HasKey("VolumeSound"))
        {
            SoundVolume = PlayerPrefs.GetFloat("VolumeSound");
        }
        else SoundVolume = 0f;

        // If the slider's change event is wired to OnSoundValueChanged, setting the value here
        // also pushes it into the mixer.
        SoundSlider.value = SoundVolume;

        if (PlayerPrefs.HasKey("VolumeMusic"))
        {
            MusicVolume = PlayerPrefs.GetFloat("VolumeMusic");
        }
        else MusicVolume = 0f;

        MusicSlider.value = MusicVolume;

        // The flag is stored as an int: 1 means simplified, and any other value shows the toggle
        // off.
        LowerQualityEffects_Toggle.isOn = GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.IsCombatSimplified == 1;
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Writes 1 or 0 into the local player info to match the toggle state.
    /// </summary>
    public void ToggleLowerQualityEffects(bool _isOn)
    {
        LowerQualityEffects_Toggle.isOn = _isOn;

        if (_isOn)
        {
            GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.IsCombatSimplified = 1;
        }
        else
        {
            GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.IsCombatSimplified = 0;
        }
    }

    public override void OnDisable()
    {
        GameInfoManager.instance.OnAllDataFromGSLoaded -= OnAllDataLoaded;
        base.OnDisable();
    }

    /// <summary>
    /// Runs when GameSparks data has loaded. A returning player who logged in by device id, and
    /// whose saved Google Play id differs from the device player id, gets a notification offering
    /// to link. The saved language, or "GB" when none is saved, is then applied.
    /// </summary>
    private void OnAllDataLoaded()
    {
        if(GameInfoManager.instance.PlayerInfo.IsNewPlayer == false)
        {
            if (PlayerPrefs.HasKey("LOGGED_WITH"))
            {
                if (PlayerPrefs.GetString("LOGGED_WITH") == "DEVICE_ID")
                {
                    // PlayerPrefs.GetString returns an empty string for a missing key, so when
                    // both ids are missing they compare equal and no prompt appears.
                    if (PlayerPrefs.GetString("GOOGLE_PLAY_PLAYER_ID") != PlayerPrefs.GetString("DEVICE_PLAYER_ID"))
                    {
                        ImmortalUIManager.instance.NotificationPanel.Show("Link your account to prevent loss of progress!", "Link", OnLinkClicked, 6);
                    }
                }
            }
        }

        if (PlayerPrefs.HasKey("Language"))
        {
            SetLanguage(PlayerPrefs.GetString("Language"));
        }
        else SetLanguage("GB");
    }

    /// <summary>
    /// Linking runs only for device-id logins. The one-shot reload handler is subscribed before
    /// authentication starts so it can hide the loading screen shown here.
    /// </summary>
    private void OnLinkClicked()
    {
        if (PlayerPrefs.HasKey("LOGGED_WITH"))
        {
            if(PlayerPrefs.GetString("LOGGED_WITH") == "DEVICE_ID")
            {
                GameInfoManager.instance.OnAllDataFromGSReloaded += OnAllDataFromGSReloadedLink;
                GameSparksManager.instance.AuthenticateWithGooglePlay();
                ImmortalUIManager.instance.LoadingScreen.Show();
            }
        }
        else
        {
            Debug.Log("No info about login type...");
        }
    }

    /// <summary>
    /// Subscribes to data reloads for as long as the panel is open; BackButton_Clicked removes the
    /// handler.
    /// </summary>
    public override void ShowPanel(MenuPanel lastPanel)
    {
        GameInfoManager.instance.OnAllDataFromGSReloaded += OnAllDataFromGSReloaded;
        base.ShowPanel(lastPanel);

        if (PlayerPrefs.HasKey("Language"))
        {
            SetLanguage(PlayerPrefs.GetString("Language"));
        }
        else SetLanguage("GB");


        // Equal saved ids mean the account is already linked, so the link button is hidden.
        if (PlayerPrefs.HasKey("GOOGLE_PLAY_PLAYER_ID") && PlayerPrefs.HasKey("DEVICE_PLAYER_ID"))
        {
            if (PlayerPrefs.GetString("GOOGLE_PLAY_PLAYER_ID") == PlayerPrefs.GetString("DEVICE_PLAYER_ID"))
            {
                LinkButton.gameObject.SetActive(false);
            }
        }

        if (!PlayerPrefs.HasKey("LOGGED_WITH"))
        {
            LinkGooglePlay_Text.text = "Unknown login type! Restart, please!";
            Debug.Log("No info about login type...");
        }
        else
        {
            // Device-id login offers "link" with the icon; Google Play login offers "unlink" in
            // gray without it.
            if (PlayerPrefs.GetString("LOGGED_WITH") == "DEVICE_ID")
            {
                LinkGooglePlay_Text.text = Utils.GetLocalizedText("Term", "Link_GooglePlay");
                Debug.Log("logeed with device id...");
                LinkGooglePlay_Image.gameObject.SetActive(true);
            }
            else if (PlayerPrefs.GetString("LOGGED_WITH") == "GOOGLE_PLAY")
            {
                LinkGooglePlay_Text.text = Utils.GetLocalizedText("Term", "Unlink_GooglePlay");
                LinkGooglePlay_Image.gameObject.SetActive(false);
                LinkGooglePlay_Text.color = Color.gray;
                Debug.Log("logeed with google play...");
            }
        }

        PlayerId_Input.text = GameInfoManager.instance.PlayerInfo.PlayerID;
        ClientVersion_Text.text = "v" + Application.version;
    }

    /// <summary>
    /// Pushes the raw slider value into the mixer parameter named like the PlayerPrefs key it is
    /// later saved under.
    /// </summary>
    public void OnSoundValueChanged(float _value)
    {
        SoundVolume = _value;
        AudioManager.instance.Mixer.SetFloat("VolumeSound", _value);
    }

    public void OnMusicValueChanged(float _value)
    {
        MusicVolume = _value;
        AudioManager.instance.Mixer.SetFloat("VolumeMusic", _value);
    }

    /// <summary>
    /// Saves both volumes, then drops the reload subscription before the base panel handles going
    /// back.
    /// </summary>
    public override void BackButton_Clicked()
    {
        PlayerPrefs.SetFloat("VolumeSound", SoundVolume);
        PlayerPrefs.SetFloat("VolumeMusic", MusicVolume);

        GameInfoManager.instance.OnAllDataFromGSReloaded -= OnAllDataFromGSReloaded;
        base.BackButton_Clicked();
    }

    /// <summary>
    /// A data reload while the panel is open, such as after the re-authentication in
    /// LinkGooglePlayClicked, closes the panel through the back path and saves the volumes. It also
    /// hides the loading screen.
    /// </summary>
    private void OnAllDataFromGSReloaded()
    {
        BackButton_Clicked();
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }

    /// <summary>
    /// Unsubscribes itself, so it handles only the first reload after a link request.
    /// </summary>
    private void OnAllDataFromGSReloadedLink()
    {
        GameInfoManager.instance.OnAllDataFromGSReloaded -= OnAllDataFromGSReloadedLink;
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }

    public void ChangeLanguageClicked()
    {
        AssetManager.instance.SpawnLanguageChooserWindow(ImmortalUIManager.instance.FrontContentParent.transform, OnCountryChoosen);
    }


    /// <summary>
    /// Looks the country up by code, then shows its flag, sets the I2 localization language and
    /// saves the country's own code.
    /// </summary>
    public void SetLanguage(string countryCode)
    {
        CountryScriptable country = AssetManager.instance.CountryManager.GetCountry(countryCode);
        Language_Image.sprite = country.Flag_Icon;
        I2.Loc.LocalizationManager.CurrentLanguage = country.Country_Code;
        PlayerPrefs.SetString("Language", country.Country_Code);
    }

    /// <summary>
    /// A null selection is ignored.
    /// </summary>
    public void OnCountryChoosen(CountryScriptable _selectedCountry)
    {
        if (_selectedCountry != null)
        {
            SetLanguage(_selectedCountry.Country_Code);
        }
    }

    /// <summary>
    /// Switches the login method: a device-id login authenticates with Google Play, and a Google
    /// Play login goes back to the device id. The loading screen shown here is hidden by the reload
    /// handler subscribed in ShowPanel.
    /// </summary>
    public void LinkGooglePlayClicked()
    {
        if (!PlayerPrefs.HasKey("LOGGED_WITH"))
        {
            Debug.Log("No info about login type...");
        }
        else
        {
            if (PlayerPrefs.GetString("LOGGED_WITH") == "DEVICE_ID")
            {
                GameSparksManager.instance.AuthenticateWithGooglePlay();
                ImmortalUIManager.instance.LoadingScreen.Show();
            }
            else if (PlayerPrefs.GetString("LOGGED_WITH") == "GOOGLE_PLAY")
            {
                GameSparksManager.instance.AuthenticatePlayerWithDeviceID();
                ImmortalUIManager.instance.LoadingScreen.Show();
            }
        }
    }

    public void RedeemCodeInputEditFinished(string value)
    {
        GameSparksManager.instance.RedeemCode(value, OnCodeRedeemed);
    }

    /// <summary>
    /// Grants the redeemed items and clears the input so the same code is not resent by accident.
    /// </summary>
    private void OnCodeRedeemed(GameItems rewards)
    {
        rewards.GiveContent(true, false, true, true);
        RedeemInput.text = string.Empty;
    }

    public void ClaimBetaInappPurchasesEditFinished(string value)
    {
        GameSparksManager.instance.ClaimBetaPurchases(value, OnClaimBetaPurchases);
    }

    /// <summary>
    /// Only success is reported to the player; a false result shows nothing.
    /// </summary>
    private void OnClaimBetaPurchases(bool result)
    {
        if (result)
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Beta purchases successfuly claimed!", Color.blue, 6);
        }
    }
}

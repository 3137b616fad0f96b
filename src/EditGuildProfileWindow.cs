/*
 * Edits a guild's country, recruitment type and description on working copies and marks the window
 * dirty on any edit. Show must run first to load the guild and store the callback. Saving copies
 * the working values into the player's GuildInfo and sends them to the server, and only a finished
 * save reports true to the callback. Back, or saving with nothing touched, closes the window
 * without calling it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using LegendaryGlobals;
using System;
using UnityEngine;
using UnityEngine.UI;


public class EditGuildProfileWindow : MonoBehaviour
{
	public Image Country_Image;
	public Text GuildInviteType_Text;
    public InputField Description_Input;
    public Text CountryName_Text;

    /// <summary>
    /// Set by any edit, even one that returns a value to where it started, so it means touched
    /// rather than changed.
    /// </summary>
    private ObscuredBool IsDirty = false;
    private RECRUITMENT_TYPE choosenGuildInviteType_New;
    /// <summary>
    /// Index into RECRUITMENT_TYPE, kept in step with ChoosenGuildInviteType_New so the type can be
    /// cycled.
    /// </summary>
    private ObscuredInt ChoosenGuildInviteTypeEnumIndex = 0;
    private ObscuredString CountryCode_New;
    private ObscuredString Description_New;
    private Action<bool> OnGuildEdited;

    public RECRUITMENT_TYPE ChoosenGuildInviteType_New
    {
        get { return choosenGuildInviteType_New; }
        set
        {
            choosenGuildInviteType_New = value;
            // The label text comes from the localization term RecruitmentType/<enum name>.
            GuildInviteType_Text.text = Utils.GetLocalizedText("RecruitmentType", ChoosenGuildInviteType_New.ToString());

        }
    }

    public void Show(GuildInfo _guildInfo, Action<bool> OnGuildEdited)
    {
        IsDirty = false;
        this.OnGuildEdited = OnGuildEdited;

        CountryCode_New = _guildInfo.CountryId;

        // Assigned through the property so that the label updates too.
        ChoosenGuildInviteType_New = _guildInfo.Recruitment_Type;
        ChoosenGuildInviteTypeEnumIndex = (int)ChoosenGuildInviteType_New;

        Description_New = _guildInfo.Description;

        // GetCountry's result is read directly, so the guild's CountryId must be one it knows.
        Country_Image.sprite = AssetManager.instance.CountryManager.GetCountry(CountryCode_New).Flag_Icon;
        CountryName_Text.text = AssetManager.instance.CountryManager.GetCountry(CountryCode_New).Country_Name;

        Description_Input.text = Description_New;
    }

    public void ChangeCountryClicked()
    {
        AssetManager.instance.SpawnCountryChooserWindow(gameObject.transform, OnCountryChoosen);
    }

    private void OnCountryChoosen(CountryScriptable _country)
    {
        if (_country != null)
        {
            IsDirty = true;

            Country_Image.sprite = _country.Flag_Icon;
            CountryCode_New = _country.Country_Code;
            CountryName_Text.text = _country.Country_Name;
        }
    }

    public void OnBioEdited()
    {
        IsDirty = true;

        Description_New = Description_Input.text;
    }

    public void NextGuildInviteType(bool next)
    {
        IsDirty = true;

        // Cycles with wrap-around: with 3 values, next from index 2 gives 0 and previous from 0
        // gives 2. The final cast assumes the enum values run from 0 to count-1.
        int count = Enum.GetNames(typeof(RECRUITMENT_TYPE)).Length;
        if (next)
        {
            if (ChoosenGuildInviteTypeEnumIndex < count-1)
            {
                ChoosenGuildInviteTypeEnumIndex++;
            }
            else
            {
                ChoosenGuildInviteTypeEnumIndex = 0;
            }
        }
        else
        {
            if (ChoosenGuildInviteTypeEnumIndex > 0)
            {
                ChoosenGuildInviteTypeEnumIndex--;
            }
            else
            {
                ChoosenGuildInviteTypeEnumIndex = (count - 1);
            }
        }

        ChoosenGuildInviteType_New = (RECRUITMENT_TYPE)(int)ChoosenGuildInviteTypeEnumIndex;
    }

    public void SaveChangesClicked()
	{
        if (IsDirty)
        {
            // The shared GuildInfo is changed before the server call returns.
            GameInfoManager.instance.PlayerInfo.GuildInfo.CountryId = CountryCode_New;
            GameInfoManager.instance.PlayerInfo.GuildInfo.Recruitment_Type = ChoosenGuildInviteType_New;
            GameInfoManager.instance.PlayerInfo.GuildInfo.Description = Description_New;

            GameSparksManager.instance.SaveGuildEdit(GameInfoManager.instance.PlayerInfo.GuildInfo, OnSaveGuildProfile);
        }
        else
        {
            GuildEditOver(false);
        }
    }

    private void OnSaveGuildProfile()
    {
        GuildEditOver(true);
    }

	public void BackButtonClicked ()
	{
		GuildEditOver (false);
	}

    private void GuildEditOver(bool anyChangesMade)
    {
        // Only true is ever passed on, because every exit with false skips the callback.
        if (anyChangesMade && OnGuildEdited != null)
        {
            OnGuildEdited(anyChangesMade);
        }

        Destroy(gameObject);
    }
}

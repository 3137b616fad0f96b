/*
 * Profile editor that copies a player's class, portrait, country, guild invite type and bio into
 * pending fields, lets chooser windows and inputs change them, and writes them back only on save.
 * Show must run first, since it sets the target record, the callback and the pending values. Every
 * edit sets IsDirty. A clean save or back closes without a server call, while a dirty save writes
 * the record and waits for the server reply before closing and reporting true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class EditPlayerProfileWindow : MonoBehaviour {

	public GameObject ChooseClass_GO;

	public Image HeroClass_Image;
	public Image PlayerPortrait_Image;
	public Image Country_Image;

	public Text GuildInviteType_Text;

	public InputField Bio_Input;

	//PRIVATE
	private LegendaryGlobals.HERO_CLASS HeroClass_New;
	private LegendaryGlobals.ITEM_ID PortraitId_New;
	private ObscuredString Bio_New;
	private ObscuredString CountryCode_New;
	private LegendaryGlobals.GUILD_INVITE_TYPE choosenGuildInviteType_New;

	/// <summary>
	/// Setting this also refreshes the label, so the text always shows the pending invite type.
	/// </summary>
	public LegendaryGlobals.GUILD_INVITE_TYPE ChoosenGuildInviteType_New {
		get {
			return choosenGuildInviteType_New;
		}
		set {
			choosenGuildInviteType_New = value;
			GuildInviteType_Text.text = ChoosenGuildInviteType_New.ToString();
		}
	}

	private Action<bool> OnPlayerEdited;

	private PlayerDataExtended PlayerExtended;

	/// <summary>
	/// Set by any edit, even one that picks the same value again; it only decides whether saving
	/// calls the server.
	/// </summary>
	private ObscuredBool IsDirty = false;

	/// <summary>
	/// Integer position of the pending invite type, used by NextGuildInviteType; wrapping uses the
	/// number of enum names, so the enum values are treated as running from 0 to count-1.
	/// </summary>
	private ObscuredInt ChoosenGuildInviteTypeEnumIndex = 0;

	public void Show(PlayerDataExtended _playerExtended, Action<bool> OnPlayerEdited) {
		// The class picker appears only when the signed-in player's rank reaches the server
		// minimum and they have no class yet; this reads the global player record, not the one
		// passed in.
		ChooseClass_GO.SetActive((int)GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank >= (int)GameInfoManager.instance.ServerDefinitions.MinimumRankForClassSelect && GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass == LegendaryGlobals.HERO_CLASS.NONE);

		//SETUP LOCAL DATA
		PlayerExtended = _playerExtended;
		IsDirty = false;
		this.OnPlayerEdited = OnPlayerEdited;

		//SETUP NEW DATA
		HeroClass_New = _playerExtended.HeroClass;
		PortraitId_New = _playerExtended.PlayerPortraitId;
		CountryCode_New = _playerExtended.CustomCountry;
		ChoosenGuildInviteType_New = _playerExtended.GuildInviteType;
		// Synced from the starting value so stepping begins from the current type.
		ChoosenGuildInviteTypeEnumIndex = (int)ChoosenGuildInviteType_New;
		Bio_New = _playerExtended.Bio;

		//SETUP UI
		HeroClass_Image.sprite = AssetManager.instance.HeroClassManager.GetHeroClass(HeroClass_New).ClassImage;

		PlayerPortrait_Image.sprite = AssetManager.instance.GameItemsManager.GetGameItem(PortraitId_New).GetPortrait();

		Country_Image.sprite = AssetManager.instance.CountryManager.GetCountry(CountryCode_New).Flag_Icon;

		Bio_Input.text = Bio_New;
	}

	public void ChangeHeroClassClicked() {
		// The class chooser is placed under the front content layer, while the portrait and
		// country choosers are parented to this window.
		AssetManager.instance.SpawnHeroClassChooserWindow(ImmortalUIManager.instance.FrontContentParent.transform, OnHeroClassChoosen);
	}

	public void ChangePortraitClicked() {
		AssetManager.instance.SpawnPortraitChooserWindow(gameObject.transform, OnPlayerPortraitChoosen);
	}

	private void OnHeroClassChoosen(HeroClassesDefinitions.HeroClassDefinition _heroClass) {
		// A null class means the chooser was closed with back, so nothing changes.
		if(_heroClass != null) {
			IsDirty = true;

			HeroClass_Image.sprite = _heroClass.HeroDataUI.ClassImage;
			HeroClass_New = _heroClass.HeroClass;
		}
	}

	private void OnPlayerPortraitChoosen(GameItemScriptable _portrait) {
		if(_portrait != null) {
			IsDirty = true;

			PlayerPortrait_Image.sprite = _portrait.GetPortrait();
			PortraitId_New = _portrait.ItemId;
		}
	}

	public void ChangeCountryClicked() {
		AssetManager.instance.SpawnCountryChooserWindow(gameObject.transform, OnCountryChoosen);
	}

	private void OnCountryChoosen(CountryScriptable _country) {
		if (_country != null) {
			IsDirty = true;

			Country_Image.sprite = _country.Flag_Icon;
			CountryCode_New = _country.Country_Code;
		}
	}

	public void OnBioEdited() {
		IsDirty = true;
		Bio_New = Bio_Input.text;
	}

	public void NextGuildInviteType(bool next) {
		IsDirty = true;

		// Example with three names: forward from index 2 wraps to 0, and backward from 0 wraps to
		// 2.
		int count = Enum.GetNames(typeof(LegendaryGlobals.GUILD_INVITE_TYPE)).Length;

		if (next) {
			if ((int)ChoosenGuildInviteTypeEnumIndex < count - 1) {
				++ChoosenGuildInviteTypeEnumIndex;
			} else {
				ChoosenGuildInviteTypeEnumIndex = 0;
			}
		} else {
			if ((int)ChoosenGuildInviteTypeEnumIndex > 0) {
				--ChoosenGuildInviteTypeEnumIndex;
			} else {
				ChoosenGuildInviteTypeEnumIndex = count - 1;
			}
		}

		ChoosenGuildInviteType_New = (LegendaryGlobals.GUILD_INVITE_TYPE)(int)ChoosenGuildInviteTypeEnumIndex;
	}

	public void SaveChangesClicked() {
		if (IsDirty) {
			PlayerExtended.GuildInviteType = ChoosenGuildInviteType_New;
			PlayerExtended.PlayerPortraitId = PortraitId_New;
			PlayerExtended.CustomCountry = CountryCode_New;
			PlayerExtended.Bio = Bio_New;
			PlayerExtended.HeroClass = HeroClass_New;
			// The window stays open until the server reply callback closes it.
			GameSparksManager.instance.SavePlayerProfile(PlayerExtended, OnSavePlayerProfile);
		} else {
			PlayerEditOver(false);
		}
	}

	private void OnSavePlayerProfile() {
		PlayerEditOver(true);
	}

	public void BackButtonClicked() {
		PlayerEditOver(false);
	}

	private void PlayerEditOver(bool anyChangesMade) {
		// The callback fires only when changes were saved; cancelling or a clean save just
		// destroys the window.
		if(anyChangesMade && OnPlayerEdited != null) {
			OnPlayerEdited(anyChangesMade);
		}

		Destroy(gameObject);
	}
}

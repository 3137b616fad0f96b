/*
 * Shows one encounter's fight screen: the boss widget, battle prices in the encounter's currency,
 * rally and curse controls, and a damage leaderboard, and it starts a normal or strong battle.
 * SetupEncounter fills every widget from the Encounter and from the player's data held by
 * GameInfoManager, and it runs again after a successful rally so the buttons show the new rally
 * list and charge count. Assigning Encounter rebuilds the leaderboard, and while the panel is
 * enabled, OnEncounterChanged events for the same Id rebuild it again. An attack click checks hero
 * capacity, team health and balance, stores the chosen type and price, and then JoinEncounter asks
 * the server. Only a non-null reply deducts that price and starts the battle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;
using System;
using CodeStage.AntiCheat.ObscuredTypes;


public class EncounterFightPanel : MenuPanel
{
    /// <summary>
    /// Boss widget instance spawned by SetupEncounter. It is kept so its OnEncounterKilled handler
    /// can be removed before the old instance is destroyed and replaced.
    /// </summary>
    [SerializeField] EncounterBaseInfoUI BossInfoUI;
    [SerializeField] public GameObject EncounterInfoPrefab;
    [SerializeField] public GameObject EncounterInfoPlace;

    [SerializeField] public GameObject DamageDoneInfoList_GO;
    [SerializeField] public GameObject DamageDoneInfo_Prefab;
    [SerializeField] public Text Title_Text;
    [SerializeField] public VC_Label VC_Label;
    [SerializeField] public Text KeysPrice_Text;
    [SerializeField] public Text KeysPriceStrong_Text;
    [SerializeField] public Image KeyImage_Image;
    [SerializeField] public Image KeyImageStrong_Image;
    [SerializeField] public Button BattleFight_Button;
    [SerializeField] public Button BattleFightStrong_Button;
    [SerializeField] public Text RallyHint_Text;
    [SerializeField] public Button Rally_Button;
    [SerializeField] public Text RallyButton_Text;
    [SerializeField] public GameObject RestingTimer_GO;
    [SerializeField] public GameObject Curse_GO;
    [SerializeField] public Button Curse_Button;
    [SerializeField] public Image Class_Image;

    /// <summary>
    /// Which of the player's decks the attack buttons check. SetupEncounter sets it to GUILD for
    /// guild encounters and to WORLD for every other group type.
    /// </summary>
    private Decks.DECK_SET EncounterDeckSet;
    
    /// <summary>
    /// Price and battle type picked by the last attack click. OnEncounterJoined reads them later,
    /// so they must be set before JoinEncounter runs.
    /// </summary>
    ObscuredInt ChoosenBattlePrice = 1;
    private LegendaryGlobals.BATTLE_TYPE ChoosenBattleType;

    EncounterInfo encounter;
    public EncounterInfo Encounter
    {
        get
        {
            return encounter;
        }
        // Setting the encounter rebuilds the leaderboard at once, so the value must be non-null
        // and must carry a DamageDoneList.
        set
        {
            encounter = value;
            RefreshDamageDoneList();
        }
    }

    public void OnEnable()
    {
        // Subscribes while the panel is enabled. OnDisable removes the same handler, so a disabled
        // panel ignores encounter updates.
        GameInfoManager.instance.OnEncounterChanged += OnPlayerInflictedDamageToEnemy;
    }

    public override void OnDisable()
    {
        GameInfoManager.instance.OnEncounterChanged -= OnPlayerInflictedDamageToEnemy;
        base.OnDisable();
    }
    
    /// <summary>
    /// Receives every changed encounter, but only one with the same Id as the shown encounter
    /// triggers a rebuild. The list is rebuilt from the Encounter this panel already holds, not
    /// from the argument.
    /// </summary>
    public void OnPlayerInflictedDamageToEnemy(EncounterInfo _encounterInfo)
    {
        if (Encounter != null && Encounter.Id == _encounterInfo.Id)
        {
            Debug.Log("Ok prislo i me, Fight panelu ze se zmenil ten damage done:");
            Debug.Log("Hash_Encounter :" + Encounter.Id + " : " + Encounter.GetHashCode());
            RefreshDamageDoneList();
        }
    }

    public void EnemyIntelClicked()
    {
       QuestsMenuManager.instance.EncounterIntelPanel.Setup(Encounter);
       QuestsMenuManager.instance.EncounterIntelPanel.ShowPanel(this);
    }

    /// <summary>
    /// Raised by the boss widget. It leaves this panel through BackButton_Clicked, then opens the
    /// rewards panel for the same encounter, with the encounters panel as its back target.
    /// </summary>
    public void OnEncounterKilled()
    {
        Debug.Log("Enemy is Dead!");
        BackButton_Clicked();
        QuestsMenuManager.instance.EncounterRewardsPanel.SetupEncounter(Encounter, true);
        QuestsMenuManager.instance.EncounterRewardsPanel.ShowPanel(QuestsMenuManager.instance.EncountersPanel);
    }

    /// <summary>
    /// Can be called repeatedly on the same panel. The old widget's handler is removed first so
    /// that one kill event calls OnEncounterKilled only once.
    /// </summary>
    public void SetupEncounter(EncounterInfo _encounter)
    {
        Debug.Log("Ok nastavuju Fight Encounter UI  - Hash_Encounter :" + _encounter.Id + " : " + _encounter.GetHashCode());

        if (BossInfoUI != null)
        {
            BossInfoUI.OnEncounterKilled -= OnEncounterKilled;
        }

        Encounter = _encounter;

        // The previous boss widget is destroyed and a fresh one is spawned under
        // EncounterInfoPlace before its kill event is subscribed.
        Utils.DestroyAllChildren(EncounterInfoPlace.transform);
        BossInfoUI = Utils.CreateGameObject<EncounterBaseInfoUI>(EncounterInfoPrefab, EncounterInfoPlace.transform, false, false);
        Debug.Log("Prihlasuju se k OnKilled");
        BossInfoUI.OnEncounterKilled += OnEncounterKilled;

        Debug.Log("Nastavuju Encounter");
        BossInfoUI.Encounter  = Encounter;
        Title_Text.text = Encounter.CardDefinition.Name;
        VC_Label.Setup(Encounter.BattlePriceVCType);
        KeysPrice_Text.text = Encounter.BattlePriceAmount.ToString();
        KeysPriceStrong_Text.text = Encounter.BattlePriceAmountStrong.ToString();
        KeyImage_Image.sprite = Encounter.KeyIconSprite;
        KeyImageStrong_Image.sprite = Encounter.KeyIconSprite;

        //Rally UI:
        if (Encounter.IsMemberOfEncounter(GameInfoManager.instance.PlayerInfo.PlayerID))
        {
            // A member only needs enough balance. For example, with balance 5, a normal price of 3
            // and a strong price of 6, only the normal button is enabled.
            BattleFight_Button.interactable = (long)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(Encounter.BattlePriceVCType) >= Encounter.BattlePriceAmount;
            BattleFightStrong_Button.interactable = (long)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(Encounter.BattlePriceVCType) >= Encounter.BattlePriceAmountStrong;
        }
        else
        {
            // A non-member also needs a free slot, because IsEncounterFull compares Members.Count
            // with MembersMax.
            BattleFight_Button.interactable = (long)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(Encounter.BattlePriceVCType) >= Encounter.BattlePriceAmount && !Encounter.IsEncounterFull();
            BattleFightStrong_Button.interactable = (long)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(Encounter.BattlePriceVCType) >= Encounter.BattlePriceAmountStrong && !Encounter.IsEncounterFull();
        }

        // The rally button is visible to any guild player but is enabled only for a world
        // encounter the player has joined, with at least one charge, unrallied guildmates left and
        // a free slot.
        Rally_Button.gameObject.SetActive(GameInfoManager.instance.PlayerInfo.IsInGuild);
        // This returns -1 when the player has no guild, so that case never matches the == 0 hint
        // branch and fails the > 0 check above.
        int guildmatesLeftToRally = Encounter.GetNumberOfGuildmatesLeftToRally();
        Debug.Log("guildmatesLeftToRally : " + guildmatesLeftToRally);

        Rally_Button.interactable = Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD
                && Encounter.IsMemberOfEncounter(GameInfoManager.instance.PlayerInfo.PlayerID)
                && (int)GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RallyGuildCharges > 0
                && guildmatesLeftToRally > 0
                && !Encounter.IsEncounterFull();


        // Branches are tested in order. For world encounters, having no guildmates left wins over
        // the player's own rally state, followed by already rallied, then member not yet rallied,
        // then non-member. Guild encounters get their own hint, and any other group type clears
        // the text.
        if (guildmatesLeftToRally == 0 && Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD)
        {
            RallyHint_Text.text = Utils.GetLocalizedText(string.Empty, "RallyAllAlliesRalliedAlready");
            RallyHint_Text.color = Color.yellow;
        }
        else if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD  && Encounter.Rallies.Contains(GameInfoManager.instance.PlayerInfo.PlayerID))
        {
            RallyHint_Text.text = Utils.GetLocalizedText(string.Empty, "RallyAlliesFinished");
            RallyHint_Text.color = Color.green;
        }
        else if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD && !Encounter.Rallies.Contains(GameInfoManager.instance.PlayerInfo.PlayerID) && Encounter.IsMemberOfEncounter(GameInfoManager.instance.PlayerInfo.PlayerID))
        {
            RallyHint_Text.text = Utils.GetLocalizedText(string.Empty, "RallyAlliesHint");
            RallyHint_Text.color = Color.gray;
        }
        else if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD && !Encounter.Rallies.Contains(GameInfoManager.instance.PlayerInfo.PlayerID) && !Encounter.IsMemberOfEncounter(GameInfoManager.instance.PlayerInfo.PlayerID))
        {
            RallyHint_Text.text = Utils.GetLocalizedText(string.Empty, "RallyAlliesReq");
            RallyHint_Text.color = Color.gray;
        }
        else if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD)
        {
            RallyHint_Text.text = Utils.GetLocalizedText(string.Empty, "RallyGuildHint");
            RallyHint_Text.color = Color.gray;
        }
        else
        {
            RallyHint_Text.text = string.Empty;
            RallyHint_Text.color = Color.gray;
        }

        if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD)
        {
            EncounterDeckSet = Decks.DECK_SET.GUILD;
        }
        else
        {
            EncounterDeckSet = Decks.DECK_SET.WORLD;
        }

        Class_Image.sprite = AssetManager.instance.ImageManager.GetHeroClassIcon(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass);
        Curse_Button.image.color = Utils.GetColorByHeroClass(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass, true);
        // The charge label and its parent show only while charges remain. The resting timer shows
        // when charges are zero or below.
        RallyButton_Text.text = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RallyGuildCharges.ToString();
        RallyButton_Text.transform.parent.gameObject.SetActive((int)GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RallyGuildCharges > 0);
        RestingTimer_GO.SetActive((int)GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RallyGuildCharges <= 0);
    }

    public void CurseButtonClicked()
    {
        // Sends a curse request for this encounter's Id, with OnCurseCast as the callback.
        GameSparksManager.instance.CastCurse(Encounter.Id, OnCurseCast);
    }

    private void OnCurseCast(bool result)
    {

    }


    public void RallyButtonClicked()
    {
        // The list sent is empty; the allies actually rallied come back through OnAlliesRallied.
        List<string> alliesToRally = new List<string>();
        GameSparksManager.instance.RallyAllies(alliesToRally, true, Encounter.Id, OnAlliesRallied);
    }

    /// <summary>
    /// A failed result changes nothing. With allies returned, each one found in the guild is added
    /// to Rallies and named in the notice, unknown Ids are shown as Guest and not added, the player
    /// is added as well, and one rally charge is spent. With an empty list, each guild member
    /// missing from Rallies is added locally. Either way, SetupEncounter then redraws the panel.
    /// </summary>
    private void OnAlliesRallied(bool result, List<string> ralliedAllies)
    {
        if (result)
        {
            if (ralliedAllies.Count > 0)
            {
                GuildmemberInfo guildmate = null;
                string ralliedAlliesNames = "<color=\"green\">";

                //Add Allies to Encounter:
                foreach (string ally in ralliedAllies)
                {
                    guildmate = GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(ally);
                    if (guildmate != null)
                    {
                        ralliedAlliesNames += guildmate.PlayerName + ", ";
                        // Added without the Contains check that the empty-list branch below uses.
                        Encounter.Rallies.Add(guildmate.PlayerID);
                    }
                    else
                    {
                        ralliedAlliesNames += "Guest, ";
                    }
                }

                ralliedAlliesNames += "</color>";

                ImmortalUIManager.instance.NotificationPanel.Show("<color=\"green\">" + ralliedAllies.Count.ToString() + "</color> allies has been rallied : " + ralliedAlliesNames + " !", 6);

                //Add Player to Encounter:
                Encounter.Rallies.Add(GameInfoManager.instance.PlayerInfo.PlayerID);

                // The local charge count drops by one, and the SetupEncounter call below uses it
                // for the charge label and the resting timer.
                GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RallyGuildCharges--;
            }
            else
            {
                ImmortalUIManager.instance.NotificationPanel.Show("All Allies are already Rallied to this Boss!", 3);

                foreach (GuildmemberInfo gm in GameInfoManager.instance.PlayerInfo.GuildInfo.Members)
                {
                    if (!Encounter.Rallies.Contains(gm.PlayerID))
                    {
                        Encounter.Rallies.Add(gm.PlayerID);
                    }
                }

            }
            SetupEncounter(Encounter);
        }
    }

    /// <summary>
    /// The gates run in order. Exceeded hero capacity opens the too-many-heroes window, and an
    /// active team with zero total health shows a notice. A balance below the price returns with no
    /// message.
    /// </summary>
    public void AttackButtonClicked()
    {
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.IsCardCapacityExceeded())
        {
            AssetManager.instance.SpawnTooManyHeroesWindow();
            return;
        }

        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(EncounterDeckSet).DeckCards.GetTotalHealth() <= 0)
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Choose your team!", 3);
            return;
        }

        if ((long)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(Encounter.BattlePriceVCType) >= Encounter.BattlePriceAmount)
        {
            ChoosenBattleType = LegendaryGlobals.BATTLE_TYPE.NORMAL;
            ChoosenBattlePrice = Encounter.BattlePriceAmount;
            JoinEncounter();
        }
    }

    /// <summary>
    /// Same gates as AttackButtonClicked, but priced with BattlePriceAmountStrong and using the
    /// STRONG battle type.
    /// </summary>
    public void AttackStrongerButtonClicked()
    {
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.IsCardCapacityExceeded())
        {
            AssetManager.instance.SpawnTooManyHeroesWindow();
            return;
        }

        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(EncounterDeckSet).DeckCards.GetTotalHealth() <= 0)
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Choose your team!", 3);
            return;
        }

        if ((long)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(Encounter.BattlePriceVCType) >= Encounter.BattlePriceAmountStrong)
        {
            ChoosenBattleType = LegendaryGlobals.BATTLE_TYPE.STRONG;
            ChoosenBattlePrice = Encounter.BattlePriceAmountStrong;
            JoinEncounter();
        }
    }

    void JoinEncounter()
    {
        // The loading screen stays up until OnEncounterJoined hides it, on either outcome.
        ImmortalUIManager.instance.LoadingScreen.Show();
        GameSparksManager.instance.JoinEncounter(Encounter.Id, ChoosenBattleType, OnEncounterJoined);
    }
    
    /// <summary>
    /// A non-null reply means the join succeeded. The stored price is subtracted in the reply's
    /// currency, the shared encounter record is updated, and the battle starts with this panel's
    /// Encounter and the chosen type. A null reply only hides the loading screen and charges
    /// nothing.
    /// </summary>
    void OnEncounterJoined(EncounterInfo _encounter)
    {
        if(_encounter != null)
        {
            Debug.Log("Ocividne jsi byl jen Watcher, tak te davam jako membera!");
            GameInfoManager.instance.PlayerCurrecy.SubVC(_encounter.BattlePriceVCType, ChoosenBattlePrice);
            GameInfoManager.instance.UpdateEncounter(_encounter);

            GameInfoManager.instance.SceneTransportData.SetupBattle(Encounter, ChoosenBattleType);
            ImmortalUIManager.instance.StartBattle();
        }
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }

    /// <summary>
    /// Rebuilds the leaderboard from scratch. DamageDoneList is sorted in place by damage, highest
    /// first, and one entry is spawned per record with placings 1, 2, 3 and so on. For example,
    /// damages 40, 90 and 10 give place 1 to 90, place 2 to 40 and place 3 to 10.
    /// </summary>
    public void RefreshDamageDoneList()
    {
        Utils.DestroyAllChildren(DamageDoneInfoList_GO.transform);

        // The sort reorders the encounter's own list, so other readers see the new order. Equal
        // damage gets consecutive places in whatever order List.Sort leaves them.
        Encounter.DamageDoneList.Sort((EncounterInfo.DamageDoneInfo a, EncounterInfo.DamageDoneInfo b) => ((int)b.Damage).CompareTo((int)a.Damage));
        int placing = 1;

        foreach (EncounterInfo.DamageDoneInfo damageInfo in Encounter.DamageDoneList)
        {
            DamageDoneInfoEntryUI entry = Utils.CreateGameObject<DamageDoneInfoEntryUI>(DamageDoneInfo_Prefab, DamageDoneInfoList_GO.transform, false, false);
            entry.SetDamageDoneInfo(damageInfo, Encounter, placing);
            entry.OnButtonClicked += OnDamageDoneButtonClicked;
            placing++;
        }
    }

    private void OnDamageDoneButtonClicked(DamageDoneInfoEntryUI entry)
    {
        // Fetches the clicked entry's player from the server. OnGetPlayerInfo then opens that
        // profile with this panel as the back target.
        GameSparksManager.instance.GetPlayerInfo(entry.DamageInfo.PlayerID, OnGetPlayerInfo);
    }

    private void OnGetPlayerInfo(PlayerInfo playerInfo)
    {
        ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(playerInfo, this);
    }

    public void EncounterHelp_Clicked()
    {
        // Only world and guild encounters have a help prompt; any other group type shows nothing.
        if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD)
        {
            AssetManager.instance.SpawnPromptWindow(null, Utils.GetLocalizedText(string.Empty, "EncounterWorld_Help"));
        } else if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD)
        {
            AssetManager.instance.SpawnPromptWindow(null, Utils.GetLocalizedText(string.Empty, "EncounterGuild_Help"));
        }
    }

}

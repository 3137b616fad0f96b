// The game's scenes, built in code (Unity scenes and prefabs are not written): which root objects carry
// which of the game's components, and the few things the editor set by hand. The rest of each scene is blank
// placeholders (see SceneBuilder).
using System;
using System.Collections.Generic;
using DuloGames.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Register copies these space-separated tables into SceneBuilder's static tables, and the two
    /// builders below read them while Activate fills placeholders. A scene built here therefore
    /// only gets the wiring, list sizes and prefab components listed in these strings if Register
    /// has run before it is loaded.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// This is the scene loaded first, the main menu. Its first build also makes the objects
        /// that live through later scene loads.
        /// </summary>
        public const string First = ImmortalUIManager.MAIN_MENU_SCENE_NAME;

        /// <summary>Prefab fields and the component their users take from an instance.</summary>
        const string Prefabs =
            "AchievementMessage_Prefab=GSAchievementMessageUI AffinityBonusEntryPrefab=AffinityBonusEntryUI "
            + "AwakenEffectUIPrefab=AwakenEffectUI CampaignMissionUIEntryPrefab=CampaignMissionEntryUI cellViewPrefab=TrippleCardCellView "
            + "CardReward_Prefab=CardReward ChooseItemEntry_Prefab=ChooseItemOfferEntryUI "
            + "ChooseNameWindow_Prefab=ChooseNameWindow CountryChooserWindowPrefab=CountryChooser "
            + "CountryEntryUI_Prefab=CountryEntryUI CraftItemsRequirements_Prefab=GenericRewardUI "
            + "DamageDoneInfo_Prefab=DamageDoneInfoEntryUI DamageLabel_Prefab=DamageLabel DeckIntelPrefab=DeckIntel "
            + "DialyStagedReward_Prefab=DailyStagedRewardEntryUI DungeonEntryPrefab=DungeonEntryUI "
            + "DungeonMissionEntryUI_Prefab=DungeonMissionEntryUI EditGuildWindowPrefab=EditGuildProfileWindow "
            + "EditPlayerWindowPrefab=EditPlayerProfileWindow EncounterEntry_Prefab=EncounterBaseInfoUI "
            + "EncounterInfoPrefab=EncounterBaseInfoUI EnemyHeroUI_Prefab=EnemyBattleCardUI "
            + "EvolveEffectUIPrefab=CardEvolveEffectUI GameItemPrefab=GenericRewardUI GenericRewardPrefab=GenericRewardUI "
            + "GenericReward_Evolve_Prefab=GenericRewardUI GenericReward_Prefab=GenericRewardUI "
            + "GoodieTimerEntryPrefab=GoodieTimerEntryUI GuildSlayerBonusEntryPrefab=GuildBossSlayerBonusEntryUI "
            + "GuildmemberEntry_Prefab=GuildmemberEntryUI HeroCardPrefab=HeroCardMediumUI "
            + "HeroClassChooserWindowPrefab=HeroClassChooserWindow HeroClassEntryUI_Prefab=HeroClassEntryUI "
            + "HeroClassTalentEntryPrefab=HeroClassTalentEntryUI HeroClassTalentEntryUI_Prefab=HeroClassTalentEntryUI "
            + "HistoryEntry_Prefab=GuildTreasuryHistoryEntryUI InboxDescription_Prefab=InboxDescriptionUI "
            + "InboxEntryIU_Prefab=InboxEntryUI InboxMessageEntryIU_Prefab=InboxMessageEntryUI "
            + "InboxRateMeEntryIU_Prefab=InboxRateMeEntryUI InventoryButtonPrefab=InventoryButton "
            + "ItemDescription_Prefab=ItemDescriptionUI ItemEntryIU_Prefab=ItemEntryUI ItemEntry_Prefab=ItemEntryUI "
            + "ItemHintPrefab=ItemHintUI ItemToSendPrefab=GenericRewardUI JoinGuild_Entry_Prefab=JoinGuildEntryUI "
            + "LeaderboardsGuildsEntry_Prefab=LeaderboardsGuildEntryUI "
            + "LeaderboardsPlayerRewardEntry_Prefab=LeaderboardPlayerRewardEntryUI "
            + "LeaderboardsPlayersEntry_Prefab=LeaderboardsPlayersEntryUI "
            + "LeaderboardsPlayersSoloEntry_Prefab=LeaderboardsPlayersEntryUI "
            + "LeaderboardsRewardTitleEntry_Prefab=LeaderboardPlayerRewardEntryUI LeaderboardsRewardsRankTitlePrefab=LeaderboardRewardsRankTitleCellView "
            + "LeaderboardRewardsPlayerRewards=LeaderboardsRewardsPlayerCellView LeaderboardRewardsGuildTreasuryRewards=LeaderboardsRewardsPlayerGuildCellView "
            + "LoginDeniedMessagePrefab=LoginDeniedMessage "
            + "MissionReward_Prefab=GenericRewardUI NoGuildFound_Prefab=JoinGuildEntryUI "
            + "OfferEntry_Prefab=GuildMarketOfferEntryUI OfferedItemPrefab=GenericRewardUI "
            + "PackItemEntry_Prefab=RewardPackButtonUI PackOpeningEffect_Prefab=PackOpeningEffect "
            + "PassiveAbilityPrefab=PassiveSkillEntryUI PassiveSkillEntryPrefab=PassiveSkillEntryUI "
            + "PlayerHeroUI_Prefab=PlayerBattleCardUI PlayerNameCellPrefab=LeaderboardsPlayersPlayerNameCellView RankRewardCellPrefab=LeaderboardPlayers_RankReward_CellView "
            + "PlayerMessageEntryPrefab=PlayerChatMessageUI PlayerPortraitEntryUI_Prefab=PortraitEntryUI "
            + "PortraitChooserWindowPrefab=PortraitChooser PowerUpEffectUIPrefab=CardPowerUpEffectUI "
            + "Prefab_DeckPanelPrefab=DeckPanel Prefab_EmptyCardInDeckPrefab=HeroCardMediumUI "
            + "Prefab_GuidedParticle=GuidedParticle Prefab_HeroCardMediumUI=HeroCardMediumUI "
            + "Prefab_Particle_AttackImpact_Prefab=ParticleSystem Prefab_Particle_AttackInit_Prefab=ParticleSystem "
            + "Prefab_Particle_Attack_Prefab=ParticleSystem PromoDealPrefab=PromoDeal PromotionTitle_Prefab=PromotionTitle "
            + "PromptWindowAdvancedPrefab=PromptWindowAdvanced PromptWindowInputFieldPrefab=PromptWindowInputField "
            + "PromptWindowPrefab=PromptWindow RailElement_Prefab=RailElement RankGainedUIPrefab=RankGainedEffectUI "
            + "RateMeStarsChooserPrefab=RateMeStarsChooser RateMeWindowPrefab=RateMeWindow RefreshGuild_Button_Prefab=UI.Button "
            + "RequestedItemPrefab=GenericRewardUI RewardPackButtonPrefab=RewardPackButtonUI RewardPrefab=GenericRewardUI "
            + "Reward_Prefab=GenericRewardUI SpellEffect_Impact_Particle=ParticleSystem SpellEffect_Init_Particle=ParticleSystem "
            + "SpellEffect_Projectile_Particle=ParticleSystem StoreItemEntry_Prefab=StoreItemEntryUI SystemMessageEntryPrefab=SystemChatMessageUI "
            + "TooManyHeroesWindowPrefab=TooManyHereoesWindow TreasureRewardsUIPrefab=TreasureRewardsUI "
            + "VCLabelPrefab=VC_Label VictoryConditionPrefab=EncounterVictoryCondition WorldSlayerBonusEntryPrefab=WorldBossSlayerBonusEntryUI ";

        /// <summary>List fields the editor filled with so many objects.</summary>
        const string Lists = "RateMeStarsChooser.StarsListGO=5 DecksListUI.DeckPlaces=3 PackOpeningEffect.CardPlaces=5 DeckPanel.CardPlaces_GO=5 StarsPanel.Stars_GO=7 StarsPanel.StarsON_GO=7 StarsPanel.StarsOFF_GO=7 TrippleCardCellView.cardsCellView=3 "
            + "EnemiesUISection.EnemyPlaces=5 BattleSummaryPanel.BigStars_GO=3";

        /// <summary>Objects the editor placed under a panel (or object) that no field references ("Name:Type" names one).</summary>
        const string Placed = "ShopPanel=ShopItemUI,ShopItemUI,InappDealWindow InappDealWindow=Purchasing.IAPButton StorePanel=PromoDealsTab,ChooseClassTeaserWindow,ShareButton "
            + "BattlePanel=BattleStatsUISection EncountersPanel=TopEntriesLastEventHighlightUI SettingsPanel=ClaimBetaInappPurchases_Input:UI.InputField";

        /// <summary>The store's products behind the shop rows' and the in-app deal's buttons, in that order.</summary>
        const string Products = "gems_500 gems_1200 gems_10000_deal";

        /// <summary>
        /// Events wired in the editor to a method of the event's owner ("Type.Field.event", through a field's field or a
        /// button object): the buttons that the game switches off or hides, the InputFields that end an edit, animation events.
        /// </summary>
        const string EditorCalls =
            "CardPowerUpEffectUI.ShowCardAnim.onComplete=ShowRarityUpEffect CardEvolveEffectUI.ShowCardAnim.onComplete=ShowRarityUpEffect "
            + "AwakenEffectUI.ShowCardAnim.onComplete=ShowAwakenUpEffect FortuneFavorOffer.AddBonusEffect_Tween.onStart=BonusExpEffectStarted "
            + "FortuneFavorOffer.AddBonusEffect_Tween.onComplete=BonusExpEffectFinieshed BattleSummaryPanel.TitleAnim.onComplete=PlayStarsAnim "
            + "EvolvePanel.EvolveButton.onClick=EvolveButtonClicked AwakenPanel.AwakenButton.onClick=AwakeButtonClicked "
            + "AwakenPanel.ChooseCardButton.onClick=ChooseButtonClicked CraftPanel.CraftButton.onClick=CraftButtonClicked "
            + "StoreItemEntryUI.Purchase_Button.onClick=PurchaseButton_Clicked DailyStagedRewardEntryUI.Claim_Button.onClick=ClaimButtonClicked "
            + "CardCellView.CardUI.CardButton.onClick=ButtonClicked HeroCardMediumUI.CardButton.onClick=CardClicked "
            + "PlayerProfilePanel.Promotion_Button.onClick=PromoteButton_Clicked PlayerProfilePanel.Demotion_Button.onClick=DemoteButton_Clicked "
            + "PlayerProfilePanel.EditProfileButton_GO.onClick=EditPlayerProfileClicked GuildMarketPanel.CreateOffer_Button.onClick=CreateOfferButton_Clicked "
            + "ItemDescriptionUI.ClaimButton_GO.onClick=ClaimButton_Clicked ItemDescriptionUI.SendButton_GO.onClick=SendButon_Clicked "
            + "CardsPanel.IncreaseCapacity_Button.onClick=IncreaseCardCapacityClicked PackInfoPanel.Open_Button.onClick=OpenButton_Clicked "
            + "BattleSummaryPanel.CloseButton.onClick=Close TreasureRewardsUI.BackShadow_Button.onClick=CloseButton_Clicked "
            + "PowerUpPanel.PowerUpButton.onClick=PowerUpButton_Clicked LeaderboardPlayers_RankReward_CellView.Reward_Button.onClick=ButtonClicked "
            + "LeaderboardPlayerRewardEntryUI.Reward_Button.onClick=ButtonClicked TeamChooserPanel.Battle_Button.onClick=BattleButtonClicked "
            + "DeathReviveOffer.WatchVideoAd_Button.onClick=WatchAdClicked DeathReviveOffer.ReviveForGems_Button.onClick=PlayGemsClicked "
            + "GoodieTimerEntryUI.Button.onClick=ButtonClicked SendItemsPanel.Send_Button.onClick=SendButton_Clicked "
            + "DungeonMissionEntryUI.MissionButton.onClick=ButtonClicked CampaignMissionEntryUI.MissionButton.onClick=ButtonClicked "
            + "CardPowerUpEffectUI.Close_Button.onClick=CloseButton_Clicked CardEvolveEffectUI.Close_Button.onClick=CloseButton_Clicked "
            + "AwakenEffectUI.Close_Button.onClick=CloseButton_Clicked FortuneFavorOffer.WatchVideoAd_Button.onClick=WatchAdClicked "
            + "FortuneFavorOffer.ReviveForGems_Button.onClick=DrawFortuneForGemsClicked FortuneFavorOffer.AcceptFate_Button.onClick=BackClicked "
            + "CardInfoPanel.AwakenButton.onClick=Awaken_Clicked CardInfoPanel.EvolveButton.onClick=Evolve_Clicked "
            + "CardInfoPanel.PowerUpButton.onClick=PowerUp_Clicked CardInfoPanel.SwapButton.onClick=Swap_Clicked "
            + "CardInfoPanel.UnequipButton.onClick=Unequip_Clicked RateMeWindow.ClaimRewardButton.onClick=ClaimRewardClicked "
            + "BattlePanel.Back_Button.onClick=BackButton_Clicked ChooseNameWindow.Ok_Button.onClick=OkButtonClicked "
            + "GenericRewardUI.ClickButton.onClick=Clicked GuildMarketOfferEntryUI.Exchange_Button.onClick=ExchangeClicked "
            + "PortraitEntryUI.TheButton.onClick=ButtonClicked EncounterFightPanel.BattleFight_Button.onClick=AttackButtonClicked "
            + "EncounterFightPanel.BattleFightStrong_Button.onClick=AttackStrongerButtonClicked EncounterFightPanel.Rally_Button.onClick=RallyButtonClicked "
            + "LeaderboardsGuildsPanel.MyGuild_Toggle.onValueChanged=GuildSoloLeaderboards_Clicked "
            + "GuildProfilePanel.Join_Button.onClick=JoinGuildButton_Clicked GuildProfilePanel.ApplyToJoin_Button.onClick=ApplyToJoinButton_Clicked "
            + "GuildProfilePanel.Share_Button.onClick=ShareButton_Clicked GuildProfilePanel.Leave_Button.onClick=LeaveGuildButton_Clicked "
            + "GuildProfilePanel.DropGuild_Button.onClick=DropGuildButton_Clicked GuildProfilePanel.EditGuildButton_GO.onClick=EditGuildButton_Clicked "
            + "SettingsPanel.LinkButton.onClick=LinkGooglePlayClicked NotificationPanel.Action_Button.onClick=ActionButton_Clicked "
            + "PromptWindow.NOButton_GO.onClick=NoButtonClicked PromptWindowAdvanced.Button_1_GO.onClick=FirstButtonClicked "
            + "PromptWindowAdvanced.Button_2_GO.onClick=SencondButtonClicked PromptWindowAdvanced.Button_3_GO.onClick=ThirdButtonClicked "
            + "CampaignPanel.NextChapter_Button.onClick=NextCampaign CampaignPanel.PreviousChapter_Button.onClick=PreviousCampaign "
            + "EncounterRewardsPanel.ClaimButton_GO.onClick=ClaimButton_Clicked "
            + "GuildChatPanel.ChatMessageInput.onEndEdit=OnMessageSubmited EditGuildProfileWindow.Description_Input.onEndEdit=OnBioEdited "
            + "EditPlayerProfileWindow.Bio_Input.onEndEdit=OnBioEdited SettingsPanel.RedeemInput.onEndEdit=RedeemCodeInputEditFinished "
            + "SettingsPanel.ClaimBetaInappPurchases_Input.onEndEdit=ClaimBetaInappPurchasesEditFinished";

        /// <summary>Objects the editor put in a container of their own.</summary>
        const string Contained = "FortuneFavorOffer.WatchVideoAd_Button FortuneFavorOffer.ReviveForGems_Button DeathReviveOffer.WatchVideoAd_Button";

        /// <summary>Objects the editor put under another object of the same owner: "Type.Field=ParentField".</summary>
        const string Parents = "CampaignMissionEntryUI.Price_Text=PricePanel DamageLabel.Vulnerable_Damage_Text=Vulnerable_GO "
            + "DamageLabel.Normal_Damage_Text=Normal_GO DamageLabel.Resistant_Damage_Text=Resistant_GO DamageLabel.ClassBonusHint_Text=ClassBonusHint_GO "
            + "ComboBar.ComboName_Text=ComboUI_GO ComboBar.ComboBonus_Text=ComboUI_GO DeathReviveOffer.ReviveForAdPrice_Text=ReviveForGems_Button "
            + "GoodieTimerEntryUI.GoodieTimerName_Locked_Text=Locked_GO GoodieTimerEntryUI.GoodieTimerIcon_Locked_Image=Locked_GO "
            + "GoodieTimerEntryUI.Class_GO_Locked=Locked_GO GoodieTimerEntryUI.RankNeeded_Text=Locked_GO CardCellView.CardUI=container "
            + "JoinGuildPanel.Search_Input=JoinGuildWindow JoinGuildPanel.GuildName_Input=CreateGuildWindow JoinGuildPanel.GuildDescription_Input=CreateGuildWindow "
            + "GuildMarketPanel.OfferableItems_GO=CreateOffer_GO GuildMarketPanel.RequestableItems_GO=CreateOffer_GO GuildMarketPanel.OfferedItem_Text=CreateOffer_GO "
            + "GuildMarketPanel.RequestedItem_Text=CreateOffer_GO GuildMarketPanel.OfferedCount_Input=CreateOffer_GO GuildMarketPanel.RequestedCount_Input=CreateOffer_GO";

        /// <summary>Fields the game sets at run time, left empty in the prefabs.</summary>
        const string LeftEmpty = "RailElement.Ability RailElement.CreatorOwner EncounterFightPanel.BossInfoUI EncountersPanel.Search_GO "
            + "PlayerProfilePanel.EditPlayerProfileWindow_Temp";

        /// <summary>The combat rail's length in its own units (a token runs to x -952) and its scale in the world, where the needle moves.</summary>
        const float RailLength = 952f, RailScale = 0.0021f;

        /// <summary>
        /// Every table entry must have the form "Key=Value", because each loop reads Split('=')[1].
        /// Keys are overwritten rather than added, so a second call to Register leaves no duplicate
        /// entries in the dictionaries.
        /// </summary>
        public static void Register()
        {
            // Clearing the cache means the next Prefab call for any field name makes a new blank
            // prefab instead of returning one built before this call.
            SceneBuilder.Prefabs.Clear();
            // RemoveEmptyEntries is needed because Prefabs ends with a space, and a plain Split('
            // ') would yield an empty last entry whose Split('=')[1] throws. For example,
            // "PromptWindowPrefab=PromptWindow" maps that field name to the game's PromptWindow
            // type.
            foreach (string pair in Prefabs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                SceneBuilder.PrefabComponents[pair.Split('=')[0]] = FindType(pair.Split('=')[1]);
            // As an example, "StarsPanel.Stars_GO=7" makes Fill create seven placeholders, named
            // Stars_GO0 to Stars_GO6, when that field is null or an empty list.
            foreach (string pair in Lists.Split(' '))
                SceneBuilder.ListSizes[pair.Split('=')[0]] = int.Parse(pair.Split('=')[1]);
            // The child's name is the part before ':' if there is one, else the type's last dotted
            // segment. So "Purchasing.IAPButton" gives a child named IAPButton carrying
            // UnityEngine.Purchasing.IAPButton. "ShopItemUI,ShopItemUI" places two rows, which
            // WireShop later pairs with the first two products.
            foreach (string pair in Placed.Split(' '))
                SceneBuilder.Placed[FindType(pair.Split('=')[0])] = Array.ConvertAll(pair.Split('=')[1].Split(','),
                    p => new KeyValuePair<string, Type>(p.Split(':')[0].Split('.')[^1], FindType(p.Split(':')[^1])));
            // A key such as "CardCellView.CardUI.CardButton.onClick" is walked by
            // SceneBuilder.Wire. It follows the middle parts through fields or named children,
            // then adds the value's method of the owner as a persistent listener on the last
            // part's event.
            foreach (string pair in EditorCalls.Split(' '))
                SceneBuilder.EditorCalls[pair.Split('=')[0]] = pair.Split('=')[1];
            // Each listed field's placeholder gets a parent of its own named "<Field>_Holder"
            // under the owner's object, instead of sitting directly under the owner's object.
            SceneBuilder.Contained.UnionWith(Contained.Split(' '));
            // The move happens after Fill has set all of the owner's fields. For example,
            // DamageLabel.Normal_Damage_Text ends up under Normal_GO, so switching Normal_GO off
            // also hides that text.
            foreach (string pair in Parents.Split(' '))
                SceneBuilder.Parents[pair.Split('=')[0]] = pair.Split('=')[1];
            // SerializedFields skips these fields entirely, so Fill, Loaded and Asset never assign
            // them and they stay null until the game sets them.
            SceneBuilder.LeftEmpty.UnionWith(LeftEmpty.Split(' '));
            // A Values entry replaces anything Fill would otherwise put in the field. The same
            // object is assigned to every owner of that type, so the list and RectOffset below are
            // shared by all instances.
            SceneBuilder.Values["SwipePanel.MaxIndexCount"] = 3;
            SceneBuilder.Values["TutorialWellDoneLabel.WellDoneLabels"] = new List<string> { "WellDone", "Great", "Awesome" };
            SceneBuilder.Values["GuildChatEntryUI.textBuffer"] = new RectOffset();
            // Each scene name is paired here with the method that builds it.
            SceneManager.StandInRegister(ImmortalUIManager.MAIN_MENU_SCENE_NAME, BuildMainMenu);
            SceneManager.StandInRegister(ImmortalUIManager.BATTLE_SCENE_NAME, BuildBattle);
        }

        static Type FindType(string name)
        {
            return typeof(GameInfoManager).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name, true);
        }

        /// <summary>
        /// The first load also brings the objects that live through scene loads: the GameManager
        /// (GameSparks and the loaded data) and the immortal UI with the asset managers.
        /// </summary>
        static void BuildMainMenu()
        {
            // A fresh builder is made per load, so its roots and component list belong to this
            // scene only.
            SceneBuilder scene = new SceneBuilder();
            // A null GameInfoManager.instance marks the first build. On later main-menu loads the
            // long-lived roots already exist, so they are neither made again nor is the shop wired
            // a second time.
            bool first = GameInfoManager.instance == null;
            if (first)
            {
                // Components are added while the root is still inactive. They only come to life
                // when Activate switches the roots on, in the order they were made.
                scene.Root("GameManager", typeof(GameSparksManager), typeof(GameInfoManager), typeof(ServerTime), typeof(EventInfo), typeof(SceneTransportData));
                scene.Root("ImmortalUI", typeof(ImmortalUIManager), typeof(TutorialManager), typeof(AssetManager), typeof(CardManager), typeof(AudioManager), typeof(ImageManager));
            }
            // This root is made on every load of the main menu, unlike the two above.
            scene.Root("MainMenu", typeof(MainMenuManager), typeof(QuestsMenuManager));
            scene.Root("EventSystem", typeof(EventSystem));
            // The UI kit's character select: one character with its info, one without.
            GameObject characters = scene.Root("CharacterSelect", typeof(Demo_CharacterSelectMgr));
            foreach (string name in new[] { "Character", "CharacterWithoutInfo" })
            {
                // These children are made outside Root, so their components are not in the
                // builder's component list and Fill gives them no placeholders.
                GameObject character = new GameObject(name);
                character.transform.SetParent(characters.transform, false);
                // The info has to be set here, because nothing fills this field later.
                character.AddComponent<Demo_CharacterSelectChar>().info = name == "Character" ? new Demo_CharacterInfo() : null;
            }
            // Activate fills every placeholder, wires the editor calls, hides each MenuPanel's
            // Canvas_GO and then switches the roots on. The quest lists below exist only after
            // this step.
            scene.Activate();
            // The editor placed the quest lists inside the quests panel.
            QuestsMenuManager quests = QuestsMenuManager.instance;
            // This reparenting must come after Activate, because both lists are placeholders
            // created by Fill. Putting them under the quests panel's canvas makes them hide and
            // show with that panel.
            foreach (GameObject list in new[] { quests.DungeonsList_GO, quests.GoodieTimersList_GO })
                list.transform.SetParent(quests.QuestsPanel.Canvas_GO.transform, false);
            // Guarding with first keeps listeners from being added to the same IAP buttons on
            // every main-menu load.
            if (first)
                WireShop(ImmortalUIManager.instance.ShopPanel);
        }

        /// <summary>The editor's wiring of the shop: each IAP button's product and its purchase events to its row's panel or window.</summary>
        static void WireShop(ShopPanel shop)
        {
            // Products pair with rows by index: rows[0] takes products[0], rows[1] takes
            // products[1], and the deal takes products[rows.Length]. With the two placed rows, the
            // deal gets the third product, so the list must hold one more product than there are
            // rows.
            string[] products = Products.Split(' ');
            // Inactive objects are included, so rows under a canvas that Activate has hidden are
            // still found.
            ShopItemUI[] rows = shop.GetComponentsInChildren<ShopItemUI>(true);
            for (int i = 0; i < rows.Length; i++)
                Wire(rows[i].InappButton, products[i], shop.OnItemPurchased, shop.OnPurchaseFailed);
            InappDealWindow deal = shop.GetComponentInChildren<InappDealWindow>(true);
            // The deal window's button is the IAPButton child that the Placed table puts under
            // InappDealWindow.
            Wire(deal.GetComponentInChildren<IAPButton>(true), products[rows.Length], deal.OnItemPurchased, deal.OnPurchaseFailed);
        }

        /// <summary>
        /// These are runtime listeners added with AddListener, not persistent ones. The completed
        /// handler receives the Product, and the failed handler also receives the failure reason.
        /// </summary>
        static void Wire(IAPButton button, string productId, UnityAction<Product> completed, UnityAction<Product, PurchaseFailureReason> failed)
        {
            button.productId = productId;
            button.onPurchaseComplete.AddListener(completed);
            button.onPurchaseFailed.AddListener(failed);
        }

        /// <summary>
        /// The battle of any origin (SceneTransportData holds it), then what the editor laid out by hand before the
        /// first frame: the rail with the needle sweeping between its two ends, the 2D trigger boxes of the needle
        /// and the tokens, the enemy slots' show animation, hits per mana gain, the spell behaviour on the hero
        /// card, the revive offer and the summary's big stars hidden, and the tutorial's "well done" label hidden among the
        /// tutorial labels.
        /// </summary>
        static void BuildBattle()
        {
            SceneBuilder scene = new SceneBuilder();
            // BattleManager is the only root. Everything else in the battle scene is a placeholder
            // that Fill builds from its fields and their fields in turn.
            BattleManager battle = scene.Root("Battle", typeof(BattleManager)).GetComponent<BattleManager>();
            scene.Activate();

            CombatRail rail = battle.CombatRail;
            // With this scale, a token at x -952 in rail units lies 952 × 0.0021 ≈ 2.0 world units
            // from the rail's origin.
            rail.transform.localScale = Vector3.one * RailScale;
            // With worldPositionStays false, both markers keep their local positions, which are
            // now measured in the rail's own units.
            rail.Needle.EndMarker_GO.transform.SetParent(rail.transform, false);
            rail.Needle.StartMarker_GO.transform.SetParent(rail.transform, false);
            // Only the end marker is moved; the start marker keeps its local position, the rail's
            // origin.
            rail.Needle.EndMarker_GO.transform.localPosition = new Vector3(-RailLength, 0f, 0f);
            // The box size is given in the needle's local units, so the rail's scale shrinks it in
            // the world as well.
            rail.Needle.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(10f, 200f);
            // Prefab returns the cached prefab, the same one Fill gave the battle's fields, so
            // tokens instantiated later carry this collider. The cache survives scene loads, and
            // the null check keeps a second battle from adding a second box.
            GameObject token = SceneBuilder.Prefab("RailElement_Prefab");
            if (token.GetComponent<BoxCollider2D>() == null)
                token.AddComponent<BoxCollider2D>().size = new Vector2(80f, 80f);

            // EnemyPlaces holds five slots, per the Lists table, and each of them gets its own
            // animation with the id "show".
            foreach (GameObject place in battle.EnemyUISection.EnemyPlaces)
                place.AddComponent<DG.Tweening.DOTweenAnimation>().id = "show";
            // The mana bar's maximum is 5, the hits per mana gain named in the summary above.
            battle.ManaCounter.CounterBar.valueMax = 5;
            // The behaviour goes onto the hero card prefab's spell button, not onto a scene
            // object, and is guarded against a repeat like the token collider. OwnerSpellUI points
            // back at the button.
            PlayerCardSpellBattleUI spell = SceneBuilder.Prefab("PlayerHeroUI_Prefab").GetComponent<PlayerBattleCardUI>().SpellButton;
            if (spell.GetComponent<PlayerCardSpellBattleBehavior>() == null)
                spell.gameObject.AddComponent<PlayerCardSpellBattleBehavior>().OwnerSpellUI = spell;
            // Both objects are switched off after Activate has already brought them to life.
            battle.DeathReviveOffer.gameObject.SetActive(false);
            battle.TutorialLabels_GO.SetActive(false);
            // "TutorialWellDoneLabel" is not in the prefab table, so the component is passed
            // explicitly. Its WellDoneLabels list comes from Values when FillAll fills the prefab.
            // The copy is parented under the labels object hidden just above, so it starts hidden.
            UnityEngine.Object.Instantiate(SceneBuilder.Prefab("TutorialWellDoneLabel", typeof(TutorialWellDoneLabel)), battle.TutorialLabels_GO.transform);
            // BigStars_GO holds three objects, per the Lists table, and each is switched off.
            foreach (GameObject star in battle.BattleSummaryPanel.BigStars_GO)
                star.SetActive(false);
        }
    }
}

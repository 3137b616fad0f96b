/*
 * Displays one encounter card and keeps it current. Awake subscribes to the manager's
 * encounter-changed event and OnDestroy unsubscribes, and a change refreshes the card only when
 * its Id matches this encounter. Assigning Encounter calls RefreshUI, which restarts a
 * once-per-second timer for live encounters and recomputes every label, bar and state panel.
 * Removing a failed encounter asks the server first; the callback then drops the encounter locally
 * and destroys the card.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using EnergyBarToolkit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EncounterBaseInfoUI : MonoBehaviour {
	public Color Guild_Color;
	public Color World_Color;

	public Text EnemyName_Text;
	public Text FoundBy_Text;
	public Text LevelTitle_Text;
	public Text Level_Text;
	public Text EnemyHealth_Text;
	public Text Members_Text;
	public Text EndTime_Text;
	public Image EventType_Image;

	public EnergyBar HealthBar;
	public FilledRendererUGUI HealthBarRenderer;

	public GameObject ClaimReward_GO;
	public GameObject EnemyFailed_GO;
	public GameObject Normal_GO;
	public Image Elite_Image;
	public Image EnemyPortrait_Image;

	public Image RewardChest_Image;
	public Image Affinity_Image;


	public System.Action OnEncounterKilled;
	public DOTweenAnimation EndOfScrollAnim;

	public GameObject NewBanner_GO;

	/// <summary>
	/// Guards OnEncounterKilled so it fires at most once per card, even though RefreshUI runs
	/// repeatedly.
	/// </summary>
	bool EncounterKilledAlreadyCalled;

	private EncounterInfo encounter;

	public EncounterInfo Encounter { 
		get {
			return encounter;
		} 
		set {
			encounter = value;
			RefreshUI();
		}
	}

	public void OnDestroy() {
		GameInfoManager.instance.OnEncounterChanged -= OnPlayerInflictedDamageToEnemy;
	}

	public void OnEnable() {
	}

	public void OnPlayerInflictedDamageToEnemy(EncounterInfo _encounterInfo) {
		// Matched by Id, so a different EncounterInfo instance for the same encounter still
		// triggers a refresh.
		if (Encounter.Id == _encounterInfo.Id) {
			Debug.Log("Muj Hash_Encounter :" + Encounter.Id + " : " + Encounter.GetHashCode());
			Debug.Log("Prichozi Hash_Encounter :" + _encounterInfo.Id + " : " + _encounterInfo.GetHashCode());
			RefreshUI();
		}
	}

	public void Awake() {
		GameInfoManager.instance.OnEncounterChanged += OnPlayerInflictedDamageToEnemy;
	}

	public void RefreshUI() { 

		// Cancelling the repeating timer first keeps repeated RefreshUI calls from stacking
		// several timers.
		StopAllCoroutines();
		CancelInvoke("RefreshTimeLeftLabel");

		// The timer starts immediately and repeats every second, but only while the encounter is
		// not expired or dead without the player.
		if (!Encounter.IsEncounterExpiredOrDeadWithoutYourParticipation())
			InvokeRepeating("RefreshTimeLeftLabel", 0, 1);

		RewardChest_Image.sprite = Encounter.Reward.UIData.Reward_Image;
		EnemyPortrait_Image.sprite = Encounter.CardDefinition.UIData.Portrait;
		EnemyName_Text.text = Encounter.CardDefinition.Name;
		if (Encounter.Reward.UIData.IsInfernoReward) {
			EnemyName_Text.text += " [Elite]";
		}
		FoundBy_Text.text = Encounter.FoundByName;
		Level_Text.text = Encounter.Level.ToString();
		Members_Text.text = Encounter.Members.Count + "/" + Encounter.MembersMax;
		// Remaining health is HealthMax minus HealthLost; for example, 10000 and 2500 show 7500.
		// The health bar uses the same values.
		EnemyHealth_Text.text = (Encounter.HealthMax - Encounter.HealthLost).ToString(Utils.MyStringFormat);
		HealthBarRenderer.spriteBarColor = Utils.GetColorByToken(CardManager.instance.CardsDefinitions.GetCardDefinitionById(Encounter.EnemyID).Affinity);

		Elite_Image.gameObject.SetActive(Encounter.Reward.UIData.IsInfernoReward);

		Affinity_Image.color = Utils.GetColorByToken(CardManager.instance.CardsDefinitions.GetCardDefinitionById(Encounter.EnemyID).Affinity);

		HealthBar.SetValueMax(Encounter.HealthMax);
		HealthBar.SetValueCurrent(Encounter.HealthMax - Encounter.HealthLost);

		// The new banner marks encounters the local player has not joined.
		NewBanner_GO.SetActive(!Encounter.IsMemberOfEncounter(GameInfoManager.instance.PlayerInfo.PlayerID));

		if (Encounter.IsEncounterFinishedSuccessfuly()) {
			ClaimReward_GO.SetActive(true);
		} else {
			ClaimReward_GO.SetActive(false);
		}

		EventType_Image.sprite = AssetManager.instance.ImageManager.GetEventGroupType(Encounter.EventGroupType);


		// Only the guild and world types recolour the texts; other types keep whatever colour they
		// had.
		if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD) {
			Level_Text.color = Guild_Color;
			EnemyName_Text.color = Guild_Color;
			LevelTitle_Text.color = Guild_Color;
		} else if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD) {
			Level_Text.color = World_Color;
			EnemyName_Text.color = World_Color;
			LevelTitle_Text.color = World_Color;
		}

		// The three state panels are exclusive: claim when finished successfully, failed when not
		// successful but expired or dead without the player, and normal otherwise.
		if (!Encounter.IsEncounterFinishedSuccessfuly() && Encounter.IsEncounterExpiredOrDeadWithoutYourParticipation()) {
			EnemyFailed_GO.SetActive(true);
		} else {			
			EnemyFailed_GO.SetActive(false);
		}

		if (!Encounter.IsEncounterFinishedSuccessfuly() && !Encounter.IsEncounterExpiredOrDeadWithoutYourParticipation()) {
			Normal_GO.SetActive(true);
		} else {			
			Normal_GO.SetActive(false);
		}
 

		if (Encounter.Status == "KILLED" && !EncounterKilledAlreadyCalled) {
			EncounterKilledAlreadyCalled = true;
			if (OnEncounterKilled != null) {
				OnEncounterKilled();
			}
		}

	}

	private void RefreshTimeLeftLabel() {
		EndTime_Text.text = Encounter.EncounterTimeLeft();

		// Once the encounter expires, the final RefreshUI cancels this timer and does not restart
		// it, because the repeat condition no longer holds.
		if (Encounter.IsEncounterExpiredOrDeadWithoutYourParticipation()) {
			RefreshUI();
			StopAllCoroutines();
		}
	}

	public void RemoveFailedEncounterClicked() {
		GameSparksManager.instance.RemoveFailedEncounter(Encounter.Id, OnEncounterRemoved);
	}

	/// <summary>
	/// Runs after the server confirms removal: the encounter leaves the local list, the encounters
	/// panel redraws, and this card is destroyed.
	/// </summary>
	private void OnEncounterRemoved() {
		GameInfoManager.instance.EncountersInfo.Remove(Encounter);
		QuestsMenuManager.instance.EncountersPanel.RefreshEncountersUI();
		Destroy(gameObject);
	}

	public void ButtonClicked() {
		QuestsMenuManager.instance.EncounterFightPanel.SetupEncounter(Encounter);
		QuestsMenuManager.instance.EncounterFightPanel.ShowPanel(QuestsMenuManager.instance.EncountersPanel);
	}

	public void ClaimButtonClicked() {
		//kdyz je encounter opracovany, tak je to clamovaci okno, kdyz ne tak je to normalni okno
		QuestsMenuManager.instance.EncounterRewardsPanel.SetupEncounter(Encounter, true);
		QuestsMenuManager.instance.EncounterRewardsPanel.ShowPanel(QuestsMenuManager.instance.EncountersPanel);
	}

	public void RewardButtonClicked() {
		QuestsMenuManager.instance.EncounterRewardsPanel.SetupEncounter(Encounter, false);
		QuestsMenuManager.instance.EncounterRewardsPanel.ShowPanel(ImmortalUIManager.instance.ActivePanel);
	}
}

/*
 * Shows one player's row in an encounter damage ranking. The row holds rank, name, damage with its
 * share of the enemy's maximum health, attack count, portrait and class colour, plus badges for
 * finder, finisher, MVP and rally. Clicks are forwarded to OnButtonClicked with this row, so the
 * owner can tell which player was picked.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class DamageDoneInfoEntryUI : MonoBehaviour {
	public Text PlayerRank_Text;
	public Text PlayerName_Text;
	public Text DamageDone_Text;
	public Text AttackCount_Text;
	public EnergyBar DamageDone_EnergyBar;
	public Image Portrait_Image;
	public Image HeroClass_Image;
	public GameObject MVP_GO;
	public GameObject Finisher_GO;
	public GameObject Finder_GO;
	public GameObject Rally_GO;

	public EncounterInfo.DamageDoneInfo DamageInfo { get { return damageInfo; } }

	private EncounterInfo Encounter;
	private EncounterInfo.DamageDoneInfo damageInfo;

	public Action<DamageDoneInfoEntryUI> OnButtonClicked;

	public void SetDamageDoneInfo(EncounterInfo.DamageDoneInfo _damageInfo, EncounterInfo _encounter, int _rank) {
		Encounter = _encounter;
		damageInfo = _damageInfo;

		// Each badge shows when the encounter's recorded player id matches this row's player, so
		// one player can carry several badges.
		Finder_GO.SetActive(Encounter.FoundById == _damageInfo.PlayerID);
		Finisher_GO.SetActive(Encounter.FinishedById == _damageInfo.PlayerID);
		MVP_GO.SetActive(Encounter.MVPId == _damageInfo.PlayerID);

		Rally_GO.SetActive(Encounter.Rallies.Contains(_damageInfo.PlayerID));

		DamageDone_EnergyBar.SetValueMax(Encounter.HealthMax);
		PlayerName_Text.text = DamageInfo.Name;
		DamageDone_Text.text = DamageInfo.Damage.ToString(Utils.MyStringFormat) + " (" + DamageDoneInPercentage() + "%)";
		AttackCount_Text.text = DamageInfo.AttackCount.ToString();
		DamageDone_EnergyBar.SetValueCurrent(DamageInfo.Damage);
		PlayerRank_Text.text = "#" + _rank.ToString();
		Portrait_Image.sprite = AssetManager.instance.GameItemsManager.GetGameItem(_damageInfo.PortraitId).GetPortrait();
		HeroClass_Image.color = Utils.GetColorByHeroClass(_damageInfo.HeroClass);

	}

	private int DamageDoneInPercentage() {
		// Gives the share of maximum health, rounded: 2500 damage on 10000 health gives 25. The
		// float casts keep integer division from truncating the ratio to 0.
		return Mathf.RoundToInt((float)DamageInfo.Damage / (float)Encounter.HealthMax * 100);
	}

	public void ButtonClicked() {
		if (OnButtonClicked != null) OnButtonClicked(this);
	}
}

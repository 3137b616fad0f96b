/*
 * Turns runs of mana-triggering hits into mana. Each such hit adds a combo charge. When the
 * charges reach the bar's maximum, the deck's total recovery is added to ManaPoints, the charges
 * reset, and a sound, particle and animation play. A miss resets the charges. Setting ManaPoints
 * refreshes the text, toggles the element lists and raises OnManaCountChanged, which
 * PlayerCardSpellBattleBehavior uses as its charge count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class ManaCounter : MonoBehaviour {

    public GameObject ManaGainedParticlePrefab;
    public GameObject ManaGainedParticlePlace;
    public DOTweenAnimation ManaGainedAnim;
    public Text ManaPoints_Text;
	public EnergyBar CounterBar;
    
	private ObscuredInt ComboMax;
	private ObscuredInt comboCharges;
	public ObscuredInt ComboCharges
	{
		get
		{
			return comboCharges;
		}
		set
		{
			comboCharges = value;
		}
	}

    public List<GameObject> ManaActiveElements = new List<GameObject>();
    public List<GameObject> ManaNonActiveElements = new List<GameObject>();


    public Action<int> OnManaCountChanged;

    /// <summary>
    /// The setter is the only place the text, the element lists and the listeners are updated, so
    /// manaPoints must always be changed through ManaPoints.
    /// </summary>
    private ObscuredInt manaPoints;
	public ObscuredInt ManaPoints
	{
		get
		{
			return manaPoints ;
		}
		set
		{
			manaPoints = value;
            ManaPoints_Text.text = Utils.FormatToKilos(ManaPoints);
            if (OnManaCountChanged != null)
            {

               OnManaCountChanged(ManaPoints);
            }

            foreach (var elem in ManaActiveElements)
            {
                // For any value, exactly one of the two lists is shown: the active elements when
                // the value is above zero, and the non-active elements when it is zero or below.
                elem.SetActive(ManaPoints>0);
            }
            foreach (var elem in ManaNonActiveElements)
            {
                elem.SetActive(ManaPoints <= 0); 
            }

		}
	}

    ObscuredInt TotalRecovery = 0;

    public void OnEnable() {
        BattleManager.instance.OnPlayerHit += OnPlayerHit;
        BattleManager.instance.OnPlayerMiss += OnPlayerMiss;
    }


	void OnPlayerHit(RailElement element)
	{
		if(element.CoreData.IsTriggeringMana)
		{
			ComboCharges++;
			
			// With a bar maximum of 5, the fifth hit adds the recovery, and the bar is then set to
			// 0 rather than 5.
			if(ComboCharges >= ComboMax)
			{


				ManaPoints += TotalRecovery;
				ComboCharges = 0;
	            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.SPELL_READY);
                Utils.CreateGameObject(ManaGainedParticlePrefab, ManaGainedParticlePlace.transform,false,true);
                ManaGainedAnim.DORestart();
			}
			CounterBar.SetValueCurrent(ComboCharges);
		}
    }

	void OnPlayerMiss()
	{	
		// Any miss drops the whole run, so the bar restarts from zero.
		ComboCharges  = 0;
		CounterBar.SetValueCurrent(ComboCharges);
    }

	void Start() {
		// Recovery depends on the chosen deck and the battle's event type and is read once, at
		// Start.
		TotalRecovery = GameInfoManager.instance.SceneTransportData.ChoosenDeck.DeckCards.GetTotalRecoveryAfterBonuses(BattleManager.instance.EventType);
		ComboCharges = 0;
		// Assigning 0 through the property raises OnManaCountChanged and shows the non-active
		// elements from the start.
		ManaPoints = 0;
		ComboMax = CounterBar.valueMax;
	}

	void Update() {
	}

}

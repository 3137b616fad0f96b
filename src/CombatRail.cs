/*
 * Manages a battle's rail of elements: it spawns RailElement instances under a spawn point, keeps
 * them in one master list plus two type-filtered lists, and removes them from all of these when
 * they are destroyed. It subscribes to the BattleManager singleton's battle start, battle end and
 * combo events, so BattleManager.instance and its ComboBar must exist before the component is
 * enabled. Battle start seeds the rail with random elements, and combo level changes set the
 * Needle's speed. Battle end unsubscribes and destroys the rail's own GameObject. Other code reads
 * rail state through the boost total, the per-type count and the contains check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using CodeStage.AntiCheat.ObscuredTypes;


public class CombatRail : MonoBehaviour
{
    public GameObject RailElement_Prefab;
    public GameObject SpawnPoint_GO;
    public Needle Needle;
    /// <summary>
    /// Master list of every element currently on the rail; SpawnRailElement adds to it and
    /// DestroyElement removes from it, and the filtered lists below hold subsets of it.
    /// </summary>
    public List<RailElement> RailElements = new List<RailElement>();             

    /// <summary>
    /// Holds only the five colored TOKEN_* types, kept in step with RailElements by
    /// SpawnRailElement and DestroyElement.
    /// </summary>
    public List<RailElement> RailElementsAttackTokensOnly = new List<RailElement>();    
    /// <summary>
    /// Holds only the three ENEMY_ATTACK* types, kept in step the same way as the attack token
    /// list.
    /// </summary>
    public List<RailElement> RailElementsEnemyAttackTokensOnly = new List<RailElement>();
    public DOTweenAnimation MissedEffectDoTween;

    ContactFilter2D Filter;
    Collider2D[] ContactList;

    /// <summary>
    /// Sums the spell effect amounts of BOOST_TOKEN elements whose owning card has the given
    /// affinity, treating the total as a percentage and returning it as a fraction. For example,
    /// two matching boosts of 15 and 10 give 25, which returns 0.25. With no matching boost it
    /// returns 0.
    /// </summary>
    public float GetBoostAmount(LegendaryGlobals.AFFINITY _affinity)
    {
        int BoostAmount = 0;
        for (int i = 0; i < RailElements.Count; i++)
        {
            if (RailElements[i] != null && RailElements[i].OwnerSpell != null)
            {
                if (RailElements[i].CoreData.Type == LegendaryGlobals.RAIL_ELEMENT_TYPE.BOOST_TOKEN)
                {
                    if (RailElements[i].OwnerSpell.Owner.CardDefinition.Affinity == _affinity)
                    {
                        // Each amount is truncated to an int before it is added, so 12.9 counts as
                        // 12.
                        BoostAmount += (int)RailElements[i].OwnerSpell.Owner.TotalSpellEffectAmount;
                    }
                }
            }
        }

        Debug.Log("Celkovy boost pro " +_affinity.ToString()+ " je  +" + BoostAmount.ToString() + "% damage");
        // Dividing by the float 100f keeps the fraction; an integer division here would drop
        // anything under 100%.
        return BoostAmount / 100f;
    }

    /// <summary>
    /// Counts the elements of exactly one type by a linear scan, skipping null entries; an empty
    /// rail gives 0.
    /// </summary>
    public int GetTokensOnRailCount(LegendaryGlobals.RAIL_ELEMENT_TYPE _type)
    {
        int TokenCount = 0;
        for (int i = 0; i < RailElements.Count; i++)
        {
            if(RailElements[i] != null && RailElements[i].CoreData.Type == _type)
            {
                TokenCount += 1;
            }
        }
        return TokenCount;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnEnable()
    {
        BattleManager.instance.OnBattleOver += OnBattleOver;
        BattleManager.instance.OnBattleStarted += OnBattleStarted;
        BattleManager.instance.ComboBar.OnComboLevelChanged += OnComboLevelChanged;

        // Applies the current combo level at once, because the event only fires on later changes
        // and the needle would otherwise keep a stale speed.
        OnComboLevelChanged(BattleManager.instance.ComboBar.ComboLevelActive);
    }

    /// <summary>
    /// The null check covers teardown when the BattleManager singleton is already gone. Removing
    /// handlers that OnBattleOver has already removed is harmless, because C# ignores the removal
    /// of a delegate that is not subscribed.
    /// </summary>
    public void OnDisable()
    {
        if (BattleManager.instance != null)
        {
            BattleManager.instance.OnBattleOver -= OnBattleOver;
            BattleManager.instance.OnBattleStarted -= OnBattleStarted;
            BattleManager.instance.ComboBar.OnComboLevelChanged -= OnComboLevelChanged;
        }
    }

    /// <summary>
    /// Maps combo levels 1 to 7 to the ComboBar's per-level speed constants; level 0 and any level
    /// outside 1 to 7 fall back to normal speed 1.
    /// </summary>
    void OnComboLevelChanged(ObscuredInt comboLevel)
    {
        switch ((int)comboLevel)
        {
            case 0:
                Needle.Speed = 1f;
                break;
            case 1:
                Needle.Speed = BattleManager.instance.ComboBar.COMBO_1_SPEED;
                break;
            case 2:
                Needle.Speed = BattleManager.instance.ComboBar.COMBO_2_SPEED;
                break;
            case 3:
                Needle.Speed = BattleManager.instance.ComboBar.COMBO_3_SPEED;
                break;
            case 4:
                Needle.Speed = BattleManager.instance.ComboBar.COMBO_4_SPEED;
                break;
            case 5:
                Needle.Speed = BattleManager.instance.ComboBar.COMBO_5_SPEED;
                break;
            case 6:
                Needle.Speed = BattleManager.instance.ComboBar.COMBO_6_SPEED;
                break;
            case 7:
                Needle.Speed = BattleManager.instance.ComboBar.COMBO_7_SPEED;
                break;

            default:
                Needle.Speed = 1f;
                break;
        }
    }

    /// <summary>
    /// Returns null and spawns nothing when there is no spawn point. Otherwise it instantiates the
    /// prefab under the spawn point and registers the new element before returning it.
    /// </summary>
    public RailElement SpawnRailElement(LegendaryGlobals.RAIL_ELEMENT_TYPE _type, EnemyAbilityBehaviorBase _ability = null, ActiveSkillBehavior_Base _spell = null)
    {
        if (SpawnPoint_GO == null)
            return null;

        RailElement _newElement = Utils.CreateGameObject<RailElement>(RailElement_Prefab, SpawnPoint_GO.transform);

        RailElements.Add(_newElement);
        _newElement.Setup(_type, _ability, _spell);

        // The switch runs after Setup because it reads CoreData.Type, which Setup fills in from
        // _type. Types outside the token and enemy attack groups go only into the master list.
        switch (_newElement.CoreData.Type)
        {
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_RED:
                RailElementsAttackTokensOnly.Add(_newElement);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_BLUE:
                RailElementsAttackTokensOnly.Add(_newElement);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_YELLOW:
                RailElementsAttackTokensOnly.Add(_newElement);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_GREEN:
                RailElementsAttackTokensOnly.Add(_newElement);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_PURPLE:
                RailElementsAttackTokensOnly.Add(_newElement);
                break;

            case LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_BOMB:
                RailElementsEnemyAttackTokensOnly.Add(_newElement);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_ARMORED:
                RailElementsEnemyAttackTokensOnly.Add(_newElement);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK:
                RailElementsEnemyAttackTokensOnly.Add(_newElement);
                break;

            default:
                break;
        }

        return _newElement;
    }

    /// <summary>
    /// Mirrors SpawnRailElement: it removes the element from its filtered list, from the creating
    /// ability's list and from the master list, then destroys it.
    /// </summary>
    public void DestroyElement(RailElement _elementToDestroy)
    {
        switch (_elementToDestroy.CoreData.Type)
        {
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_RED:
                RailElementsAttackTokensOnly.Remove(_elementToDestroy);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_BLUE:
                RailElementsAttackTokensOnly.Remove(_elementToDestroy);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_YELLOW:
                RailElementsAttackTokensOnly.Remove(_elementToDestroy);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_GREEN:
                RailElementsAttackTokensOnly.Remove(_elementToDestroy);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_PURPLE:
                RailElementsAttackTokensOnly.Remove(_elementToDestroy);
                break;

            case LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_BOMB:
                RailElementsEnemyAttackTokensOnly.Remove(_elementToDestroy);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK_ARMORED:
                RailElementsEnemyAttackTokensOnly.Remove(_elementToDestroy);
                break;
            case LegendaryGlobals.RAIL_ELEMENT_TYPE.ENEMY_ATTACK:
                RailElementsEnemyAttackTokensOnly.Remove(_elementToDestroy);
                break;

            default:
                break;
        }

        if (_elementToDestroy.Ability != null)
        {
            _elementToDestroy.Ability.RailElementsCreatedList.Remove(_elementToDestroy);
        }

        // The collected effect is spawned at the element's transform before the GameObject is
        // destroyed, while that transform is still valid.
        Utils.CreateGameObject(_elementToDestroy.CoreData.ElementCollected_Prefab, _elementToDestroy.transform, true, true, true);
        RailElements.Remove(_elementToDestroy);
        GameObject.Destroy(_elementToDestroy.gameObject);
    }

    /// <summary>
    /// Unsubscribes first so that later battle events cannot reach this rail once its GameObject is
    /// destroyed.
    /// </summary>
    private void OnBattleOver()
    {
        BattleManager.instance.OnBattleOver -= OnBattleOver;
        BattleManager.instance.OnBattleStarted -= OnBattleStarted;
        BattleManager.instance.ComboBar.OnComboLevelChanged -= OnComboLevelChanged;

        if (this.gameObject != null)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Tutorial missions start with a single random element.
    /// </summary>
    private void OnBattleStarted()
    {
        if (BattleManager.instance.IsTutorialMission)
        {
            SpawnRailElement(BattleManager.instance.GetRandomRailElement(true).Type);
        }
        else
        {
            // Unity's integer Random.Range excludes its maximum, so a normal battle starts with 4
            // or 5 elements.
            ObscuredInt count = UnityEngine.Random.Range(4, 6);
            for (int i = 0; i < count; i++)
            {
                SpawnRailElement(BattleManager.instance.GetRandomRailElement(true).Type);
            }
        }
    }

    

    /// <summary>
    /// Returns true at the first element of the given type and false when none match, including on
    /// an empty rail.
    /// </summary>
    public bool RailContainsElement(LegendaryGlobals.RAIL_ELEMENT_TYPE railElementType)
    {
        foreach(RailElement _el in RailElements)
        {
            if (_el.CoreData.Type == railElementType)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Restarts the tween whose id is "effect" from the beginning, so repeated misses replay it.
    /// Tutorial missions also spawn a miss prefab under the tap-miss parent.
    /// </summary>
    public void ShowMissedEffect()
    {
        MissedEffectDoTween.DORestartById("effect");

        if(BattleManager.instance.IsTutorialMission)
            Utils.CreateGameObject(BattleManager.instance.TutotrialMissPrefab, BattleManager.instance.TapMissParent_GO.transform);
    }
}

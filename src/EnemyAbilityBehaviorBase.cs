/*
 * Base component for one enemy ability, added to the enemy's game object at runtime. Setup stores
 * the owning enemy behaviour and the ability id. The definition is looked up again from the global
 * definitions on every read. Run and Stop switch IsActive, and the two rail-element hooks do
 * nothing here so that subclasses can override them. RailElementsCreatedList is shared with
 * Needle, which takes elements out of it when they are removed.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using UnityEngine;
using DG.Tweening;
using GameSparks.Core;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class EnemyAbilityBehaviorBase : MonoBehaviour {
    public LegendaryGlobals.ENEMY_ABILITY AbilityId;
    /// <summary>
    /// Not cached, so changing AbilityId changes what this returns on the next read.
    /// </summary>
    public EnemyAbilitiesDefinitions.EnemyAbilityDefinition AbilityDefinition {
        get { return GameInfoManager.instance.EnemyAbilitiesDefinitions.GetEnemyAbilitylDefinition(AbilityId); }
    }
    protected EnemyCardBattleBehavior EnemyCardBattleBehavior;
    /// <summary>
    /// Needle.RemoveRailElement removes an element from this list when it is passed this ability.
    /// </summary>
    public List<RailElement> RailElementsCreatedList = new List<RailElement>();
    protected ObscuredBool IsActive = false;

    public virtual void Setup(EnemyCardBattleBehavior _enemyCardBattleBehavior, LegendaryGlobals.ENEMY_ABILITY _ability) {
        EnemyCardBattleBehavior = _enemyCardBattleBehavior;
        AbilityId = _ability;
    }

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// Run turns IsActive on; Stop turns it off and also ends the ability's loop. An override that
    /// skips the base call leaves these undone.
    /// </summary>
    public virtual void Run() {
        IsActive = true;
    }
    /// <summary>
    /// StopAllCoroutines halts only coroutines started on this component, not those on other
    /// abilities of the same object.
    /// </summary>
    public virtual void Stop() {
        IsActive = false;
        StopAllCoroutines();
    }

    public virtual void RailElementHitPlayer(RailElement _railElement) {

    }
    public virtual void RailElementCollected(RailElement _railElement)
    {

    }
}

/*
 * Drives one token on the combat rail. Setup picks its data (random when the type is NONE,
 * otherwise by type), applies sprite, tint and scale, and on its first call either moves it along
 * a linear path to local x −952 (for non-static abilities) or shifts it a random distance left.
 * When the path tween completes and the data asks for it, the token hides and sends a guided
 * particle to the player's health bar, and its ability is told the player was hit when the
 * particle lands. Contact with the Needle highlights the token and handles tutorial slow motion
 * and prompts. Collected is the pickup path: it may refill the rail and notifies the spell and the
 * ability or needle.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class RailElement : MonoBehaviour
{
    
    public GameObject Active_Particl2;

    public DOTweenAnimation PunchEffect;

    public GameObject Root_GO;

    public RailElementData CoreData;

    public Image Portrait_Image;

    public Image PortraitEffect_Image;

    public EnemyAbilityBehaviorBase Ability;

    public PlayerCardBattleBehavior CreatorOwner;

    /// <summary>
    /// Incremented once per Collected call.
    /// </summary>
    public ObscuredInt HitCount = 0;

    private Tweener PathTween;

    public ActiveSkillBehavior_Base OwnerSpell;

    /// <summary>
    /// Set after the first Setup, so movement or placement and ability registration happen once per
    /// instance, while data, look and scale are applied again on every call.
    /// </summary>
    private bool Initialized = false;

    public void Setup(LegendaryGlobals.RAIL_ELEMENT_TYPE _type, EnemyAbilityBehaviorBase _ability,
        ActiveSkillBehavior_Base _spell)
    {
        // Stops any tweens running on this transform before it is reconfigured.
        transform.DOKill();
        
        if (_type == LegendaryGlobals.RAIL_ELEMENT_TYPE.NONE)
        {
            CoreData = BattleManager.instance.GetRandomRailElement(true);
        }
        else
        {
            CoreData = BattleManager.instance.GetRailElementDataByType(_type);
        }

        Ability = _ability;
        OwnerSpell = _spell;

        Portrait_Image.sprite = CoreData.Image;

        if (_type == LegendaryGlobals.RAIL_ELEMENT_TYPE.BOOST_TOKEN)
        {
            // Boost tokens take their tint from the affinity of the spell owner's card, so they
            // need a non-null spell.
            Portrait_Image.color = Utils.GetColorByToken(OwnerSpell.Owner.CardDefinition.Affinity);
        }

        PortraitEffect_Image.sprite = Portrait_Image.sprite;
        PortraitEffect_Image.color = Portrait_Image.color;

        transform.localScale = new Vector3(CoreData.Scale, CoreData.Scale, CoreData.Scale);

        if (Initialized == false)
        {
            if (Ability != null)
            {
                _ability.RailElementsCreatedList.Add(this);

                if (Ability.AbilityDefinition.IsStatic == false)
                {
                    // Duration comes from Random.Range's int overload, whose max is exclusive:
                    // SpeedMin 4 and SpeedMax 7 give 4, 5 or 6 seconds, so larger values mean
                    // slower tokens.
                    PathTween = gameObject.transform.DOLocalPath(
                        new Vector3[] {new Vector3(-952, 0, 0)},
                        UnityEngine.Random.Range((int) (Ability.AbilityDefinition.SpeedMin),
                            (int) Ability.AbilityDefinition.SpeedMax),
                        PathType.Linear, PathMode.Sidescroller2D, 10);

                    gameObject.transform.DOPlay();
                }
                else
                {
                    // Static tokens stay in place after being shifted left by 0 to 950 units from
                    // their current position.
                    gameObject.transform.localPosition = new Vector3(
                        gameObject.transform.localPosition.x - UnityEngine.Random.Range(0f, 950), gameObject.transform.localPosition.y,
                        gameObject.transform.localPosition.z);
                }
            }
            else
            {
                // Without an ability the token is first put back at the rail origin, then shifted
                // the same way.
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localPosition = new Vector3(
                    gameObject.transform.localPosition.x - UnityEngine.Random.Range(0f, 950), gameObject.transform.localPosition.y,
                    gameObject.transform.localPosition.z);
            }
        }

        // Completion of the path tween leads to OnRailEndReached.
        PathTween.OnComplete(OnRailEndReached);

        Initialized = true;
    }

    void Start()
    {
    }
    
    private void OnRailEndReached()
    {
        if (CoreData.NotifyUponReachingEnd)
        {
            // Hides Root_GO before launching the attack particle, which is parented under this
            // transform.
            Root_GO.SetActive(false);

            GuidedParticle _particle =
                Utils.CreateGameObject<GuidedParticle>(BattleManager.instance.Prefab_GuidedParticle,
                    gameObject.transform);

            _particle.LaunchParticle(0.35f,
                BattleManager.instance.BattlePanel.PlayerHealthbar.gameObject,
                BattleManager.instance.Prefab_Particle_Attack_Prefab,
                BattleManager.instance.Prefab_Particle_AttackImpact_Prefab,
                BattleManager.instance.Prefab_Particle_AttackInit_Prefab,
                Color.white, OnParticleLanded_Atack);
            
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.ENEMY_HIT);
        }
    }
    
    private void OnParticleLanded_Atack( GameObject _target)
    {
        // The ability decides what the hit does.
        Ability.RailElementHitPlayer(this);
    }

    void Update()
    {
    }

    private GameObject TutorialTapGO;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.GetComponent<Needle>() != null && CoreData != null)
        {
            // While the koeficient is below 1, the game runs at that fraction of normal speed (0.5
            // halves it), and a tap prompt is created once per entry: the defend prompt for
            // DEFENCE tokens, the attack prompt for the rest.
            if (BattleManager.instance.IsTutorialMission &&
                BattleManager.instance.TutorialTimeScaleKoeficient < 1.0f)
            {
                if (TutorialTapGO == null)
                {
                    if (CoreData.Type == LegendaryGlobals.RAIL_ELEMENT_TYPE.DEFENCE)
                    {
                        TutorialTapGO =
                            Utils.CreateGameObject(BattleManager.instance.TapToDefendPrefab,
                                BattleManager.instance.TapTutorialParent_GO.transform);
                    }
                    else
                    {
                        TutorialTapGO =
                            Utils.CreateGameObject(BattleManager.instance.TapToAttackPrefab,
                                BattleManager.instance.TapTutorialParent_GO.transform);
                    }
                }
                Time.timeScale = (float)BattleManager.instance.TutorialTimeScaleKoeficient;
            }
            else if (BattleManager.instance.IsTutorialMission &&
                     BattleManager.instance.TutorialTimeScaleKoeficient > 3.0f &&
                     BattleManager.instance.TutorialTimeScaleKoeficient < 4.0f)
            {
                // Between 3 and 4 (both exclusive) the tutorial labels are shown; every other
                // case, outside tutorials too, hides them.
                BattleManager.instance.TutorialLabels_GO.SetActive(true);
            }
            else
            {
                BattleManager.instance.TutorialLabels_GO.SetActive(false);
            }

            Active_Particl2.SetActive(true);

            PunchEffect.DORestart();
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.SLOT_TICK);
            // The needle takes the token's colour while they overlap; exit sets it back to white.
            coll.GetComponent<Needle>().SetColor(CoreData.Color);
        }
    }
    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.GetComponent<Needle>() != null)
        {
            if (BattleManager.instance.IsTutorialMission)
            {
                if (TutorialTapGO != null)
                {
                    // A destroyed object compares equal to null under Unity's equality, so the
                    // next entry creates a new prompt.
                    Destroy(TutorialTapGO);
                }
            

                // Every tutorial exit restores normal speed, even when this entry did not slow the
                // game.
                Time.timeScale = 1f;
            }

            Active_Particl2.SetActive(false);
            coll.GetComponent<Needle>().SetColor(Color.white);
        }
    }

    public void Collected()
    {
        HitCount++;

        if (BattleManager.instance.IsTutorialMission)
        {
            // Each pickup raises the factor by 0.05: starting from 0.5, ten pickups reach 1.0 and
            // slow motion stops.
            BattleManager.instance.TutorialTimeScaleKoeficient += 0.05f;
        }

        // While fewer than five attack tokens are on the rail, each pickup spawns one random token
        // with no ability or spell.
        if (BattleManager.instance.CombatRail.RailElementsAttackTokensOnly.Count < 5)
        {
            BattleManager.instance.CombatRail.SpawnRailElement(LegendaryGlobals.RAIL_ELEMENT_TYPE.NONE, null, null);
        }

        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.BUTTON_TAP);

        if (OwnerSpell != null)
        {
            OwnerSpell.TokenCreatedByThisSpellCollected(this);
        }

        // Tokens with an ability are handed to it; the rest are removed directly through the
        // needle.
        if (Ability != null)
        {
            Ability.RailElementCollected(this);
        }
        else
        {
            BattleManager.instance.CombatRail.Needle.RemoveRailElement(this);
        }
    }
}

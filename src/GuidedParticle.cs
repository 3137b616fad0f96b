/*
 * Flies a pooled, tinted projectile effect from this object to a target with DOTween. On arrival
 * it spawns an impact effect, calls back and destroys itself. Both launch methods store their
 * settings in fields that TargetHit reads later. LaunchParticleOnMovingTarget moves in a straight
 * line and LaunchParticle follows a Catmull-Rom path. Each reads the target's position once at
 * launch, so it does not follow a target that moves afterwards. Each spawned effect and its direct
 * children get the same start color.
 */
#region

using System;
using DG.Tweening;
using UnityEngine;

#endregion

public class GuidedParticle : MonoBehaviour
{
    private GameObject ProjectileParticle;
    private GameObject ImpactParticlePrefab;
    private bool TargetIsParentImpactParticle;
    private Action<GameObject> OnParticleLanded;
    private float ProjectileSpeed;
    private Color ParticleColor;
    private GameObject Target_GO;
    private Tweener MyTween;

    /// <summary>
    /// Defaults to true; each launch overwrites it with its argument.
    /// </summary>
    private bool DestroyProjectileUponImpact = true;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void OnEnable()
    {
    }


    /// <summary>
    /// The target is not checked here: the effects spawn first, and a null target then throws when
    /// its transform is read for the tween.
    /// </summary>
    public void LaunchParticleOnMovingTarget(float _projectileSpeed, GameObject _target_GO, GameObject _projectileParticlePrefab, GameObject _impactParticlePrefab, GameObject _initParticlePrefab, Color _color, Action<GameObject> _onParticleLanded = null, bool _destroyProjectileUponImpact = true, bool _targetIsParentForImpactParticle = false)
    {
        ParticleColor = _color;
        TargetIsParentImpactParticle = _targetIsParentForImpactParticle;
        OnParticleLanded = _onParticleLanded;
        Target_GO = _target_GO;
        ProjectileSpeed = _projectileSpeed;
        DestroyProjectileUponImpact = _destroyProjectileUponImpact;

        ImpactParticlePrefab = _impactParticlePrefab;

        if (_initParticlePrefab != null)
        {
            var initParticleObj = FastPoolManager.GetPool(BattleManager.instance.Prefab_Particle_AttackInit_Prefab_Code, _initParticlePrefab).FastInstantiate(gameObject.transform);
            // Moved to this object's parent, keeping its world position, so the launch effect
            // stays where it started instead of flying with this object and being destroyed with
            // it.
            initParticleObj.gameObject.transform.SetParent(gameObject.transform.parent);

            // The root and each direct child must carry a ParticleSystem, or reading main throws;
            // grandchildren are not tinted.
            var initParticleModule = initParticleObj.GetComponent<ParticleSystem>().main;
            // MainModule is a struct handle onto the live system, so setting startColor through
            // the local copy still changes the effect.
            initParticleModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
            for (var i = 0; i < initParticleObj.transform.childCount; i++)
            {
                var childModule = initParticleObj.transform.GetChild(i).GetComponent<ParticleSystem>().main;
                childModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
            }
        }

        // Kept in a field so TargetHit can destroy it on impact.
        ProjectileParticle = FastPoolManager.GetPool(BattleManager.instance.Prefab_Particle_Attack_Prefab_Code, _projectileParticlePrefab).FastInstantiate(gameObject.transform);
        var particlesModule = ProjectileParticle.GetComponent<ParticleSystem>().main;
        particlesModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
        for (var i = 0; i < ProjectileParticle.transform.childCount; i++)
        {
            var childModule = ProjectileParticle.transform.GetChild(i).GetComponent<ParticleSystem>().main;
            childModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
        }

        // ProjectileSpeed is the tween's duration in seconds, not a speed: 0.5 reaches the target
        // in half a second at any distance, and a larger value flies slower.
        MyTween = transform.DOMove(Target_GO.transform.position, ProjectileSpeed).OnUpdate(OnUpdate).OnComplete(TargetHit);
    }

    private void OnUpdate()
    {
    }


    public void LaunchParticle(float _projectileSpeed, GameObject _target_GO, GameObject _projectileParticlePrefab, GameObject _impactParticlePrefab, GameObject _initParticlePrefab, Color _color, Action<GameObject> _onParticleLanded = null, bool _destroyProjectileUponImpact = true, bool _targetIsParentForImpactParticle = false)
    {
        ParticleColor = _color;
        TargetIsParentImpactParticle = _targetIsParentForImpactParticle;
        OnParticleLanded = _onParticleLanded;
        Target_GO = _target_GO;
        ProjectileSpeed = _projectileSpeed;
        DestroyProjectileUponImpact = _destroyProjectileUponImpact;

        ImpactParticlePrefab = _impactParticlePrefab;

        // A missing target or object skips everything: nothing spawns, TargetHit never runs, the
        // callback is not called and this object stays alive.
        if (Target_GO != null && gameObject != null)
        {
            if (_initParticlePrefab != null)
            {
                var initParticleObj = FastPoolManager.GetPool(BattleManager.instance.Prefab_Particle_AttackInit_Prefab_Code, _initParticlePrefab).FastInstantiate(gameObject.transform);
                initParticleObj.gameObject.transform.SetParent(gameObject.transform.parent);

                var initParticleModule = initParticleObj.GetComponent<ParticleSystem>().main;
                initParticleModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
                for (var i = 0; i < initParticleObj.transform.childCount; i++)
                {
                    var childModule = initParticleObj.transform.GetChild(i).GetComponent<ParticleSystem>().main;
                    childModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
                }
            }

            ProjectileParticle = FastPoolManager.GetPool(BattleManager.instance.Prefab_Particle_Attack_Prefab_Code, _projectileParticlePrefab).FastInstantiate(gameObject.transform);
            var particlesModule = ProjectileParticle.GetComponent<ParticleSystem>().main;
            particlesModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
            for (var i = 0; i < ProjectileParticle.transform.childCount; i++)
            {
                var childModule = ProjectileParticle.transform.GetChild(i).GetComponent<ParticleSystem>().main;
                childModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
            }

            // A two-point path from this object's current position to the target's position at
            // launch.
            var myPath = new[] {new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), _target_GO.transform.position};
            // The duration is again ProjectileSpeed seconds, and TargetHit runs when the path
            // ends.
            transform.DOPath(myPath, ProjectileSpeed, PathType.CatmullRom, PathMode.Full3D).OnComplete(TargetHit);
        }
    }


    /// <summary>
    /// Runs once when the tween finishes: the callback first, passing the target (which may be null
    /// by then), then the hit sound, then the impact effect, then cleanup.
    /// </summary>
    private void TargetHit()
    {
        if (OnParticleLanded != null)
        {
            OnParticleLanded.Invoke(Target_GO);
        }

        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.PARTICLE_HIT);

        if (ImpactParticlePrefab != null)
        {
            // With the flag set and the target still alive, the impact is attached to the target
            // and follows it; otherwise it goes under this object and is released by
            // DetachChildren below.
            if (TargetIsParentImpactParticle && Target_GO != null)
            {
                var impactParticleObj = FastPoolManager.GetPool(BattleManager.instance.Prefab_Particle_AttackImpact_Code, ImpactParticlePrefab).FastInstantiate(Target_GO.transform);
                impactParticleObj.gameObject.transform.SetParent(Target_GO.transform);

                var particleModule = impactParticleObj.GetComponent<ParticleSystem>().main;
                particleModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
                for (var i = 0; i < impactParticleObj.transform.childCount; i++)
                {
                    var childModule = impactParticleObj.transform.GetChild(i).GetComponent<ParticleSystem>().main;
                    childModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
                }
            }
            else
            {
                var impactParticleObj = FastPoolManager.GetPool(BattleManager.instance.Prefab_Particle_AttackImpact_Code, ImpactParticlePrefab).FastInstantiate(gameObject.transform);

                impactParticleObj.gameObject.transform.SetParent(gameObject.transform);

                var particleModule = impactParticleObj.GetComponent<ParticleSystem>().main;
                particleModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
                for (var i = 0; i < impactParticleObj.transform.childCount; i++)
                {
                    var childModule = impactParticleObj.transform.GetChild(i).GetComponent<ParticleSystem>().main;
                    childModule.startColor = new ParticleSystem.MinMaxGradient(ParticleColor);
                }
            }
        }

        // The projectile goes with the impact unless the launch asked to keep it. Unparents the
        // impact particle (and a kept projectile) so the Destroy below doesn't take them down with
        // this object.
        if (DestroyProjectileUponImpact)
            Destroy(ProjectileParticle);
        transform.DetachChildren();
        Destroy(gameObject);
    }
}

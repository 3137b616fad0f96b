/*
 * Spawns the hit-particle prefab under its placeholder transform and shakes the assigned camera,
 * both in one call.
 */
using UnityEngine;
using UnityEngine.UI;
using Thinksquirrel.CShake;

public class MenuSection : MonoBehaviour {

    public CameraShake Shake;

    public GameObject SectionHitParticle;
    public GameObject SectionHitParticlePlace;
    public void SpawnSectionHitParticle()
    {
        Utils.CreateGameObject(SectionHitParticle, SectionHitParticlePlace.transform, false, true, false);
        Shake.Shake();
    }
}

/*
 * Editor-created asset that holds one active-skill type's colour, portrait and cast, projectile
 * and impact particle prefabs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameSparks.Core;

[CreateAssetMenu]
public class HeroSpellData : ScriptableObject {
	public LegendaryGlobals.ACTIVE_SKILL_TYPE SpellType;
    public Color Color;
    public GameObject SpellEffect_Init_Particle;
    public GameObject SpellEffect_Projectile_Particle;
    public GameObject SpellEffect_Impact_Particle;
    public Sprite Portrait;

}

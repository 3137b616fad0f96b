/*
 * Asset, creatable from Unity's Create menu, holding a rail element's colour, type, affinity,
 * sprite, uniform scale and flags, which RailElement reads when it is set up.
 */
using System;
using UnityEngine;


[CreateAssetMenu()]
public class RailElementData : ScriptableObject
{
    public Color Color;

    public LegendaryGlobals.RAIL_ELEMENT_TYPE Type;

    public LegendaryGlobals.AFFINITY Affinity;

    public Sprite Image;

    public float Scale;

    public bool NotifyUponReachingEnd;

    public bool IsTriggeringCombo;

    public bool IsTriggeringMana;
    
    public bool IsTriggeringHeroAttacks;
    
    public GameObject ElementCollected_Prefab;
}

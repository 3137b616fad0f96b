/*
 * Maps enum values to sprites: each getter turns its enum into its name with ToString and looks
 * that name up in one list, falling back to DefaultImage when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprite tables keyed by enum names (e.g. "GEMS", "ATTACK", "GOLD", "MAGE", "WORLD").
/// </summary>
public class ImageManager : MonoBehaviour
{
    /// <summary>
    /// Set to whichever ImageManager ran Awake most recently, so callers need that Awake to have
    /// run first.
    /// </summary>
    public static ImageManager instance;

    [Serializable]
    public class SpriteEntry
    {
        public string Id;
        public Sprite Image;
    }

    public Sprite DefaultImage;
    public List<SpriteEntry> VCIcons = new List<SpriteEntry>();
    public List<SpriteEntry> StatImages = new List<SpriteEntry>();
    public List<SpriteEntry> LeagueImages = new List<SpriteEntry>();
    public List<SpriteEntry> HeroClassIcons = new List<SpriteEntry>();
    public List<SpriteEntry> EventGroupTypeImages = new List<SpriteEntry>();

    void Awake()
    {
        instance = this;
    }

    public Sprite GetVCIcon(LegendaryGlobals.VC_TYPE vcType)
    {
        return Find(VCIcons, vcType.ToString());
    }

    public Sprite GetStatImage(LegendaryGlobals.HERO_CARD_STAT stat)
    {
        return Find(StatImages, stat.ToString());
    }

    public Sprite GetLeague(LegendaryGlobals.LEAGUE league)
    {
        return Find(LeagueImages, league.ToString());
    }

    public Sprite GetHeroClassIcon(LegendaryGlobals.HERO_CLASS heroClass)
    {
        return Find(HeroClassIcons, heroClass.ToString());
    }

    public Sprite GetEventGroupType(LegendaryGlobals.EVENT_GROUP_TYPE eventGroupType)
    {
        return Find(EventGroupTypeImages, eventGroupType.ToString());
    }

    /// <summary>
    /// Linear search with an exact, case-sensitive Id match; the first matching entry wins, and
    /// DefaultImage is returned for no match or an empty list. For example, GetVCIcon(VC_TYPE.GEMS)
    /// looks for the Id "GEMS".
    /// </summary>
    private Sprite Find(List<SpriteEntry> entries, string id)
    {
        foreach (SpriteEntry entry in entries)
        {
            if (entry.Id == id)
                return entry.Image;
        }
        return DefaultImage;
    }
}

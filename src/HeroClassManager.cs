/*
 * Finds the HeroClassScriptable for a hero class by a linear search of HeroClassesList; the first
 * match wins, and DefaultHeroClass is returned when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroClassManager : MonoBehaviour
{
    public HeroClassScriptable DefaultHeroClass;

    public List<HeroClassScriptable> HeroClassesList = new List<HeroClassScriptable>();

    public HeroClassScriptable GetHeroClass(LegendaryGlobals.HERO_CLASS heroClass)
    {
        foreach (HeroClassScriptable current in HeroClassesList)
        {
            if (current.HeroClass == heroClass)
                return current;
        }
        return DefaultHeroClass;
    }
}

using UnityEngine;

/// <summary>
/// Asset pairing a hero class with its colour and image.
/// </summary>
[CreateAssetMenu()]
public class HeroClassScriptable : ScriptableObject
{
    public LegendaryGlobals.HERO_CLASS HeroClass;
    public Color ClassColor = Color.white;
    public Sprite ClassImage;
}

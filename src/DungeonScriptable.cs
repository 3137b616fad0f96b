using UnityEngine;

/// <summary>
/// Asset pairing a dungeon id with its colour and portrait.
/// </summary>
[CreateAssetMenu()]
public class DungeonScriptable : ScriptableObject
{
    public LegendaryGlobals.DUNGEON_ID DungeonId;
    public Color Color = Color.white;
    public Sprite Portrait;

    public Sprite GetPortrait()
    {
        return Portrait;
    }
}

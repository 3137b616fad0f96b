using UnityEngine;

/// <summary>
/// Asset pairing a daily staged reward id with its background colour and portrait.
/// </summary>
[CreateAssetMenu()]
public class DailyStagedRewardScriptable : ScriptableObject
{
    public LegendaryGlobals.DAILY_STAGED_REWARDS_ID DailyStagedRewardId;
    public Color BackColor = Color.white;
    public Sprite Portrait;

    public Sprite GetPortrait()
    {
        return Portrait;
    }
}

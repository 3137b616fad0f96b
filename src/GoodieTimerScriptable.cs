using UnityEngine;

/// <summary>
/// Asset pairing a goodie timer id with its portrait.
/// </summary>
[CreateAssetMenu()]
public class GoodieTimerScriptable : ScriptableObject
{
    public LegendaryGlobals.GOODIE_TIMER_ID GoodieTimerId;
    public Sprite Portrait;

    public Sprite GetPortrait()
    {
        return Portrait;
    }
}

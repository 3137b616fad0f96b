/*
 * Asset tying a reward pack id to its portrait sprite and an open-count display flag.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu()]
public class RewardPackScriptable : ScriptableObject
{
    public LegendaryGlobals.REWARD_PACK_ID RewardPackID;
    public Sprite Portrait_Image;
    public bool ShowPossibleOpenCount;
}

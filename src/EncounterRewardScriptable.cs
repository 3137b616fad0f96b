using UnityEngine;

/// <summary>
/// Asset for one encounter reward chest: its image and whether it is an inferno (elite) chest.
/// </summary>
[CreateAssetMenu()]
public class EncounterRewardScriptable : ScriptableObject
{
    public LegendaryGlobals.ENCOUNTER_REWARD_ID EncounterRewardId;
    public Sprite Reward_Image;
    public bool IsInfernoReward;

    public string LocalizedName
    {
        get
        {
            return Utils.GetLocalizedText("EncounterRewards", EncounterRewardId.ToString());
        }
    }
}

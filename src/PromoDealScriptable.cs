/*
 * Editor-created asset that pairs a promo deal id with the prefab shown for it.
 */
using UnityEngine;

[CreateAssetMenu()]
public class PromoDealScriptable : ScriptableObject
{
    public LegendaryGlobals.PROMO_DEAL PromoDealId;
    public GameObject PromoDealPrefab;
}

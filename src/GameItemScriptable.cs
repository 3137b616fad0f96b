using UnityEngine;

/// <summary>
/// Asset pairing an item id with its portrait. The item's rules come from the server definitions.
/// </summary>
[CreateAssetMenu()]
public class GameItemScriptable : ScriptableObject
{
    public LegendaryGlobals.ITEM_ID ItemId;
    public Sprite Portrait;

    public Sprite GetPortrait()
    {
        return Portrait;
    }

    /// <summary>
    /// Null while the definitions are not loaded or when the server does not define this id.
    /// </summary>
    public ItemDefinitions.ItemDefinition Definition
    {
        get
        {
            return GameInfoManager.instance.ItemDefinitions.GetItemDefinition(ItemId);
        }
    }
}

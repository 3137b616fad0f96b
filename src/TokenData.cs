/*
 * An asset that pairs an affinity type with a sprite.
 */
using UnityEngine;

[CreateAssetMenu]
public class TokenData : ScriptableObject
{
    public LegendaryGlobals.AFFINITY TokenType;
    public Sprite Token_Sprite; 

	void OnEnable()
    {
       
    }

}

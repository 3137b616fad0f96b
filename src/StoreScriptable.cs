/*
 * Asset describing a store: its id, its icon, the headline currency and the list of currencies it
 * displays.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu()]
public class StoreScriptable : ScriptableObject
{
    public LegendaryGlobals.STORE_ID StoreId;
    public Sprite StoreIcon_Image;
    public LegendaryGlobals.VC_TYPE StoreVCToShow;
    public List<LegendaryGlobals.VC_TYPE> CurrenciesToShow;
}

using UnityEngine;

/// <summary>
/// Asset for one country: its code (as stored in profiles and guilds), display name and flag.
/// </summary>
[CreateAssetMenu()]
public class CountryScriptable : ScriptableObject
{
    public string Country_Code;
    public string Country_Name;
    public Sprite Flag_Icon;
}

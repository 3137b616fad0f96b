/*
 * Collects readable battle log lines: each inflicted hit is stored as "damage (combo level)
 * source", and each hit the player takes as "damage source".
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class BattleHistoryLogJSON
{
    public int test;
    public List<string> inflictedDamage = new List<string>();
    public List<string> sufferedDamage = new List<string>();

    public void AddDamage(ObscuredInt _dmg, ObscuredInt _comboLevel, string _source)
    {
        inflictedDamage.Add(_dmg.ToString(Utils.MyStringFormat) + " (" + _comboLevel.ToString() + ") " + _source);
    }

    public void AddPlayerTakesDamage(ObscuredInt _dmg, string _source)
    {
        sufferedDamage.Add(_dmg.ToString(Utils.MyStringFormat) + " " + _source);
    }
}

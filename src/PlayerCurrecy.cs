/*
 * Tracks a balance per virtual currency type and raises events when a balance is overwritten by a
 * server value or changed locally. Every enum value starts at zero, so lookups by any type
 * succeed. Set events carry the new balance, while add and subtract events carry the signed
 * change.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCurrecy
{

    public Action<LegendaryGlobals.VC_TYPE, long> OnVCAdded;
    public Action<LegendaryGlobals.VC_TYPE, long> OnVCSet;

    public Dictionary<LegendaryGlobals.VC_TYPE, ObscuredLong> Currencies = new Dictionary<LegendaryGlobals.VC_TYPE, ObscuredLong>();

    
    public PlayerCurrecy()
    {
        // Preloading every VC_TYPE value means GetVCBalance and the add and subtract indexers
        // never miss a key.
        foreach (var _vcType in Utils.GetEnumValues<LegendaryGlobals.VC_TYPE>())
        {
            Currencies.Add(_vcType, 0);
        }

    }


    public ObscuredLong GetVCBalance(LegendaryGlobals.VC_TYPE _VCType)
    {
        return Currencies[_VCType];
    }

    public void VCSetByGS(LegendaryGlobals.VC_TYPE _vcType, long? _balance)
    {
        // A null balance is ignored entirely: nothing is stored and OnVCSet is not raised.
        if (_balance != null)
        {
            Currencies[_vcType] = (long)_balance;

            if (OnVCSet != null)
            {
                OnVCSet(_vcType, (long)_balance);
            }

        }
    }

    public void AddVC(LegendaryGlobals.VC_TYPE _vcType, ObscuredInt _amount)
    {
        Currencies[_vcType] += (int)_amount;

        if (OnVCAdded != null)
        {
            OnVCAdded(_vcType, (int)_amount);
        }
    }

    public void SubVC(LegendaryGlobals.VC_TYPE _vcType, ObscuredInt _amount)
    {
        // There is no floor at zero; subtraction reuses OnVCAdded with a negated amount rather
        // than a separate event.
        Currencies[_vcType] -= (int)_amount;

        if (OnVCAdded != null)
        {
            OnVCAdded(_vcType, -(int)_amount);
        }
    }
}

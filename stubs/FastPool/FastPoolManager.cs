// Stand-in for the FastPool asset's FastPoolManager: one pool per id, each making copies of its prefab
// through Instantiate.
using System.Collections.Generic;
using UnityEngine;

public class FastPool
{
    internal readonly GameObject prefab;

    internal FastPool(GameObject prefab) { this.prefab = prefab; }

    public GameObject FastInstantiate(Transform parent) { return Object.Instantiate(prefab, parent); }

    public T FastInstantiate<T>(Transform parent) where T : Component { return FastInstantiate(parent).GetComponent<T>(); }
}

public static class FastPoolManager
{
    static readonly Dictionary<int, FastPool> pools = new Dictionary<int, FastPool>();

    public static FastPool GetPool(int id, GameObject prefab, bool createIfNotExists = true)
    {
        // A pool whose prefab was destroyed (its scene was unloaded) is made anew.
        if ((!pools.TryGetValue(id, out FastPool pool) || !pool.prefab) && createIfNotExists)
            pools[id] = pool = new FastPool(prefab);
        return pool;
    }
}

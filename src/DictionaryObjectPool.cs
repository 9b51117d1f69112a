/*
 * Holds ObjectPools by name; adding under a name already used replaces that pool, and reading an
 * unknown name throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

// Object pools by name.
public class DictionaryObjectPool
{
    Dictionary<string, ObjectPool> pools = new Dictionary<string, ObjectPool>();

    public ObjectPool this[string name]
    {
        get { return pools[name]; }
    }

    public void AddObjectPool(string name, GameObject prefab, Transform parent, int size)
    {
        pools[name] = new ObjectPool(prefab, parent, size);
    }
}

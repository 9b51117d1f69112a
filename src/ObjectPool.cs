using System.Collections.Generic;
using UnityEngine;

// Copies of one prefab under a parent, made idle (inactive) up front and handed out by Spawn.
public class ObjectPool
{
    GameObject prefab;
    Transform parent;
    List<GameObject> objects = new List<GameObject>();

    // How many objects the pool has spawned.
    public int Count { get; private set; }

    public ObjectPool(GameObject prefab, Transform parent, int size)
    {
        this.prefab = prefab;
        this.parent = parent;
        for (int i = 0; i < size; i++)
        {
            GameObject go = Object.Instantiate(prefab, parent);
            go.SetActive(false);
            objects.Add(go);
        }
    }

    // An idle object of the pool, else a new one, placed at position and activated.
    public GameObject Spawn(Vector3 position)
    {
        GameObject go = objects.Find(o => o != null && !o.activeSelf);
        if (go == null)
        {
            go = Object.Instantiate(prefab, parent);
            objects.Add(go);
        }
        go.transform.position = position;
        go.SetActive(true);
        Count++;
        return go;
    }
}

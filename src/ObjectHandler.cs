/*
 * Builds two pools, squares and spheres, from the first two prefabs in gos under this transform,
 * then each frame spawns one more of each at this position while that pool's Count is below
 * numberstospawn.
 */
using UnityEngine;

public class ObjectHandler : MonoBehaviour
{

    DictionaryObjectPool _objectpool;
    [SerializeField]
    GameObject[] gos;
    [SerializeField]
    int numberstospawn = 1000;

    void Start()
    {
        _objectpool = new DictionaryObjectPool();

        _objectpool.AddObjectPool("squares", gos[0], transform, 100);
        _objectpool.AddObjectPool("spheres", gos[1], transform, 100);
    }

    // Update is called once per frame
    void Update()
    {

        if (_objectpool["spheres"].Count < numberstospawn)
            _objectpool["spheres"].Spawn(transform.position);
        if (_objectpool["squares"].Count < numberstospawn )
        _objectpool["squares"].Spawn(transform.position);


    }
}

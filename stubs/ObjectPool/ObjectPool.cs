// Stand-in for the common object-pool extension methods (CreatePool, Spawn, Recycle) on
// GameObject: Spawn takes a recycled copy of the prefab or makes a new one; Recycle hides the object
// and keeps it for the next Spawn; an object that came from no pool is destroyed.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static readonly Dictionary<GameObject, List<GameObject>> _pooled = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> _spawned = new Dictionary<GameObject, GameObject>();

    public static void CreatePool(this GameObject prefab)
    {
        if (!_pooled.ContainsKey(prefab)) _pooled[prefab] = new List<GameObject>();
    }

    public static GameObject Spawn(this GameObject prefab)
    {
        CreatePool(prefab);
        List<GameObject> list = _pooled[prefab];
        list.RemoveAll(o => o == null);
        GameObject obj;
        if (list.Count > 0)
        {
            obj = list[0];
            list.RemoveAt(0);
            obj.SetActive(true);
        }
        else
        {
            obj = (GameObject)Object.Instantiate(prefab);
        }
        _spawned[obj] = prefab;
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        GameObject prefab;
        if (obj != null && _spawned.TryGetValue(obj, out prefab))
        {
            _spawned.Remove(obj);
            obj.SetActive(false);
            _pooled[prefab].Add(obj);
        }
        else if (obj != null)
        {
            Object.Destroy(obj);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one pool per prefab. Spawn hands out a recycled instance, or a new copy when none is free;
/// Recycle deactivates an instance the pool handed out and keeps it for reuse. Objects the pool did
/// not hand out are left as they are, so they stay with the pooled object that holds them.
/// </summary>
public static class ObjectPool
{
    static Dictionary<GameObject, List<GameObject>> free = new Dictionary<GameObject, List<GameObject>>();
    static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position, prefab.transform.localRotation);
    }

    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position)
    {
        return Spawn(prefab, parent, position, prefab.transform.localRotation);
    }

    /// <summary>
    /// The position and rotation are local to the parent when one is given. The object is placed
    /// before it is activated, so its OnEnable sees where it is.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        GameObject obj = TakeFree(prefab);

        if (obj == null)
        {
            bool prefabActive = prefab.activeSelf;
            prefab.SetActive(false);
            obj = Object.Instantiate(prefab);
            prefab.SetActive(prefabActive);
            obj.name = prefab.name;
            prefabOf[obj] = prefab;
        }

        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = position;
        obj.transform.localRotation = rotation;
        obj.transform.localScale = prefab.transform.localScale;
        obj.SetActive(true);

        return obj;
    }

    static GameObject TakeFree(GameObject prefab)
    {
        List<GameObject> list;
        if (!free.TryGetValue(prefab, out list))
            return null;

        while (list.Count > 0)
        {
            GameObject obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);

            // Destroyed instances compare equal to null and are dropped here.
            if (obj != null)
                return obj;
        }

        return null;
    }

    public static void Recycle(Component component)
    {
        Recycle(component.gameObject);
    }

    public static void Recycle(GameObject obj)
    {
        GameObject prefab;
        if (obj == null || !prefabOf.TryGetValue(obj, out prefab))
            return;

        if (!free.ContainsKey(prefab))
            free[prefab] = new List<GameObject>();

        if (!free[prefab].Contains(obj))
            free[prefab].Add(obj);

        obj.SetActive(false);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of copies of one prefab, kept switched off under a parent object until they are taken.
/// </summary>
public class ObjectsContainer
{
    private GameObject prefab;
    private GameObject parent;
    private List<GameObject> free = new List<GameObject>();

    public ObjectsContainer(GameObject prefab, GameObject parent)
    {
        this.prefab = prefab;
        this.parent = parent;
    }

    public GameObject GetObject()
    {
        GameObject obj;
        if (free.Count > 0)
        {
            obj = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
        }
        else
        {
            obj = Object.Instantiate(prefab);
        }
        obj.SetActive(true);
        return obj;
    }

    public void ReturnObject(GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.SetParent(parent.transform);
        if (!free.Contains(obj))
            free.Add(obj);
    }
}

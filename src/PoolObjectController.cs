/*
 * Keeps pools of inactive GameObject copies. Start creates amountToPool copies of each configured
 * prefab. Lookups by tag or name return an inactive copy, or grow the pool if the item allows it.
 * OnDestroy destroys every copy. A copy counts as free only while it is inactive in the hierarchy.
 * A returned copy is still inactive, so the caller must activate it, or the next lookup will hand
 * out the same one again.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PoolObjectItem
{
    [Header("The object to pool")]
    public GameObject objectToPool;
    public Transform objectParent;

    [Header("The amount to pool")]
    public int amountToPool;

    [Header("Should expand the pool")]
    public bool shouldExpand;
}

public class PoolObjectController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, which runs before Start.
    /// </summary>
    public static PoolObjectController SharedInstance;

    [Header("The items to pool")]
    public List<PoolObjectItem> itemsToPool;

    [Header("The pooled objects")]
    public List<GameObject> pooledObjects;

    void Awake()
    {
        SharedInstance = this;
    }

    void Start()
    {
        // Rebuilt here, so any entries set in the inspector are discarded.
        pooledObjects = new List<GameObject>();
        foreach (PoolObjectItem curItem in itemsToPool)
        {
            for (int i = 0; i < curItem.amountToPool; i++)
                AddObject(curItem);
        }
    }

    void OnDestroy()
    {
        // Always removes index 0 until the list is empty, destroying each copy.
        while (pooledObjects.Count > 0)
        {
            GameObject curObj = pooledObjects[0];
            Destroy(curObj);
            pooledObjects.Remove(curObj);
        }
        pooledObjects = null;
    }

    public GameObject GetPooledObjectByTag(string tag)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // activeInHierarchy is also false under an inactive parent, so a copy under a disabled
            // objectParent counts as free.
            if (!pooledObjects[i].activeInHierarchy && pooledObjects[i].tag == tag)
                return pooledObjects[i];
        }

        foreach (PoolObjectItem curItem in itemsToPool)
        {
            // With no free match, the first item whose prefab has this tag and allows expansion
            // gets one new copy; otherwise the result is null.
            if (curItem.objectToPool.tag == tag && curItem.shouldExpand)
                return AddObject(curItem);
        }

        return null;
    }

    public GameObject GetPooledObjectByName(string name)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // Instantiate names copies after the prefab plus "(Clone)", so substring matching
            // still finds them, but a short name can match several prefabs.
            if (!pooledObjects[i].activeInHierarchy && pooledObjects[i].name.Contains(name))
                return pooledObjects[i];
        }

        foreach (PoolObjectItem curItem in itemsToPool)
        {
            if (curItem.objectToPool.name.Contains(name) && curItem.shouldExpand)
                return AddObject(curItem);
        }

        return null;
    }

    public List<GameObject> GetAllPooledObject()
    {
        // Returns the live list, so caller changes affect the pool itself.
        return pooledObjects;
    }

    private GameObject AddObject(PoolObjectItem item)
    {
        GameObject curObj = Instantiate(item.objectToPool);

        if (item.objectParent != null)
            curObj.transform.SetParent(item.objectParent);

        // Deactivated so the new copy counts as free in the lookups.
        curObj.SetActive(false);
        pooledObjects.Add(curObj);

        return curObj;
    }
}

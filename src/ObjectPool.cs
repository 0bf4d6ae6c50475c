/*
 * Creates pools of inactive clones and activates one free clone per request; lists are owned by
 * the caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : Singleton<ObjectPool>
{
    bool one = true;

    public void setObject(GameObject Object, List<GameObject> Objects, int ObjectAmount)
    {
        for (int i = 0; i < ObjectAmount; i++)
        {
            GameObject cloneObject = GameObject.Instantiate(Object) as GameObject;
            cloneObject.SetActive(false);
            Objects.Add(cloneObject);
        }
    }

    public void Active(List<GameObject> Objects)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            // Only the first inactive object is activated. If all objects are active, the call
            // does nothing.
            if (!Objects[i].activeInHierarchy && one)
            {
                one = false;
                Objects[i].SetActive(true);
            }
        }
        one = true;
    }
}

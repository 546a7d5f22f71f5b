/*
 * Recycles MonoBehaviour instances of one prefab. GetObject reuses a hidden instance when one
 * exists, otherwise clones the prefab, and tracks the result as active. BackAObject deactivates an
 * instance for reuse, or destroys it once maxObject instances are already hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T> where T : MonoBehaviour {


    int maxObject;
    T item;

    public ObjectPool(T item, int maxItem = 100) {
        maxObject = maxItem;
        this.item = item.GetComponent<T>();
    }

    public T GetObject(Transform parent) {
        if (item == null) {
            return null;
        }
        T go;
        if (hideList.Count == 0) {
            go = GameObject.Instantiate<T>(item);
        } else {
            go = hideList[0];
            hideList.RemoveAt(0);
        }
        allActiveList.Add(go);
        go.gameObject.SetActive(true);
        // Passing false for worldPositionStays keeps the prefab's local layout under the new
        // parent.
        go.transform.SetParent(parent, false);
        return go;
    }

    public void BackAObject(T go) {
        if (go == null) {
            return;
        }
        allActiveList.Remove(go);
        if (hideList.Count < maxObject) {
            hideList.Add(go);
            go.gameObject.SetActive(false);
        } else {
            GameObject.Destroy(go.gameObject);
        }
    }

    public void BackAll() {
        var count = allActiveList.Count;
        // Iterates backwards because BackAObject removes each item from allActiveList.
        for (int i = count - 1; i >= 0; i--) {
            BackAObject(allActiveList[i]);
        }
    }

    List<T> allActiveList = new List<T>();
    List<T> hideList = new List<T>();

    public List<T> GetAllActiveItem() {
        return allActiveList;
    }
}

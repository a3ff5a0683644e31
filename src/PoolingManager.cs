/*
 * Singleton that creates pooled copies of prefabs in Start and hands out inactive ones on request.
 * Each ObjectsToPool entry gets PoolAmount inactive instances, parented when a parent is set.
 * FncGetPooledObject returns the first inactive instance, refills a destroyed slot with a fresh
 * one, and grows the list when CanGrow is set. GetEnemyBullet follows the same scheme on a
 * separate list using the first pool's prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolingManager : GenericSingleton<PoolingManager> {
    [System.Serializable]
    public class ObjectsToPool {
        public string ObjectName;
        public GameObject ObjectToPool;
        public int PoolAmount;
        public Transform ParentingObject;
        public bool CanGrow;
        public List<GameObject> PooledObjects;
    }
    public ObjectsToPool[] ObjectsPool;

    private List<GameObject> enemyBullets = new List<GameObject>();

    private void Start() {
        ObjectsPool[0].PooledObjects = new List<GameObject>();
        PoolObjects();
    }

    private void PoolObjects() {
        if (ObjectsPool.Length > 0) {
            for (int a = 0; a < ObjectsPool.Length; a++) {
                // With PoolAmount 5, five instances are made; an entry with no prefab adds
                // nothing.
                for (int b = 0; b < ObjectsPool[a].PoolAmount; b++) {
                    if (ObjectsPool[a].ObjectToPool) {
                        GameObject tmpObj = Instantiate(ObjectsPool[a].ObjectToPool);
                        if (ObjectsPool[a].ParentingObject) {
                            tmpObj.transform.parent = ObjectsPool[a].ParentingObject;
                        }
                        // Instances start inactive, because the getters treat inactive as
                        // available.
                        tmpObj.SetActive(false);
                        ObjectsPool[a].PooledObjects.Add(tmpObj);
                    }
                }
            }
        }
    }

    public GameObject GetEnemyBullet() {
        for (int a = 0; a < enemyBullets.Count; a++) {
            if (!enemyBullets[a].activeInHierarchy) { // the bullet is not active - fired -
                return enemyBullets[a];
            }
        }
        // if you need growing objects / extra ability
        if (ObjectsPool[0].CanGrow) {
            GameObject tmpObj = Instantiate(ObjectsPool[0].ObjectToPool);
            enemyBullets.Add(tmpObj);
            return tmpObj;
        }
        return null;
    }

    public GameObject FncGetPooledObject(int objId) {
        for (int a = 0; a < ObjectsPool[objId].PooledObjects.Count; a++) {
            // A destroyed instance compares as false in Unity, so its slot is refilled and the new
            // object returned at once.
            if (ObjectsPool[objId].PooledObjects[a]) {
                if (!ObjectsPool[objId].PooledObjects[a].activeInHierarchy) {
                    return ObjectsPool[objId].PooledObjects[a];
                }
            } else {
                // re pool the object if it's null
                GameObject tmpObj = Instantiate(ObjectsPool[objId].ObjectToPool);
                ObjectsPool[objId].PooledObjects[a] = tmpObj; // write over the null instance
                if (ObjectsPool[objId].ParentingObject) {
                    tmpObj.transform.parent = ObjectsPool[objId].ParentingObject;
                }
                return tmpObj;
            }
        }
        // if you need growing objects / extra ability
        if (ObjectsPool[objId].CanGrow) {
            GameObject tmpObj = Instantiate(ObjectsPool[objId].ObjectToPool);
            ObjectsPool[objId].PooledObjects.Add(tmpObj);
            if (ObjectsPool[objId].ParentingObject) {
                tmpObj.transform.parent = ObjectsPool[objId].ParentingObject;
            }
            return tmpObj;
        }
        return null;
    }
}

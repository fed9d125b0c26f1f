/*
 * One pool per prefab path. GetObject reuses a free instance or, while fewer than maxCount are in
 * use, loads the prefab from Resources and instantiates it under the ObjectPool object. It also
 * records the new instance's ID with its path in PoolManager, so the object can be returned later.
 * ReleaseObject moves an instance from the in-use list to the free list; activating and
 * deactivating are left to the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool
{
    // each perfab refers to a pool
    public string perfabPath;

    // the max count of this pool can produce
    public int maxCount;

    // using store the using gameobject
    private List<GameObject> usingList = new List<GameObject>();
    //using store to free gameobject
    private List<GameObject> freeList = new List<GameObject>(0);

    GameObject ObjectPool = GameObject.Find("ObjectPool");
  
    public Pool(int _maxCount){
        this.maxCount = _maxCount;
    }

    public GameObject GetObject(){
        GameObject res = null;
        // When nothing is free and maxCount instances are in use, res stays null and the caller
        // receives null.
        if(freeList.Count>0){
            res = freeList[0];
            usingList.Add(res);
            freeList.RemoveAt(0);
        }else{
            if(usingList.Count<maxCount){
                res = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(this.perfabPath));
                usingList.Add(res);
                int InstanceID = res.GetInstanceID();
                PoolManager.Instance.instanceIDToPathDic.Add(InstanceID,perfabPath);
                res.transform.parent = ObjectPool.transform;
            }
        }
        return res;
    }

    public void ReleaseObject(GameObject obj){
        if(obj == null){
            return ;
        }
        Rigidbody rb = obj.GetComponent<Rigidbody>();
        if(rb != null){
            // Zeroing velocity stops a recycled enemy or bullet from carrying its old motion when
            // it is next handed out.
            rb.velocity = Vector3.zero;
        }
        usingList.Remove(obj);
        freeList.Add(obj);
    }

    public void ClearPool(){
        foreach(GameObject item in usingList){
            GameObject.Destroy(item);
        }
        foreach(GameObject item in freeList){
            GameObject.Destroy(item);
        }
        usingList.Clear();
        freeList.Clear();
    }

    public void ReturnGameObject(){
         foreach(GameObject item in usingList.ToArray()){
            ReleaseObject(item);
            item.SetActive(false);
        }
    }
}

/*
 * A lazily created singleton that maps prefab paths to pools, making a pool with capacity
 * initPoolMaxCount on the first request for a path. Each instance's ID is stored with its path, so
 * ReleaseObjToPool can find the owning pool from the object alone. Objects no pool created are
 * ignored. Fetching returns null while GameManager reports GameOver, which includes the start menu
 * and pause.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager
{
    public int initPoolMaxCount = 1000;
    public Dictionary<string, Pool> allPoolDic = new Dictionary<string, Pool>();

    public Dictionary<int,string> instanceIDToPathDic = new Dictionary<int, string>();

    static PoolManager instance = null;

    public static PoolManager Instance{
        get{
            if(instance == null){
                instance = new PoolManager();
            }
            return instance;
        }
    }

    public GameObject GetObjectFormPool(string perfabPath){
        GameObject res = null;
        if(GameManager.Instance.GameOver){
            return res;
        }
        if(allPoolDic.ContainsKey(perfabPath)){
            res = allPoolDic[perfabPath].GetObject();
        }else{
            Pool p = new Pool(initPoolMaxCount);
            p.perfabPath = perfabPath;
            allPoolDic.Add(perfabPath, p);
            res = p.GetObject();
        }
        // Recycled objects come back inactive, so they are activated here; a null from a full pool
        // is passed straight through.
        if(res != null){
            res.SetActive(true);
        }
        return res;
    }

    public void ReleaseObjToPool(GameObject obj){
        if(obj == null){
            return;
        }
        int InstanceID = obj.GetInstanceID();
        // Objects that were never handed out by a pool have no entry here and are left untouched.
        if(instanceIDToPathDic.ContainsKey(InstanceID)){
            string perfabPath = instanceIDToPathDic[InstanceID];
            if(allPoolDic.ContainsKey(perfabPath)){
                allPoolDic[perfabPath].ReleaseObject(obj);
                obj.SetActive(false);
            }
        }
    }

    public void ClearAllPoor(){
        foreach(Pool pool in allPoolDic.Values){
            pool.ClearPool();
        }
        allPoolDic.Clear();
        instanceIDToPathDic.Clear();
    }

    public void ReturnAllPoor(){
        foreach(Pool pool in allPoolDic.Values){
            pool.ReturnGameObject();
        }
    }
}

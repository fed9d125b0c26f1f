/*
 * Places pooled buff pickups at random points on the ground plane. SpawnRandom picks x and z
 * within ±bound and chooses one prefab from buff. It then asks PoolManager for an instance, using
 * a path built from that prefab's name.
 */
using UnityEngine;

public class BuffSpawnManager : MonoBehaviour
{
    public GameObject[] buff;
    public float bound = 9;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    Vector3 RandomNewPosition(){
        float x = UnityEngine.Random.Range(-bound, bound);
        float y = UnityEngine.Random.Range(-bound, bound);
        return new Vector3 (x,0,y);
    }

    public void SpawnRandom(){
        Vector3 ans = RandomNewPosition();
        // The integer overload of Random.Range excludes its upper end, so num is always a valid
        // index into buff.
        int num = UnityEngine.Random.Range(0, buff.Length);
        string perfabPath = "Perfabs/Buff/" + buff[num].name;
        PoolManager.Instance.GetObjectFormPool(perfabPath).transform.position = ans;
    }

    public void SpawnRandom(int num){
        for(int i=0;i<num;i++){
            SpawnRandom();
        }
    }
}

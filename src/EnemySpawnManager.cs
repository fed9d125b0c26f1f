/*
 * Places pooled enemies at random ground-plane points within ±bound on x and z. It picks one
 * prefab from enemy and fetches an instance from PoolManager by a path built from that prefab's
 * name.
 */
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour
{
    public float bound = 9;
    public GameObject[] enemy;
    public string[] enemyName;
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
        int num = UnityEngine.Random.Range(0, enemy.Length);
        string perfabPath = "Perfabs/Enemy/" + enemy[num].name;
        PoolManager.Instance.GetObjectFormPool(perfabPath).transform.position = ans;
    }

    /// <summary>
    /// Spawns number enemies one by one, each at its own random point and with its own random
    /// prefab.
    /// </summary>
    public void SpawnRandom(int number){
        for(int i=0;i<number;i++){
            SpawnRandom();
        }
    }
}

using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    private BuffSpawnManager buffSpawnManager;
    private EnemySpawnManager enemySpawnManager;
    // Start is called before the first frame update
    void Start()
    {
        buffSpawnManager = GameObject.Find("BuffSpawnManager").GetComponent<BuffSpawnManager>();
        enemySpawnManager = GameObject.Find("EnemySpawnManager").GetComponent<EnemySpawnManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void NewGameTurn(int enemyCount,int buffCount){
        // Buffs spawn before enemies; both calls do nothing while GameOver is true.
        buffSpawnManager.SpawnRandom(buffCount);
        enemySpawnManager.SpawnRandom(enemyCount);
    }
}

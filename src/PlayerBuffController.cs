/*
 * Applies buffs the player collects by touching Prize-tagged objects. The pickup's BuffType number
 * is cast to the Strong/Bullet enum, and the matching counter is raised, its indicator shown and a
 * coroutine started that later lowers the counter. Pickups stack: an indicator hides only when the
 * last coroutine of its kind finishes. Strong makes enemy collisions push harder, and Bullet fires
 * pooled homing bullets at every enemy in several volleys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBuffController : MonoBehaviour
{
    public float strongForce = 20;
    public int bulletAttackCount = 5;
    public float bulletInterval = 0.2f;
    private int strongCount;
    public GameObject[] buffIndicator;
    private int bulletCount;
    public GameObject bullet;
    private enum PlayerBuff{
        Strong,
        Bullet
    }

    // Start is called before the first frame update
    void Start()
    {
        for(int i=0;i<buffIndicator.Length;i++){
            buffIndicator[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach(GameObject item in  buffIndicator ){
            // Indicators follow the player's position half a unit below it, but not its rotation.
            item.transform.position = transform.position + Vector3.down * 0.5f;
        }
    }

    private void OnTriggerEnter(Collider other){
        if(other.gameObject.CompareTag("Prize")){
            int type = other.gameObject.GetComponent<BuffType>().getBuffType();
            // Type numbers other than 0 and 1 match no case, so no buff is applied, but the pickup
            // is still returned to the pool below.
            switch((PlayerBuff)type)
            {
                case PlayerBuff.Strong:
                    strongCount++;
                    buffIndicator[0].SetActive(true);
                    StartCoroutine(StrongCountDownRoutine());
                    break;
                case PlayerBuff.Bullet:
                    bulletCount++;
                    buffIndicator[1].SetActive(true);
                    StartCoroutine(BulletRoutine());
                    break;
            }
            PoolManager.Instance.ReleaseObjToPool(other.gameObject);
        }   
    }

    IEnumerator StrongCountDownRoutine(){
        yield return new WaitForSeconds(7);
        strongCount--;
        if(strongCount ==0 ){
            buffIndicator[0].SetActive(false);
        }
    }

    IEnumerator BulletRoutine(){
        for(int i=0;i<bulletAttackCount;i++){
            // Enemies are looked up again for every volley; for example, bulletAttackCount 5 with
            // 3 enemies fires 15 bullets over about one second at the 0.2 s interval.
            GameObject[] allEnemy = GameObject.FindGameObjectsWithTag("Enemy");
            for(int j=0;j<allEnemy.Length;j++){
                GameObject obj = PoolManager.Instance.GetObjectFormPool("Perfabs/Bullet");
                obj.transform.position = transform.position;
                obj.GetComponent<BulletController>().SetTarget(allEnemy[j]);
            }
            yield return new WaitForSeconds(bulletInterval);
        }
        bulletCount--;
        if(bulletCount == 0){
            buffIndicator[1].SetActive(false);
        }
    }

    // strongForce
    private void OnCollisionEnter(Collision collision){
        if(collision.gameObject.CompareTag("Enemy") && strongCount > 0){
            // The impulse grows with the number of running Strong buffs: two stacked pickups push
            // with 2 × strongForce.
            collision.gameObject.GetComponent<Rigidbody>().AddForce((collision.gameObject.transform.position - transform.position).normalized * strongForce * strongCount,ForceMode.Impulse);
        }
    }
}

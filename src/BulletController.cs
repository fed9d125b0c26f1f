/*
 * Steers a pooled bullet toward the enemy given by SetTarget by adding force toward it every
 * frame. When it touches an enemy, it knocks that enemy away horizontally and returns itself to
 * the pool. It also returns itself as soon as its target is inactive.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public float bulletForce = 20;
    private GameObject targetEnemy;
    
    private Rigidbody bulletRB;
    // Start is called before the first frame update
    void Start()
    {
        bulletRB = gameObject.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.Instance.GameOver){
            return;
        }
        // An enemy released to the pool is deactivated, so an inactive target has already been
        // recycled, and the bullet stops chasing it.
        if(!targetEnemy.activeInHierarchy){
            PoolManager.Instance.ReleaseObjToPool(gameObject);
            return;
        }
        Vector3 lookDirection = (targetEnemy.transform.position - transform.position).normalized;
        bulletRB.AddForce(lookDirection * bulletForce);   
    }

    private void OnTriggerEnter(Collider other){
        if(other.gameObject.CompareTag("Enemy")){
            Rigidbody enemyRb = other.gameObject.GetComponent<Rigidbody>();
            Vector3 lookDirection = (other.transform.position-transform.position);
            lookDirection.y = 0;
            // Scaling the impulse by the enemy's mass gives light and heavy enemies the same
            // change in speed.
            enemyRb.AddForce(lookDirection.normalized * bulletForce * enemyRb.mass,ForceMode.Impulse);
            PoolManager.Instance.ReleaseObjToPool(gameObject);
        }
    }

    public void SetTarget(GameObject _target){
        targetEnemy = _target;
    }
}

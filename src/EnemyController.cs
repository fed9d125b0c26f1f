/*
 * Pushes an enemy toward the object named "Player" with a horizontal force scaled by its mass.
 * This happens only while it touches an object tagged Ground. Collision enter and exit keep that
 * flag, so an enemy knocked off the edge cannot steer back.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public float speed = 5;
    private GameObject player;

    private Rigidbody EnemyRB;

    private float moveForce;
    private bool onGround;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        EnemyRB = gameObject.GetComponent<Rigidbody>();
        
        // Mass times speed gives every enemy the same acceleration; for example, mass 2 and speed
        // 5 give a force of 10.
        moveForce = EnemyRB.mass *  speed;
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.Instance.GameOver){
            return;
        }
        enemyMove();
    }

    private void enemyMove(){
        if(!onGround){
            return;
        }
        Vector3 LookDir = (player.transform.position - transform.position);
        LookDir.y = 0;
        EnemyRB.AddForce(LookDir.normalized * moveForce);
    }

    private void OnCollisionEnter(Collision collision){
        if(collision.gameObject.CompareTag("Ground")){
            onGround = true;
        }
    }
    private void OnCollisionExit(Collision collision){
        if(collision.gameObject.CompareTag("Ground")){
            onGround = false;
        }
    }
}

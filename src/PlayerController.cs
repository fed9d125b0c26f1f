/*
 * Moves the player ball with the Vertical and Horizontal input axes as forces along world z and x.
 * It does so only while the ball touches Ground and the game is running. Falling to y -20 or lower
 * costs dropLife lives, clears PlayerSkill's usingSkill flag and puts the ball back at the origin.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float speed = 5.0f;
    private GameObject localPoint;
    private Rigidbody playerRB;

    private float moveForce;

    private int dropLife=1;
    private bool onGround;
    // Start is called before the first frame update
    void Start()
    {
        playerRB = gameObject.GetComponent<Rigidbody>();
        localPoint = GameObject.Find("LocalPoint");
        moveForce = playerRB.mass *  speed;
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.Instance.GameOver){
            return;
        }
        PlayerMove();
        // Velocity is zeroed as well as position, so the ball does not keep its falling speed
        // after the reset.
        if(transform.position.y <= -20){
            PlayerSkill.instance.usingSkill = false;
            GameManager.Instance.Life = GameManager.Instance.Life - dropLife;
            playerRB.velocity = Vector3.zero;
            transform.position = Vector3.zero;
        }
    }

    private void PlayerMove(){
        if(!onGround){
            return;
        }
        float verticalDir = Input.GetAxis("Vertical");
        float horizontalDir = Input.GetAxis("Horizontal");
        playerRB.AddForce(Vector3.forward * speed * verticalDir);
        playerRB.AddForce(Vector3.right * speed * horizontalDir);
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

/*
 * A charged slam skill. Pressing Space while MP is full, the ball is grounded and no skill is
 * running empties MP and starts a coroutine. The coroutine holds the ball rising for hangTime
 * seconds, drives it back down, then blasts every enemy outward with an explosion impulse centred
 * on the ball. During the skill, enemies the ball bumps are knocked away; bumps outside it add
 * skillAdd to MP. The static instance lets PlayerController clear usingSkill after a fall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSkill : MonoBehaviour
{
    private Rigidbody body;

    public float skillRadius = 100f;
    public float skillForces = 100f;
    public float hangTime = 2f;
    public float jumpSpeed = 10f;
    public int skillAdd = 30;
    public bool usingSkill;
    private bool onGround;
    public static PlayerSkill instance;
    private SphereCollider colliderbody;

    private void Awake()
    {
        instance = this;
        colliderbody = gameObject.GetComponent<SphereCollider>();
        body= gameObject.GetComponent<Rigidbody>();
    }
    // Start is called before the first frame update
    void Start()
    {
        usingSkill = false;
        onGround = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space) && GameManager.Instance.fullMP && onGround && !usingSkill){
            usingSkill = true;
            GameManager.Instance.MP = 0;
            StartCoroutine(UseSkill());
        }   
    }


    private IEnumerator UseSkill(){
        float floorY = transform.position.y;
        float jumpTime = Time.time +hangTime;
        // Velocity is overwritten every frame instead of adding force, so gravity cannot slow the
        // rise; jumpSpeed 10 for hangTime 2 lifts the ball about 20 units.
        while(Time.time<jumpTime){
            body.velocity = Vector3.up* jumpSpeed;
            yield return null;
        }

        // The descent runs at twice the jump speed until the ball is back at or below the height
        // it started from, or touches the ground again.
        while(transform.position.y > floorY && !onGround){
            body.velocity = Vector3.down * 2 * jumpSpeed;
            yield return null;
        }
        GameObject[] allEnemy = GameObject.FindGameObjectsWithTag("Enemy");
        for(int i=0;i<allEnemy.Length;i++){
            if(allEnemy[i]==null){
                continue;
            }
            float mass = allEnemy[i].GetComponent<Rigidbody>().mass;
            // The mass factor gives each enemy the same speed change, and with an upward modifier
            // of 0 the push points straight away from the ball, weakening with distance up to
            // skillRadius.
            allEnemy[i].GetComponent<Rigidbody>().AddExplosionForce(skillForces* mass, gameObject.transform.position, skillRadius ,0, ForceMode.Impulse);
        }
        usingSkill = false;
    }
    
    private void OnCollisionEnter(Collision collision){
        if(collision.gameObject.CompareTag("Ground")){
            onGround = true;
        }
        if(collision.gameObject.CompareTag("Enemy") && usingSkill){
            Debug.Log("usingSkill");
            Vector3 lookRotation = (collision.transform.position - gameObject.transform.position).normalized;
            float mass = collision.rigidbody.mass;
            collision.rigidbody.AddForce(lookRotation * skillForces * mass,ForceMode.Impulse);
        }
        if(collision.gameObject.CompareTag("Enemy") && !usingSkill){
            // With maxMP 200 and skillAdd 30, seven bumps fill the bar (210, capped to 200).
            GameManager.Instance.MP += skillAdd;
        }
    }
    private void OnCollisionExit(Collision collision){
        if(collision.gameObject.CompareTag("Ground")){
            onGround = false;
        }
    }
}

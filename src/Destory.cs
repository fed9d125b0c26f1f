/*
 * When the object falls below lowerGround, adds value to the score and returns the object to the
 * pool.
 */
using UnityEngine;

public class Destory : MonoBehaviour
{
    public float lowerGround = -10;
    public int value;
    void Update()
    {
        if(transform.position.y < lowerGround){
            GameManager.Instance.Score += value;
            PoolManager.Instance.ReleaseObjToPool(gameObject);
        }
    }
}

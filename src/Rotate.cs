using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float turnSpeed = 10;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The rotation is per frame and not scaled by deltaTime, so the spin speed depends on the
        // frame rate.
        transform.Rotate(Vector3.up, turnSpeed);
    }
}

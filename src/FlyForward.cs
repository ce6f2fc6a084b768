using UnityEngine;

public class FlyForward : MonoBehaviour
{
    private Transform myTransform;
    public float Velocity = 1;
    
    void Start()
    {
        myTransform = transform;
    }
    
    void FixedUpdate()
    {
        // Moves the object upwards with the defined amount of meters per second
        myTransform.Translate(Vector3.up * Time.deltaTime * Velocity);
        
    }
}

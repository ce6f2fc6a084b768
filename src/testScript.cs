/*
 * Logs this object's z rotation in degrees on each physics step, for debugging.
 */
using UnityEngine;

public class testScript : MonoBehaviour
{
    void FixedUpdate()
    {
        Debug.Log(transform.rotation.eulerAngles.z);
    }
}

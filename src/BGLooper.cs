/*
 * Recycles scenery at a trigger edge: a BackGround piece leaving it jumps forward by bgWidth (x 0
 * becomes 20 with bgWidth 20), and anything else leaving is deactivated.
 */
using UnityEngine;

public class BGLooper : MonoBehaviour {

    public float bgWidth;
	// Use this for initialization
	void Start () {
	
	}
    void OnTriggerExit2D(Collider2D collider){
        if(collider.tag=="BackGround")
        {
            Vector3 v = collider.transform.position;
            v.x += bgWidth;
            collider.transform.position = v;
        }
        else
        {
            collider.gameObject.SetActive(false);
        }
    }
}

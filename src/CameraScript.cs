/*
 * Moves the camera vertically inside cameraMinY to cameraMaxY, either by explicit steps or by
 * easing toward the player's clamped height.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public GameManager gameManager;
    public float cameraMinY, cameraMaxY;
	
    public void moveDy(float dy)
    {
        // A step that would leave the range is dropped, not clamped: at y 4 with max 5, dy 2
        // leaves the camera at 4.
        if (transform.position.y + dy <= cameraMaxY)
        {
            if (transform.position.y + dy >= cameraMinY)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + dy, transform.position.z);
            }
        }
    }

    public void trackPlayer()
    {
        float y = GameManager.player.transform.position.y;
        if (y < cameraMinY)
        {
            y = cameraMinY;
        }
        else if (y > cameraMaxY)
        {
            y = cameraMaxY;
        }
        transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, y, transform.position.z), 3f*Time.deltaTime); 
    }

}

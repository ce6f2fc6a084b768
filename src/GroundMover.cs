/*
 * Moves this object sideways each frame in step with the player's horizontal velocity, scaled by
 * speedFactor and the frame time.
 */
using UnityEngine;

public class GroundMover : MonoBehaviour
{
    public float speedFactor;
    Rigidbody2D player;
    Transform myTransform;

    // Use this for initialization
    void Start()
    {
        GameObject playerGO = GameManager.player;
        if (playerGO == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'!");
            return;
        }
        player = playerGO.GetComponent<Rigidbody2D>();
        myTransform = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // With a player velocity of 4 and a speedFactor of 0.5, the object moves 2 units per
        // second.
        float speed = player.velocity.x * speedFactor;

        myTransform.position += Vector3.right * speed * Time.deltaTime;
    }
}

using UnityEngine;

public class EndLevelWhenDie : MonoBehaviour {
	void OnDisable () {
        // Skipped when the player is dead, so dying does not count as finishing the level.
        if (!GameManager.dead)
        {
            CampainEnemy.stop = true;
            GameManager.playing = false;
            GameManager.current.endLevel();
        }
	}
}

using UnityEngine;

public class EndLevelWhenDie : MonoBehaviour {
	void OnDisable () {
        // Skipped when the player is dead, so dying does not count as finishing the level, and when
        // the level has already ended, so leaving it does not end it again.
        if (!GameManager.dead && !GameManager.current.levelFinished)
        {
            CampainEnemy.stop = true;
            GameManager.playing = false;
            GameManager.current.endLevel();
        }
	}
}

using UnityEngine;

public class EndLevelWhenDie : MonoBehaviour {
	void OnDisable () {
        // Only when the boss itself is deactivated by its death, not when leaving the level unloads
        // it; skipped when the player is dead, so dying does not count as finishing the level, and
        // when the level has already ended, so it does not end again.
        if (!gameObject.activeSelf && !GameManager.dead && !GameManager.current.levelFinished)
        {
            CampainEnemy.stop = true;
            GameManager.playing = false;
            GameManager.current.endLevel();
        }
	}
}

using UnityEngine;

public class BulletsPool : Pool {

	public static BulletsPool current;

	// Use this for initialization
	void Awake () {
		// Other scripts reach this pool through this static, and the last instance to wake
		// replaces it.
		current = this;
	}
}

/*
 * A Pool whose most recently awoken instance is reachable as current.
 */
using UnityEngine;

public class bonusesPool : Pool {

	public static bonusesPool current;

	void Awake () {
		current = this;
	}
}

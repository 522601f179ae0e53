/*
 * Activates the goal object once StarMgr's fireCount reaches zero, then disables itself so this
 * happens once.
 */
using UnityEngine;

public class GetStarForGoal : MonoBehaviour {
	public GameObject goal;
	void Update () {
		if (StarMgr.instance.fireCount == 0) {
			goal.SetActive(true);
			enabled = false;
		}
	}
}

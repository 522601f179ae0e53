/*
 * Runs every attached operator when a goal is collected, skipping null entries.
 */
using UnityEngine;

public class GoalGet : MonoBehaviour {
	public GoalGetOperater[] goalGetOperaters;

	public virtual void Work(){
		for (int a = 0; a < goalGetOperaters.Length; ++a) {
			if (goalGetOperaters[a] != null) {
				// Enabled first so the operator's Update runs even if it was placed disabled.
				goalGetOperaters[a].enabled = true;
				goalGetOperaters[a].Work();
			}
		}
	}
}

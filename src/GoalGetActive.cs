/*
 * On goal collection, sets this object's active state to setAct.
 */
using UnityEngine;

public class GoalGetActive : GoalGetOperater {
	public bool setAct = true;
	public override void Work(){
		gameObject.SetActive(setAct);
	}
}

/*
 * On goal collection, starts this object's ItemCart moving, if it has one.
 */
using UnityEngine;

public class GoalGetOpeCartMove : GoalGetOperater {
	protected ItemCart mover;

	public override void Work(){
		mover = GetComponent<ItemCart>();
		if (mover != null) mover.StartMove = true;
	}
}

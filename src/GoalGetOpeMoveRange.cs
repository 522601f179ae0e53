/*
 * On goal collection, sets StartMove on this object's ItemMover, if it has one.
 */
using UnityEngine;

public class GoalGetOpeMoveRange : GoalGetOperater {
	protected ItemMover mover;
	public override void Work(){
		mover = GetComponent<ItemMover>();
		if (mover != null) mover.StartMove = true;
	}

}

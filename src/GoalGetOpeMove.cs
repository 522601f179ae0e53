/*
 * After Work, shifts this object, or its ItemMover's centre, each frame along the vector from its
 * start to moveTgt. The speed ramps from speedStart toward speedEnd by speedAccelerate per second.
 */
using UnityEngine;

public class GoalGetOpeMove : GoalGetOperater {
	public Vector3 moveTgt = Vector3.zero;
	public float speedStart = 1;
	public float speedEnd = 0;
	public float speedAccelerate = 1;
	private float curSpeed = 1;
	
	protected Vector3 moveDir = Vector3.zero;
	protected ItemMover mover;

	public override void Work(){
		curSpeed = speedStart;
		mover = GetComponent<ItemMover>();
		if (mover != null){
			moveDir = moveTgt - mover.orgPos;
		}else{
			moveDir = moveTgt - transform.localPosition;
		}
	}

	protected override void Update(){
		// With the defaults, speed falls from 1 to 0 over one second, so the object travels half
		// of moveDir and stops.
		if (curSpeed>speedEnd){
			curSpeed -= speedAccelerate*Time.deltaTime;
			if (curSpeed<speedEnd) curSpeed = speedEnd;
		}else if (curSpeed<speedEnd){
			curSpeed += speedAccelerate*Time.deltaTime;
			if (curSpeed>speedEnd) curSpeed = speedEnd;
		}
		if (mover!=null) mover.ChangeMoveCenter(moveDir*(curSpeed*Time.deltaTime));
		else transform.localPosition += moveDir*(curSpeed*Time.deltaTime);
	}
}

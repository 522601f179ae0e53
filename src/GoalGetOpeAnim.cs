/*
 * On goal collection, cross-fades this object's Animator, if it has one, to animName over
 * animCrossfade seconds.
 */
using UnityEngine;

public class GoalGetOpeAnim : GoalGetOperater {
	public string animName;
	public float animCrossfade = 0.3f;

	public override void Work(){
		Animator ani = GetComponent<Animator>();
		if (ani != null) {
			ani.CrossFadeInFixedTime(animName, animCrossfade);
		}
	}

}

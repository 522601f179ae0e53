/*
 * On goal collection, plays this object's AudioSource, if it has one.
 */
using UnityEngine;

public class GoalGetOpeSound : GoalGetOperater {
	public override void Work(){
		AudioSource sound = GetComponent<AudioSource>();
		if (sound != null) sound.Play();
	}
}

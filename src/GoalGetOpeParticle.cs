/*
 * On goal collection, plays this object's ParticleSystem, if it has one; the per-frame Update does
 * nothing.
 */
using UnityEngine;

public class GoalGetOpeParticle : GoalGetOperater {
	public override void Work(){
		ParticleSystem parts = GetComponent<ParticleSystem>();
		if (parts != null) parts.Play();
	}

	protected override void Update() {
	}
}

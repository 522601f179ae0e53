/*
 * Spins the object steadily: its Euler angles are the starting rotation plus speed degrees per
 * second times Time.time.
 */
using UnityEngine;

public class TweenRotate : MonoBehaviour
{
	public Vector3 speed = Vector3.one;

	private Vector3 startRot = Vector3.zero;

	private void Start()
	{
		this.startRot = base.transform.localEulerAngles;
	}

	private void Update()
	{
		base.transform.localEulerAngles = this.startRot + this.speed * Time.time;
	}
}

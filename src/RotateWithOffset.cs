/*
 * Rolls a circle visually by setting its z rotation from how far it has moved in x since Start.
 */
using UnityEngine;

public class RotateWithOffset : MonoBehaviour
{
	private void Start()
	{
		CircleCollider2D circle = base.GetComponent<CircleCollider2D>();
		this.radius = circle.radius * base.transform.lossyScale.x;
		this.orgPos = base.transform.position.x;
	}
	private void Update()
	{
		Vector3 euler = Vector3.zero;
		// Moving 1 unit right with radius 0.5 gives (0 - 1) × 0.5 / 0.5 = -1 rad, about -57
		// degrees.
		euler.z = Mathf.Rad2Deg * (this.orgPos - base.transform.position.x) * 0.5f / this.radius;
		base.transform.localEulerAngles = euler;
	}

	private float radius;

	private float orgPos;
}

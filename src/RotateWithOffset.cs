using UnityEngine;

public class RotateWithOffset : MonoBehaviour
{
	private void Start()
	{
		CircleCollider2D component = base.GetComponent<CircleCollider2D>();
		this.radius = component.radius * base.transform.lossyScale.x;
		this.orgPos = base.transform.position.x;
	}
	private void Update()
	{
		Vector3 zero = Vector3.zero;
		zero.z = Mathf.Rad2Deg * (this.orgPos - base.transform.position.x) * 0.5f / this.radius;
		base.transform.localEulerAngles = zero;
	}

	private float radius;

	private float orgPos;
}

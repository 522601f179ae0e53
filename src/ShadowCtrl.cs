/*
 * Keeps the object at `dist` from its parent, in the direction `dir` degrees clockwise from up. A
 * parent is required; with dir 90 the offset is (dist, 0).
 */
using UnityEngine;

public class ShadowCtrl : MonoBehaviour
{
	private void Update()
	{
		base.transform.position = base.transform.parent.position + new Vector3(Mathf.Sin(Mathf.Deg2Rad * this.dir) * this.dist, Mathf.Cos(Mathf.Deg2Rad * this.dir) * this.dist, 0f);
	}

	public float dist = 0.1f;

	public float dir;
}

using UnityEngine;

public class ShadowCtrl : MonoBehaviour
{
	private void Update()
	{
		base.transform.position = base.transform.parent.position + new Vector3(Mathf.Sin(0.0174532924f * this.dir) * this.dist, Mathf.Cos(0.0174532924f * this.dir) * this.dist, 0f);
	}

	public float dist = 0.1f;

	public float dir;
}

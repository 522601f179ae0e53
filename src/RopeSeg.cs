/*
 * While this segment moves upward, any dynamic body touching it that is also rising has its upward
 * speed multiplied by acceScale on each contact callback, capped at acceMax. At the defaults, 10
 * becomes 11, then 12.1, up to 20.
 */
using UnityEngine;

public class RopeSeg : MonoBehaviour
{
	private void Start()
	{
		this.rigid = base.GetComponent<Rigidbody2D>();
	}

	private void OnCollisionStay2D(Collision2D col)
	{
		if (this.rigid.velocity.y > 0f && col.rigidbody != null && col.rigidbody.bodyType == RigidbodyType2D.Dynamic)
		{
			Vector2 velocity = col.rigidbody.velocity;
			if (velocity.y > 0f)
			{
				velocity.y *= this.acceScale;
				if (velocity.y > this.acceMax)
				{
					velocity.y = this.acceMax;
				}
				col.rigidbody.velocity = velocity;
			}
		}
	}

	public float acceScale = 1.1f;

	public float acceMax = 20f;

	private Rigidbody2D rigid;
}

/*
 * Pulses localScale from fmin up to fmax at the half-way point and back to fmin once every time
 * seconds, repeating while loop is set. With combineWithOrg, min and max multiply the starting
 * scale on each axis.
 */
using UnityEngine;

public class TweenScale : MonoBehaviour
{
	public Vector3 max = Vector3.one;

	public Vector3 min = Vector3.zero;

	public bool combineWithOrg = true;

	private Vector3 org = Vector3.one;

	public float time = 1f;

	public bool loop = true;

	private float timer;

	private Vector3 fmin = Vector3.zero;

	private Vector3 fmax = Vector3.one;

	private void Start()
	{
		this.org = base.transform.localScale;
		this.timer = 0f;
		if (this.combineWithOrg)
		{
			this.fmin.x = this.min.x * this.org.x;
			this.fmin.y = this.min.y * this.org.y;
			this.fmin.z = this.min.z * this.org.z;
			this.fmax.x = this.max.x * this.org.x;
			this.fmax.y = this.max.y * this.org.y;
			this.fmax.z = this.max.z * this.org.z;
		}
		else
		{
			this.fmin = this.min;
			this.fmax = this.max;
		}
	}

	private void Update()
	{
		if (this.timer < this.time)
		{
			float half = this.time * 0.5f;
			this.timer += Time.deltaTime;
			if (this.timer >= this.time)
			{
				this.timer = this.time;
				// Without loop, the timer stays at time, so later Updates skip the block and the
				// object is left at fmin.
				if (this.loop)
				{
					this.timer = 0f;
				}
			}
			// t is 1 at both ends of the cycle and 0 at the half-way point. For example, time 1
			// and timer 0.25 give t 0.5, halfway between the two scales.
			float t = Mathf.Abs((this.timer - half) / half);
			base.transform.localScale = Vector3.Lerp(this.fmax, this.fmin, t);
		}
	}
}

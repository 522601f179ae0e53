/*
 * Moves localPosition back and forth between positionFrom and positionTo using the same eased legs
 * as the Euler tween. Each enable starts at a random point in the first leg, so copies fall out of
 * step.
 */
using System;
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 positionFrom = Vector3.zero;

	public Vector3 positionTo = Vector3.zero;

	public float time = 1f;

	public bool loop = true;

	private float timer;

    private bool dir = true;

	private void OnEnable()
	{
		this.timer = UnityEngine.Random.Range(0f, this.time);
        dir = true;
	}

	private void Update()
	{
		if (this.time > 0f)
		{
            float fs = Mathf.Abs(this.timer / this.time - 0.5f);
            fs = 0.5f - fs;
            // The 0.01 floor lets the ends crawl at about 0.031 times real time, much slower than
            // mid-leg. Without loop, the object rests at positionTo.
            if (fs < 0.01f) {
                fs = 0.01f;
            }
            this.timer -= UnityEngine.Time.deltaTime * Mathf.Sin(fs * Mathf.PI);
			if (this.timer <= 0f)
			{
				this.timer = 0f;
                base.transform.localPosition = (this.dir ? positionTo : positionFrom);
				if (this.loop)
				{
					this.timer = this.time;
                    this.dir = !this.dir;
				}
			}
			else
			{
				base.transform.localPosition = Vector3.Lerp((this.dir ? positionTo : positionFrom), (this.dir ? positionFrom : positionTo), this.timer / this.time);
			}
		}
	}
}

/*
 * Animates a LineRenderer as a ribbon anchored at this object and blown by wind. Start, which is
 * rerun on each enable, fills a random turbulence table and lays points evenly along x up to
 * `length`. Compute, run each frame, pushes every point along the wind direction and pulls it back
 * to within one segment length of the point before it. It then adds a vertical offset sampled from
 * the table at a phase that scrolls with time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ribbon : MonoBehaviour
{
	private void Start()
	{
		this.lines = base.GetComponent<LineRenderer>();
		this.turbTable.Clear();
		this.turbCurTable.Clear();
		this.turbPoint.Clear();
		this.turbTable.Capacity = this.lines.positionCount;
		for (int i = 0; i < this.lines.positionCount; i++)
		{
			this.turbTable.Add(UnityEngine.Random.Range(-1f, 1f));
			this.turbCurTable.Add(0f);
			// With length 1 and five points, the start x values are 0, 0.25, 0.5, 0.75 and 1.
			this.turbPoint.Add(new Vector3(this.length * i / (this.lines.positionCount - 1), 0f, 0f));
		}
		this.Compute();
	}

	private void OnEnable()
	{
		this.Start();
	}

	private void Update()
	{
		this.Compute();
	}

	private void Compute()
	{
		// Stored points hold world x and y; only the object's z is added back when positions are
		// written.
		Vector3 zOffset = base.transform.position;
		Vector3 prev = zOffset;
		zOffset.x = 0f;
		zOffset.y = 0f;
		prev.z = 0f;
		int positionCount = this.lines.positionCount;
		float segLength = this.length / (positionCount - 1);
		float segLengthSqr = segLength * segLength;
		Vector3 windDir;
		windDir.x = Mathf.Cos(this.windRot);
		windDir.y = Mathf.Sin(this.windRot);
		windDir.z = 0f;
		float windMove = Time.deltaTime * this.windPower;
		if (positionCount > 0)
		{
			this.lines.SetPosition(0, zOffset + prev);
		}
		Vector3 diff;
		for (int i = 1; i < positionCount; i++)
		{
			// Wraps the phase into [0, positionCount). With 5 points, windPeriod 1, i = 2 and
			// time*speed = 0.5: |1.5| / 5 = 0.3, times 5 = 1.5, so entries 1 and 2 are blended
			// half and half.
			float phase = Mathf.Abs(this.windPeriod * i - Time.time * this.windSpeed);
			phase /= positionCount;
			phase -= (int)phase;
			phase *= positionCount;
			int idx = (int)phase;
			int nextIdx = idx + 1;
			if (nextIdx >= positionCount)
			{
				nextIdx = 0;
			}
			this.turbCurTable[i] = Mathf.Lerp(this.turbTable[idx], this.turbTable[nextIdx], phase - (int)phase) * this.turbulent;
			Vector3 point = this.turbPoint[i];
			point += windDir * windMove;
			diff = prev - point;
			// Acts like a chain link: a point is only pulled in to segment length, never pushed
			// out.
			if (diff.sqrMagnitude > segLengthSqr)
			{
				point = prev - diff.normalized * segLength;
			}
			// Turbulence is added after the constraint and stored, so it carries into the next
			// frame's point.
			point.y += this.turbCurTable[i];
			prev = point;
			this.turbPoint[i] = point;
			this.lines.SetPosition(i, zOffset + this.turbPoint[i]);
		}
	}

	public float length = 1f;

	public float turbulent = 1f;

	public float windSpeed = 0.5f;

	public float windPeriod = 1f;

	public float windRot;

	public float windPower = 1f;

	protected LineRenderer lines;

	protected List<float> turbTable = new List<float>();

	protected List<float> turbCurTable = new List<float>();

	protected List<Vector3> turbPoint = new List<Vector3>();
}

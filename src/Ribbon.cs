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
		Vector3 position = base.transform.position;
		Vector3 vector = position;
		position.x = 0f;
		position.y = 0f;
		vector.z = 0f;
		int positionCount = this.lines.positionCount;
		float num = this.length / (positionCount - 1);
		float num2 = num * num;
		Vector3 vector2;
		vector2.x = Mathf.Cos(this.windRot);
		vector2.y = Mathf.Sin(this.windRot);
		vector2.z = 0f;
		float num3 = Time.deltaTime * this.windPower;
		if (positionCount > 0)
		{
			this.lines.SetPosition(0, position + vector);
		}
		Vector3 vector3;
		for (int i = 1; i < positionCount; i++)
		{
			float num4 = Mathf.Abs(this.windPeriod * i - Time.time * this.windSpeed);
			num4 /= positionCount;
			num4 -= (int)num4;
			num4 *= positionCount;
			int num5 = (int)num4;
			int num6 = num5 + 1;
			if (num6 >= positionCount)
			{
				num6 = 0;
			}
			this.turbCurTable[i] = Mathf.Lerp(this.turbTable[num5], this.turbTable[num6], num4 - (int)num4) * this.turbulent;
			Vector3 vector4 = this.turbPoint[i];
			vector4 += vector2 * num3;
			vector3 = vector - vector4;
			if (vector3.sqrMagnitude > num2)
			{
				vector4 = vector - vector3.normalized * num;
			}
			vector4.y += this.turbCurTable[i];
			vector = vector4;
			this.turbPoint[i] = vector4;
			this.lines.SetPosition(i, position + this.turbPoint[i]);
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

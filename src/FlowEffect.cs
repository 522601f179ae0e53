/*
 * Moves a UI element around a circle of radius range, centred on its starting anchored position,
 * turning at speed radians per second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FlowEffect : MonoBehaviour
{
	public float range = 1f;

	public float speed = 1f;

	protected float startTheta;

	protected Vector2 orgPos = Vector2.zero;

	private RectTransform trans;

	private void Start()
	{
		this.trans = base.GetComponent<RectTransform>();
		// The random start angle gives each copy its own phase, so copies with the same speed do
		// not move in step.
		this.startTheta = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
		this.orgPos = this.trans.anchoredPosition;
	}

	private void Update()
	{
		this.trans.anchoredPosition = new Vector2(this.orgPos.x + Mathf.Sin(this.startTheta + Time.time * this.speed) * this.range, this.orgPos.y + Mathf.Cos(this.startTheta + Time.time * this.speed) * this.range);
	}
}

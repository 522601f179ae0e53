/*
 * Each frame, places the object dist units from start toward end. If start and end coincide, the
 * direction is zero and the object sits on start.
 */
using UnityEngine;

public class LinePoint : MonoBehaviour {
	public Transform start;
	public Transform end;
	public float dist=1;

	void Update () {
		transform.position=start.position+(end.position-start.position).normalized*dist;
	}
}

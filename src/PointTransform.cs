/*
 * Each frame, projects 3D transforms through a camera into screen space, maps them onto the plane
 * of a canvas transform, then fits each collider transform between two consecutive projected
 * points. Nothing updates unless points3D and points2D have the same length. The colliders array
 * must have fewer entries than points2D.
 */
using LeTai.Asset.TranslucentImage;
using UnityEngine;

public class PointTransform : MonoBehaviour
{
	private void Update()
	{
		if (this.points3D.Length == this.points2D.Length)
		{
			Vector3 position = this.canvas.position;
			Vector3 right = this.canvas.right;
			Vector3 up = this.canvas.up;
			Vector3 lossyScale = this.canvas.lossyScale;
			float pixelWidth = this.cam.pixelWidth;
			float pixelHeight = this.cam.pixelHeight;
			float halfWidth = pixelWidth * 0.5f;
			float halfHeight = pixelHeight * 0.5f;
			Vector2 screenPos;
			Vector3 point;
			for (int i = 0; i < this.points3D.Length; i++)
			{
				Vector3 screenPoint = this.cam.WorldToScreenPoint(this.points3D[i].position + this.pointOffset);
				screenPos.x = screenPoint.x;
				screenPos.y = screenPoint.y;
				// Centres and normalises the screen position. On a 1920-wide screen, x = 1440
				// becomes (1440 - 960) / 1920 = 0.25, which is then scaled by the canvas's lossy x
				// scale along its right axis.
				screenPos.x -= halfWidth;
				screenPos.y -= halfHeight;
				screenPos.x /= pixelWidth;
				screenPos.y /= pixelHeight;
				point = position;
				point += right * (lossyScale.x * screenPos.x);
				point += up * (lossyScale.y * screenPos.y);
				point.z = 0f;
				this.points2D[i] = point;
			}
			for (int j = 0; j < this.colliders.Length; j++)
			{
				// Placing the collider at the segment midpoint, rotating it to the segment's angle
				// and setting its x scale to the segment length makes a unit-wide collider span
				// the segment.
				Vector3 segment = this.points2D[j + 1] - this.points2D[j];
				this.colliders[j].position = this.points2D[j] + segment * 0.5f;
				float z = Mathf.Rad2Deg * Mathf.Atan2(segment.y, segment.x);
				this.colliders[j].localEulerAngles = new Vector3(0f, 0f, z);
				this.colliders[j].localScale = new Vector3(segment.magnitude, 1f, 1f);
			}
		}
	}

	public Transform[] points3D;

	public Vector3[] points2D;

	public Camera cam;

	public Transform canvas;

	public Transform[] colliders;

	public Vector3 pointOffset = Vector3.zero;
}

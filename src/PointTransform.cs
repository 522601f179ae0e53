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
			float num = pixelWidth * 0.5f;
			float num2 = pixelHeight * 0.5f;
			Vector2 vector;
			Vector3 a;
			vector.x = 0f;
			vector.y = 0f;
			a = new Vector3(0f, 0f, 0f);
			for (int i = 0; i < this.points3D.Length; i++)
			{
				Vector3 position2 = this.cam.WorldToScreenPoint(this.points3D[i].position + this.pointOffset);
				vector.x = position2.x;
				vector.y = position2.y;
				vector.x -= num;
				vector.y -= num2;
				vector.x /= pixelWidth;
				vector.y /= pixelHeight;
				a = position;
				a += right * (lossyScale.x * vector.x);
				a += up * (lossyScale.y * vector.y);
				a.z = 0f;
				this.points2D[i] = a;
			}
			for (int j = 0; j < this.colliders.Length; j++)
			{
				Vector3 vector2 = this.points2D[j + 1] - this.points2D[j];
				this.colliders[j].position = this.points2D[j] + vector2 * 0.5f;
				float z = Mathf.Rad2Deg * Mathf.Atan2(vector2.y, vector2.x);
				this.colliders[j].localEulerAngles = new Vector3(0f, 0f, z);
				this.colliders[j].localScale = new Vector3(vector2.magnitude, 1f, 1f);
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

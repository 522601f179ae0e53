/*
 * The player's soft-body skin, beside SoftSprite and the MeshFilter. It takes SoftSprite's
 * orgVertices as the rest shape and, each LateUpdate, moves the mesh against the body's velocity
 * by Distance times the speed, at most size / 2, so the skin trails the body like jelly. While
 * flip is set the rest shape is mirrored on x. Mass is the mass of the body's Rigidbody2D, which
 * is on this object or a child.
 */
using UnityEngine;

public class SoftObject : MonoBehaviour
{
	public float Distance = 0.02f;
	public float size = 1;
	[System.NonSerialized]
	public bool flip;

	private Vector3[] restVertices;
	private MeshFilter meshFilter;
	private Rigidbody2D body;

	public float Mass
	{
		get { return Body.mass; }
		set { Body.mass = value; }
	}

	private Rigidbody2D Body
	{
		get
		{
			if (body == null)
				body = GetComponentInChildren<Rigidbody2D>(true);
			return body;
		}
	}

	// SoftSprite calls this from its Awake, so it may run before this object's own Awake.
	public void Reset()
	{
		meshFilter = GetComponent<MeshFilter>();
		restVertices = GetComponent<SoftSprite>().orgVertices;
		if (restVertices != null && meshFilter.sharedMesh != null)
			meshFilter.sharedMesh.vertices = restVertices;
	}

	// SoftSprite rebuilds its vertices when the skin changes; they become the rest shape again.
	public void ForceUpdate()
	{
		Reset();
	}

	void LateUpdate()
	{
		if (restVertices == null || meshFilter.sharedMesh == null)
			return;
		Vector2 offset = -Body.velocity * Distance;
		if (offset.magnitude > size / 2)
			offset = offset.normalized * (size / 2);
		Vector3[] vertices = new Vector3[restVertices.Length];
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 v = restVertices[i];
			if (flip)
				v.x = -v.x;
			vertices[i] = v + (Vector3)offset;
		}
		meshFilter.sharedMesh.vertices = vertices;
	}
}

/*
 * Builds a mesh of two quads that share positions, each mapped to a neighbouring square cell of
 * the Face texture. It is drawn with its own Sprites/Default material on the chosen sorting layer.
 * Awake builds the mesh before calling SoftObject's Reset, so the mesh and orgVertices already
 * exist at that point when Face is set. ForceUpdate rebuilds both while the object is active.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class SoftSprite : MonoBehaviour
{
	public Sprite Face;
    public Sprite Shadow;
    public Vector2 Scale = new Vector2(1, 1);
    public Vector2 UV = new Vector2(0, 0);
    public float UVSlice = 0.25f;
	public string SortingLayerName = "Default";
	public int SortingOrder = 0;
    [System.NonSerialized]
    public Vector3[] orgVertices;
    private SoftObject soft;

    MeshRenderer meshRenderer;
    MeshFilter meshFilter;

    void Awake() 
	{
		meshFilter = GetComponent<MeshFilter>();
		meshRenderer = GetComponent<MeshRenderer>();
		CreateMesh();
        soft = GetComponent<SoftObject>();
        soft.Reset();
    }

    void CreateMesh()
	{
		Material material = new Material(Shader.Find("Sprites/Default"));
		UpdateMesh();
		UpdateTexture(material);

		meshRenderer.sharedMaterial = material;
		meshRenderer.sortingLayerName = SortingLayerName;
		meshRenderer.sortingOrder = SortingOrder;
    }
	
	void UpdateMesh() 
	{
		if(Face == null)
        {
            return;
        }
		Mesh mesh = new Mesh();
        // The quad's world size is one cell of the texture. For example, a 512-pixel-wide texture
        // with UVSlice 0.25, Scale.x 1 and 100 pixels per unit gives 1.28 units.
        Vector2 vec = new Vector2(Face.texture.width * UVSlice * Scale.x / Face.pixelsPerUnit, Face.texture.height * UVSlice * Scale.y / Face.pixelsPerUnit);

        mesh.vertices = new []{
            new Vector3(-0.5f * vec.x, -0.5f * vec.y, 0),
            new Vector3(0.5f * vec.x, -0.5f * vec.y, 0),
            new Vector3(-0.5f * vec.x, 0.5f * vec.y, 0),
            new Vector3(0.5f * vec.x, 0.5f * vec.y, 0),
            new Vector3(-0.5f * vec.x, -0.5f * vec.y, 0),
            new Vector3(0.5f * vec.x, -0.5f * vec.y, 0),
            new Vector3(-0.5f * vec.x, 0.5f * vec.y, 0),
            new Vector3(0.5f * vec.x, 0.5f * vec.y, 0)
        };
        // Keeps the rest positions of all eight vertices.
        orgVertices = mesh.vertices;
		
		mesh.triangles = new []{
            0,   3,  1,  0,  2, 3,  4,  7,  5,  4,  6,  7,
        };
		// The first quad samples from UV.x - UVSlice to UV.x and the second from UV.x to UV.x +
		// UVSlice. Both span UV.y to UV.y + UVSlice.
		mesh.uv = new []{
            new Vector2(UV.x - UVSlice, UV.y),
            new Vector2(UV.x, UV.y),
            new Vector2(UV.x - UVSlice, UV.y + UVSlice),
            new Vector2(UV.x, UV.y + UVSlice),
            new Vector2(UV.x, UV.y),
            new Vector2(UV.x + UVSlice, UV.y),
            new Vector2(UV.x, UV.y + UVSlice),
            new Vector2(UV.x + UVSlice, UV.y + UVSlice)
        };
        meshFilter.sharedMesh = mesh;
    }
	void UpdateTexture(Material material) 
	{
        if(Face != null)
            material.mainTexture = Face.texture;
	}

	public void ForceUpdate()
	{
        if (gameObject.activeInHierarchy)
        {
            // Every call builds a new Mesh.
            UpdateMesh();
            UpdateTexture(meshRenderer.sharedMaterial);
        }
	}
}

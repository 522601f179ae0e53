/*
 * Builds a ribbon mesh and an edge collider from a disabled LineRenderer's points. Each pair of
 * consecutive points is joined by a half cosine curve, so the height eases from one point to the
 * next. The top edge follows the curve and also becomes the collider. The bottom edge sits below
 * it by the line's width.
 */
using UnityEngine;

public class LineGenerateCos : MonoBehaviour {
	private Vector3[] orgPos=new Vector3[128];
	private LineRenderer line;
	private MeshRenderer meshRenderer;
	private MeshFilter meshFilter;
	private EdgeCollider2D edge;
	public int seg=10;
	public float uvScale=1;

	void Start () {
		Generate();
	}

	public void Generate()
	{
		edge=GetComponent<EdgeCollider2D>();
		meshFilter=GetComponent<MeshFilter>();
		meshRenderer=GetComponent<MeshRenderer>();
		line=GetComponent<LineRenderer>();
		line.enabled=false;
		CreateMesh();
	}

	private void CreateMesh()
	{
		// The call fills at most the 128-slot array and returns how many points it copied. A
		// single point builds no mesh.
		int count=line.GetPositions(orgPos);
		if(count>1)
		{
			AnimationCurve ac = line.widthCurve;
			Mesh mesh=new Mesh();
			// There are seg vertices per segment plus the final endpoint, so 3 points with seg 10
			// give 3+2*9=21.
			int vtx=count+(count-1)*(seg-1);
			Vector3[] verts =new Vector3[vtx*2];
			Vector2[] uvs =new Vector2[vtx*2];
			Vector3 pos=Vector3.zero;
			Vector2 uv=Vector2.zero;

			Vector2[] pos2s=new Vector2[vtx];
			Vector2 pos2=Vector2.zero;

			float uvx=0;
			float x=0;
			for(int i=0;i<count;i++)
			{
				if((i+1)<count)
				{
					float p1x=orgPos[i].x;
					float p1y=orgPos[i].y;
					float half=(orgPos[i+1].y-p1y)*0.5f;
					float w=orgPos[i+1].x-p1x;
					// The UV x step follows the segment width, so the texture repeats along x in
					// proportion to length.
					uvx=w*uvScale/seg;
					for(int j=0;j<seg;j++)
					{
						pos.x=(p1x+w*j/seg);
						// As j goes from 0 to seg, y eases from p1y to the next point's y. With
						// p1y 0 and the next y at 2, j=0 gives 0 and j=seg/2 gives 1. The next
						// segment's first vertex supplies 2.
						pos.y=(p1y+(half-Mathf.Cos(Mathf.PI*j/seg)*half));
						int idx=(i*seg+j)*2;
						verts[idx]=pos;

						pos2.x=pos.x;
						pos2.y=pos.y;
						pos2s[i*seg+j]=pos2;

						// t runs from 0 at the first vertex to 1 at the last and drives the width.
						float t=((float)(i*seg+j)/(vtx-1));

						pos.y-=ac.Evaluate(t)*Mathf.Lerp(line.startWidth,line.endWidth,t);
						verts[idx+1]=pos;

						x+=uvx;
						uv.x=x;
						uv.y=1;
						uvs[idx]=uv;
						uv.y=0;
						uvs[idx+1]=uv;
					}
				}
			}

			pos=orgPos[count-1];
			// The inner loop stops at j<seg, so the last point is written here.
			verts[(vtx-1)*2]=pos;
			uv.x=x+uvx;
			uv.y=1;
			uvs[(vtx-1)*2]=uv;

			pos2.x=pos.x;
			pos2.y=pos.y;
			pos2s[vtx-1]=pos2;

			pos.y-=ac.Evaluate(1)*line.endWidth;
			verts[(vtx-1)*2+1]=pos;
			uv.y=0;
			uvs[(vtx-1)*2+1]=uv;

			edge.points=pos2s;

			mesh.vertices=verts;
			mesh.uv=uvs;
			int[] inds=new int[(vtx-1)*2*3];
			for(int i=0;i<(vtx-1);i++)
			{
				// Each pair of consecutive top and bottom vertices forms a quad of two triangles.
				inds[i*2*3]=i*2;
				inds[i*2*3+1]=i*2+2;
				inds[i*2*3+2]=i*2+1;
				inds[i*2*3+3]=i*2+1;
				inds[i*2*3+4]=i*2+2;
				inds[i*2*3+5]=i*2+3;
			}
			mesh.triangles=inds;

			meshFilter.sharedMesh=mesh;
		}

		meshRenderer.sortingLayerName=line.sortingLayerName;
		meshRenderer.sortingOrder=line.sortingOrder;
	}
}

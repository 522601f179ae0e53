/*
 * Each frame, keeps a LineRenderer's first and last points on two transforms. When touchBreak is
 * set, it tests whether the main player's collider circle touches the segment. On the first hit it
 * plays a sound, hides the line and calls GameOverLineBreak.
 */
using UnityEngine;

public class LineLinker : MonoBehaviour {
	public Transform start;
	public Transform end;
	public bool touchBreak;
	private LineRenderer line;
	private GameOverLineBreak golb;
	private AudioSource sound;

	void Start () {
		line=GetComponent<LineRenderer>();
		golb=GetComponent<GameOverLineBreak>();
		sound=GetComponent<AudioSource>();
	}

	void Update () {
		if(line.positionCount>0 && start!=null && end!=null)
		{
			Vector3 s=start.position;
			line.SetPosition(0,s);
			Vector3 e=end.position;
			line.SetPosition(line.positionCount-1,e);

			if(touchBreak)
			{
				if(line.enabled && intersectChar(s,e))
				{
					if(sound!=null)
					{
						sound.Play();
					}

					// Clearing touchBreak and disabling the line make the break fire only once.
					touchBreak=false;
					line.enabled=false;
					if(golb!=null)
					{
						golb.GameOver();
					}
				}
			}
		}
	}

	public bool intersectChar(Vector3 ls,Vector3 le)
	{
		if(PlayerMgr.plyMgr.mainPlayer!=null)
		{
			Vector3 p=PlayerMgr.plyMgr.mainPlayer.transform.position;
			p.z=0;
			Vector3 v=p-ls;
			Vector3 dir=le-ls;
			float d=dir.magnitude;
			dir.Normalize();

			// dt is the player's projection onto the line. Only points strictly between the ends
			// count. For a line from (0,0) to (4,0), a player at (2,0.5) with radius 0.6 gives a
			// distance squared of 0.25, which is within 0.36, so it hits.
			float dt=Vector3.Dot(v,dir);

			if(dt>0 && dt<d)
			{
				float r=PlayerMgr.plyMgr.mainPlayer.charCol.radius;

				Vector3 hitP=ls+dir*dt;
				if(Vector3.SqrMagnitude(p-hitP)<=r*r)
				{
					return true;
				}
			}
		}
		return false;
	}

	void OnDrawGizmos()
	{
		if(start!=null && end!=null)
		{
			Gizmos.DrawLine(start.position,end.position);
		}
	}
}

/*
 * Each frame, moves the object to the main player's position scaled per axis plus an offset. With
 * scale (0.5,1,0), player (4,2,5) and offset (0,0,-1), the object goes to (2,2,-1).
 */
using UnityEngine;

public class LightFollowPlayer : MonoBehaviour {
	public Vector3 offset=Vector3.zero;
	public Vector3 scale=Vector3.one;

	void Update () {
		if(PlayerMgr.plyMgr.mainPlayer!=null)
		{
			Vector3 newPos=PlayerMgr.plyMgr.mainPlayer.transform.position;

			newPos.x*=scale.x;
			newPos.y*=scale.y;
			newPos.z*=scale.z;

			transform.position=newPos+offset;
		}
	}
}

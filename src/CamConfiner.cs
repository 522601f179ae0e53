/*
 * Makes this object's composite 2D collider the bounding shape of the main Cinemachine camera's
 * confiner. On Start it drops the camera's follow target and detaches its box and polygon
 * colliders from the composite. On the first Update it reattaches them and, if needFollow is set,
 * makes the camera follow the main player. OnDrawGizmos outlines the first box collider in green.
 */
using Cinemachine;
using UnityEngine;

public class CamConfiner : MonoBehaviour
{
    private bool resetCollider = true;
    public bool needFollow;
    private BoxCollider2D[] bc;
    private PolygonCollider2D[] pc;

    private void Start()
    {
        CompositeCollider2D comp = GetComponent<CompositeCollider2D>();
        MainCamera.mainCam.cvc.GetComponent<CinemachineConfiner>().m_BoundingShape2D = comp;
        MainCamera.mainCam.cvc.Follow = null;

        resetCollider = true;

        bc = GetComponents<BoxCollider2D>();
        pc = GetComponents<PolygonCollider2D>();

        // Each collider stays out of the composite until the first Update adds it back.
        for (int i = 0; i < bc.Length; ++i)
        {
            bc[i].usedByComposite = false;
        }
        for (int i = 0; i < pc.Length; ++i)
        {
            pc[i].usedByComposite = false;
        }
    }

    private void Update()
    {
        if(resetCollider)
        {
            // The follow target is set here, one frame after the confiner received its shape, and
            // resetCollider stops this block from running again.
            MainCamera.mainCam.cvc.Follow = needFollow ? PlayerMgr.plyMgr.mainPlayer.transform : null;
            resetCollider = false;
            for (int i = 0; i < bc.Length; ++i)
            {
                bc[i].usedByComposite = true;
            }
            for (int i = 0; i < pc.Length; ++i)
            {
                pc[i].usedByComposite = true;
            }
        }
    }

    private void OnDrawGizmos()
    {
        BoxCollider2D bc = GetComponent<BoxCollider2D>();
        if(bc)
        {
            Vector3 pos = transform.position;
            pos.x += bc.offset.x;
            pos.y += bc.offset.y;

            Gizmos.color = Color.green;
            // The four lines are the top, bottom, left and right edges of the box, shifted by the
            // collider offset; rotation and scale are ignored.
            Gizmos.DrawLine(pos + new Vector3(-bc.size.x * 0.5f,  bc.size.y * 0.5f, 0),
                pos + new Vector3( bc.size.x * 0.5f,  bc.size.y * 0.5f, 0));
            Gizmos.DrawLine(pos + new Vector3(-bc.size.x * 0.5f, -bc.size.y * 0.5f, 0),
                pos + new Vector3( bc.size.x * 0.5f, -bc.size.y * 0.5f, 0));
            Gizmos.DrawLine(pos + new Vector3(-bc.size.x * 0.5f, bc.size.y * 0.5f, 0),
                pos + new Vector3(-bc.size.x * 0.5f, -bc.size.y * 0.5f, 0));
            Gizmos.DrawLine(pos + new Vector3(bc.size.x * 0.5f, bc.size.y * 0.5f, 0),
                pos + new Vector3(bc.size.x * 0.5f, -bc.size.y * 0.5f, 0));
        }
    }
}

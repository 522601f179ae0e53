/*
 * Keeps an orthographic camera's half-width equal to a stored size on every screen shape, and
 * makes a child camera copy its parent camera's size. CreateRT makes render textures scaled to the
 * camera's pixel size.
 */
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    protected float size = 5;
    [System.NonSerialized]
    public Camera cam;
    protected Camera pcam;
    protected float sw;
    protected float sh;

    protected virtual void Start()
    {
        cam = GetComponent<Camera>();
        if(transform.parent != null)
        {
            pcam = transform.parent.GetComponent<Camera>();
        }
        
        // An orthographic size of 5 gives size 2.8125, so at 1920x1080 the half-height becomes
        // about 1.58 and the half-width equals size.
        size = cam.orthographicSize * 9 / 16;
        sw = Screen.width;
        sh = Screen.height;
        cam.orthographicSize = size * sh / sw;
    }

    protected virtual void Update()
    {
        if((int)sw != Screen.width || (int)sh != Screen.height)
        {
            sw = Screen.width;
            sh = Screen.height;
            cam.orthographicSize = size * sh / sw;
        }

        // When a parent camera exists, its size overrides the aspect-based size on each frame
        // where they differ.
        if(pcam != null && pcam.orthographicSize != cam.orthographicSize)
        {
            cam.orthographicSize = pcam.orthographicSize;
        }
    }

    protected RenderTexture CreateRT(float s, RenderTextureFormat fmt, bool set2Cam, bool linear = false)
    {
        // A scale of 0.5 on a 1920x1080 view gives a 960x540 texture with no depth buffer.
        int rtw = Mathf.RoundToInt(cam.pixelWidth * s);
        int rth = Mathf.RoundToInt(cam.pixelHeight * s);

        if(set2Cam)
        {
            cam.targetTexture = new RenderTexture(rtw, rth, 0, fmt, 
                linear ? RenderTextureReadWrite.Linear : RenderTextureReadWrite.Default);
            return cam.targetTexture;
        }
        return new RenderTexture(rtw, rth, 0, fmt);
    }
}

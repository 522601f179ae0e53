/*
 * Registers itself as the static camera that the water renderer reads from and, after base camera
 * setup, creates two render targets through CreateRT.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterFlowCamera : CameraCtrl
{
    public static WaterFlowCamera waterFlowCam;

    public RenderTexture waterFlowTgt;

    public RenderTexture waterColorTgt;

    protected override void Start()
    {
        base.Start();
        // The renderer binds both targets only once this assignment has run.
        waterFlowCam = this;
        this.waterColorTgt = this.CreateRT(0.125f, RenderTextureFormat.ARGB32, false, false);
        this.waterFlowTgt = this.CreateRT(0.5f, RenderTextureFormat.ARGB32, true, true);
    }
}

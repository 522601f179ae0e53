/*
 * Displays the main camera's render target through the RawImage. Each frame, it clears its output
 * to transparent before copying this camera's image into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICamera : CameraCtrl
{
	public RawImage main;

	protected override void Start()
	{
		base.Start();
		if (this.main != null)
		{
			this.main.texture = MainCamera.mainTgt;
		}
	}
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.SetRenderTarget(destination);
        GL.Clear(true, true, Color.clear);
        Graphics.Blit(source, destination);
    }
}

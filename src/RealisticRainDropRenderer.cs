/*
 * Looks up the hidden shader once and cached. It copies the source into a downsampled temporary
 * texture and draws source to destination with that copy bound as _MainTex and fade and intensity
 * in _Params.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public sealed class RealisticRainDropRenderer : PostProcessEffectRenderer<RealisticRainDrop>
{
	public override void Init()
	{
	}

	public override void Render(PostProcessRenderContext iContext)
	{
		if (this.shader == null)
		{
			this.shader = Shader.Find("Hidden/RealisticRainDrop");
		}
		if (this.shader != null)
		{
			PropertySheet propertySheet = iContext.propertySheets.Get(this.shader);
			propertySheet.properties.SetVector("_Params", new Vector4(base.settings.fade, base.settings.intensity, 0f, 0f));
			// The divisor is 5 minus rtQuality: quality 4 renders at full size, 3 at half, and 1
			// at a quarter.
			int downsample = 4 - base.settings.rtQuality + 1;
			RenderTexture temporary = RenderTexture.GetTemporary(iContext.screenWidth / downsample, iContext.screenHeight / downsample, 0, iContext.sourceFormat);
			iContext.command.Blit(iContext.source, temporary);
			propertySheet.properties.SetTexture("_MainTex", temporary);
			RuntimeUtilities.BlitFullscreenTriangle(iContext.command, iContext.source, iContext.destination, propertySheet, 0, false, null);
			RenderTexture.ReleaseTemporary(temporary);
		}
	}

	public override void Release()
	{
		base.Release();
		// Clearing the cached shader makes the next Render look it up again.
		this.shader = null;
	}

	private Shader shader;
}

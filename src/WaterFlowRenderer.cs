/*
 * Renders the water effect. On each Render it finds the hidden shader, copies every setting into
 * the shader's property sheet, and adds the two water textures once WaterFlowCamera has
 * registered. It then draws a fullscreen triangle from source to destination. While the shader
 * cannot be found, this effect draws nothing.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public sealed class WaterFlowRenderer : PostProcessEffectRenderer<WaterFlow>
{
    Shader shader;
    public override void Init()
    {
        
    }

    public override void Render(PostProcessRenderContext context)
    {
        // The lookup is retried every frame until it succeeds. Release clears the cached shader,
        // so the next Render looks it up again.
        if (shader == null)
        {
            shader = Shader.Find("Hidden/Custom/WaterFlow");
        }
        if (shader != null)
        {
            PropertySheet sheet = context.propertySheets.Get(shader);
            // Each parameter converts implicitly to its current value, so the shader receives the
            // values set on the effect.
            sheet.properties.SetTexture("_GrainTex", settings.grainTex);
            sheet.properties.SetFloat("_ChromaticAbberationStart", settings.ChromaticAbberationStart);
            sheet.properties.SetFloat("_ChromaticAbberationOffset", settings.ChromaticAbberationOffset);
            sheet.properties.SetFloat("_ChromaticAbberationPower", settings.ChromaticAbberationPower);
            sheet.properties.SetTexture("_VignetteTex", settings.vignetteTex);
            sheet.properties.SetFloat("_Intensity", settings.intensity);
            sheet.properties.SetFloat("_Cutoff", settings.cutoff);
            sheet.properties.SetFloat("_Reflect", settings.reflect);
            sheet.properties.SetColor("_Color", settings.color);
            sheet.properties.SetTexture("_LightTex", settings.lightTex);
            sheet.properties.SetFloat("_ReflectScaleX", settings.reflectScaleX);
            sheet.properties.SetFloat("_ReflectScaleY", settings.reflectScaleY);
            sheet.properties.SetFloat("_ReflectOffsetScale", settings.reflectOffsetScale);
            sheet.properties.SetFloat("_ReflectPower", settings.reflectPower);
            // the water targets that WaterFlowCamera renders
            if (WaterFlowCamera.waterFlowCam != null)
            {
                sheet.properties.SetTexture("_WaterFlowTex", WaterFlowCamera.waterFlowCam.waterFlowTgt);
                sheet.properties.SetTexture("_WaterColorTex", WaterFlowCamera.waterFlowCam.waterColorTgt);
            }
            // This draws with pass 0 of the shader, and the false argument stops the destination
            // from being cleared first.
            RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0, false, null);
        }
    }

    public override void Release()
    {
        base.Release();
        shader = null;
    }
}

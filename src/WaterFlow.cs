/*
 * Declares the settings of a custom post-processing effect that runs before the stack and links
 * them to WaterFlowRenderer, which copies each value into the matching shader property. The Range
 * attributes bound the values in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(WaterFlowRenderer), PostProcessEvent.BeforeStack, "Custom/WaterFlow", true)]
public class WaterFlow : PostProcessEffectSettings
{
    public TextureParameter grainTex = new TextureParameter { value = null };

    [Range(0f, 1f)]
    public FloatParameter ChromaticAbberationStart = new FloatParameter { value = 0.0f };

    [Range(0f, 1f)]
    public FloatParameter ChromaticAbberationOffset = new FloatParameter { value = 0.0f };

    [Range(0f, 1f)]
    public FloatParameter ChromaticAbberationPower = new FloatParameter { value = 0.0f };

    public TextureParameter vignetteTex = new TextureParameter { value = null };
    [Range(0f, 100f)]
    public FloatParameter intensity = new FloatParameter { value = 1 };
    [Range(0f, 1f)]
    public FloatParameter cutoff = new FloatParameter { value = 0.5f };
    [Range(0f, 1f)]
    public FloatParameter reflect = new FloatParameter { value = 0.5f };
    public ColorParameter color = new ColorParameter { value = UnityEngine.Color.white };
    public TextureParameter lightTex = new TextureParameter { value = null };
    /// <summary>
    /// The two reflection scales accept negative values, unlike the other floats here.
    /// </summary>
    [Range(-1f, 1f)]
    public FloatParameter reflectScaleX = new FloatParameter { value = 0.1f };
    [Range(-1f, 1f)]
    public FloatParameter reflectScaleY = new FloatParameter { value = 0.1f };
    [Range(0f, 100f)]
    public FloatParameter reflectOffsetScale = new FloatParameter { value = 20f };
    [Range(0f, 10f)]
    public FloatParameter reflectPower = new FloatParameter { value = 4f };
}

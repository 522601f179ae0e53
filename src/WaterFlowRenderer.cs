using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public sealed class WaterFlowRenderer : PostProcessEffectRenderer<WaterFlow>
{
    Shader shader;
    public override void Init()
    {
        
    }

    public override void Release()
    {
        base.Release();
        shader = null;
    }
}

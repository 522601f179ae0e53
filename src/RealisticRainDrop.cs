/*
 * Settings for a rain-drop post effect drawn before the stack. rtQuality sets the downsampling of
 * the texture sampled by the shader; fade and intensity are passed to the shader.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(RealisticRainDropRenderer), PostProcessEvent.BeforeStack, "Custom/RealisticRainDrop", true)]

public class RealisticRainDrop : PostProcessEffectSettings
{
	[Range(1f, 4f)]
	public IntParameter rtQuality = new IntParameter
	{
		value = 3
	};

	[Range(0f, 1f)]
	public FloatParameter fade = new FloatParameter
	{
		value = 1f
	};

	[Range(0.2f, 4f)]
	public FloatParameter intensity = new FloatParameter
	{
		value = 1.75f
	};
}

// Stand-in for Unity's Post Processing v2 package: settings and renderer calls are kept, nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
	public enum PostProcessEvent { BeforeTransparent, BeforeStack, AfterStack }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class PostProcessAttribute : Attribute
	{
		public readonly Type renderer;
		public readonly PostProcessEvent eventType;
		public readonly string menuItem;
		public readonly bool allowInSceneView;
		public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
		{
			this.renderer = renderer;
			this.eventType = eventType;
			this.menuItem = menuItem;
			this.allowInSceneView = allowInSceneView;
		}
	}

	[Serializable]
	public class ParameterOverride<T>
	{
		public T value;
		public static implicit operator T(ParameterOverride<T> prop) => prop.value;
	}
	[Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
	[Serializable] public sealed class IntParameter : ParameterOverride<int> { }
	[Serializable] public sealed class ColorParameter : ParameterOverride<Color> { }
	[Serializable] public sealed class TextureParameter : ParameterOverride<Texture> { }

	/// <summary>
	/// The body is empty here, whereas the package's settings also carry an active flag and an
	/// enabled parameter.
	/// </summary>
	public class PostProcessEffectSettings : ScriptableObject
	{
	}

	[Serializable]
	public sealed class Bloom : PostProcessEffectSettings
	{
		public ColorParameter color = new ColorParameter { value = Color.white };
	}

	public sealed class PostProcessProfile : ScriptableObject
	{
		public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
	}

	public sealed class PostProcessVolume : Behaviour
	{
		public PostProcessProfile profile { get; set; }
	}

	public abstract class PostProcessEffectRenderer<T> where T : PostProcessEffectSettings
	{
		public T settings { get; set; }
		public virtual void Init() { }
		public virtual void Release() { }
		public abstract void Render(PostProcessRenderContext context);
	}

	public sealed class PostProcessRenderContext
	{
		public CommandBuffer command { get; set; } = new CommandBuffer();
		public RenderTargetIdentifier source { get; set; }
		public RenderTargetIdentifier destination { get; set; }
		public int screenWidth { get; set; }
		public int screenHeight { get; set; }
		public RenderTextureFormat sourceFormat { get; set; }
		public PropertySheetFactory propertySheets { get; set; } = new PropertySheetFactory();
	}

	public sealed class PropertySheetFactory
	{
		readonly Dictionary<Shader, PropertySheet> sheets = new Dictionary<Shader, PropertySheet>();
		public PropertySheet Get(Shader shader)
		{
			if (!sheets.TryGetValue(shader, out PropertySheet sheet))
				sheets[shader] = sheet = new PropertySheet();
			return sheet;
		}
	}

	public sealed class PropertySheet
	{
		public PropertyValues properties { get; } = new PropertyValues();
	}

	// Stands for the MaterialPropertyBlock a sheet carries: values kept by name.
	public sealed class PropertyValues
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		T Get<T>(string name) => values.TryGetValue(name, out object v) && v is T t ? t : default;
		public void SetFloat(string name, float value) => values[name] = value;
		public void SetVector(string name, Vector4 value) => values[name] = value;
		public void SetColor(string name, Color value) => values[name] = value;
		public void SetTexture(string name, Texture value) => values[name] = value;
		public float GetFloat(string name) => Get<float>(name);
		public Vector4 GetVector(string name) => Get<Vector4>(name);
		public Color GetColor(string name) => Get<Color>(name);
		public Texture GetTexture(string name) => Get<Texture>(name);
	}

	public static class RuntimeUtilities
	{
		/// <summary>
		/// Every argument except the command buffer, source and destination is ignored, and only a
		/// plain Blit is queued. The package instead draws a fullscreen triangle with the sheet's
		/// material and pass.
		/// </summary>
		public static void BlitFullscreenTriangle(CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass, bool clear, Rect? viewport)
		{
			cmd.Blit(source, destination);
		}
	}
}

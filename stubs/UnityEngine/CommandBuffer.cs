// Stand-in for Unity's CommandBuffer and RenderTargetIdentifier: commands are recorded, nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public readonly struct RenderTargetIdentifier
	{
		public readonly Texture texture;
		public RenderTargetIdentifier(Texture tex) { texture = tex; }
		public static implicit operator RenderTargetIdentifier(Texture tex) => new RenderTargetIdentifier(tex);
	}

	public class CommandBuffer
	{
		public readonly List<(RenderTargetIdentifier source, RenderTargetIdentifier destination)> blits = new List<(RenderTargetIdentifier, RenderTargetIdentifier)>();
		/// <summary>
		/// Only appends to blits; Unity's Blit queues a GPU copy for execution.
		/// </summary>
		public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest) => blits.Add((source, dest));
	}
}

/*
 * Scrolls the renderer's material texture offset in step with the main player's horizontal speed,
 * keeping each axis inside its clamp range.
 */
using UnityEngine;

public class TweenRotatePlayer : MonoBehaviour
{
	public Vector2 speed = Vector3.zero;

	/// <summary>
	/// x is the lower bound and y the upper bound. The default (0, 1) keeps the offset within one
	/// texture repeat.
	/// </summary>
	public Vector2 xclamp = Vector2.up;

	public Vector2 yclamp = Vector2.up;

	protected Material mtl;

	private void Start()
	{
		// Reading .material gives this renderer its own material instance, so other objects
		// sharing the asset do not scroll.
		this.mtl = base.GetComponent<Renderer>().material;
	}

	private void Update()
	{
		if (PlayerMgr.plyMgr.mainPlayer != null)
		{
			Vector2 mainTextureOffset = this.mtl.mainTextureOffset;
			// For example, speed (0.1, 0), curHorSpeed 5 and a 0.02 s frame move x by 0.01.
			mainTextureOffset += this.speed * PlayerMgr.plyMgr.mainPlayer.curHorSpeed * Time.deltaTime;
			mainTextureOffset.x = Mathf.Clamp(mainTextureOffset.x, this.xclamp.x, this.xclamp.y);
			mainTextureOffset.y = Mathf.Clamp(mainTextureOffset.y, this.yclamp.x, this.yclamp.y);
			this.mtl.mainTextureOffset = mainTextureOffset;
		}
	}
}

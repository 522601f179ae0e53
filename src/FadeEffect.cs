/*
 * Each time the object is enabled, this snaps every Graphic under it to alphaFrom and then fades
 * it to alphaTo over time seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeEffect : MonoBehaviour
{
	public float alphaFrom;

	public float alphaTo = 1f;

	public float time = 0.3f;

	private Graphic[] gcomp;

	private void Awake()
	{
		this.gcomp = base.GetComponentsInChildren<Graphic>();
	}

	private void OnEnable()
	{
		for (int i = 0; i < this.gcomp.Length; i++)
		{
			// The zero-length cross-fade applies the start alpha immediately, so the second loop
			// always fades from alphaFrom.
			this.gcomp[i].CrossFadeAlpha(this.alphaFrom, 0f, false);
		}
		for (int j = 0; j < this.gcomp.Length; j++)
		{
			this.gcomp[j].CrossFadeAlpha(this.alphaTo, this.time, false);
		}
	}
}

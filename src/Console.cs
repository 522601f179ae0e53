/*
 * Shows a frames-per-second readout on the attached Text and provides handlers that toggle that
 * text and its children, award stars, finish the level and add a test AI player. Update counts
 * frames, and once more than updateInterval seconds of real time have passed, it divides the count
 * by the time elapsed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Console : MonoBehaviour
{
	[NonSerialized]
	public Text text;

	public bool showFps = true;

	public float updateInterval = 0.5f;

	private double lastInterval;

	private int frames;

	private float fps;

	private void Start()
	{
		this.text = base.GetComponent<Text>();
		this.lastInterval = Time.realtimeSinceStartup;
		this.frames = 0;
	}

	private void Update()
	{
		if (this.text.enabled && this.showFps)
		{
			this.frames++;
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			if (realtimeSinceStartup > this.lastInterval + this.updateInterval)
			{
				// For example, 31 frames over 0.52 s gives 59.6, shown as "FPS: 59.6". The count
				// then restarts from this moment.
				this.fps = (float)(this.frames / (realtimeSinceStartup - this.lastInterval));
				this.frames = 0;
				this.lastInterval = realtimeSinceStartup;
				this.text.text = "FPS: " + this.fps.ToString("F1");
			}
		}
	}

	public void ToggleConsole()
	{
		this.text.enabled = !this.text.enabled;
		// Every child object takes the text's new enabled state, so the child controls appear and
		// disappear with the readout.
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).gameObject.SetActive(this.text.enabled);
		}
	}

	public void AddStars()
	{
		StarScoreCtrl.OnGetStar(4);
	}

	public void Finish()
	{
		GameMain.FinishLevel();
	}

	public void AddPlayer()
	{
		PlayerMgr.AddTestAIPlayer();
	}
}

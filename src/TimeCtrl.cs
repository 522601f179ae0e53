/*
 * Shows an mm:ss run timer in a Text. The timer idles at -1 until StoryMgr.OnStoryFinish sets it
 * to 0, and then counts up every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeCtrl : MonoBehaviour
{
	public static TimeCtrl tctrl;
	[System.NonSerialized]
	public Text time;

	protected float timer = -1;

	void Awake()
	{
		time = GetComponent<Text>();
		timer = -1;
		tctrl = this;
		StoryMgr.OnStoryFinish += OnStoryFinish;
	}

	void OnDestroy()
	{
		StoryMgr.OnStoryFinish -= OnStoryFinish;
	}

	void Update()
	{
		if(timer >= 0)
		{
			int lastSec = (int)timer;
			timer += Time.deltaTime;
			int sec = (int)timer;
			// The text is rewritten only when the whole second changes; for example, 75 s shows
			// 01:15.
			if(lastSec != sec)
			{
				if(sec < 0) sec = -sec;
				time.text = string.Format("{0:D2}:{1:D2}", sec / 60, sec % 60);
			}
		}
	}

	/// <summary>
	/// Stops the timer and shows 00:00 until the next story finish.
	/// </summary>
	public void Reset()
	{
		timer = -1;
		int sec = 0;
		time.text = string.Format("{0:D2}:{1:D2}", sec / 60, sec % 60);
	}

	public static void OnStoryFinish()
	{
		tctrl.timer = 0;
	}
}

/*
 * Plays an ordered list of dialog cuts in UIMgr's dialog panels while touch input is off. Play
 * starts the level audio and shows the current cut. nextCut advances and skipAllCut jumps to the
 * end; each calls Finish once the cuts run out. Finish shows the skills, starts all AI, raises
 * OnStoryFinish and re-enables touch after 0.3 s. All static members act on currentStory, which is
 * the most recently started instance.
 */
using UnityEngine;

public class StoryMgr : MonoBehaviour
{
	[System.Serializable]
	public struct storyCut
	{
		public string name;
		public string dialog;
		public TestCtrl talker;
		public Vector3 talkerPos;
		public int dialogPanel;
	}

	public static StoryMgr currentStory;

	public Color colorPicker = Color.black;

	protected int cutIndex;
	public storyCut[] story;

	private AudioSource lvlBG;

	public delegate void StoryFinish();
	public static event StoryFinish OnStoryFinish;

	/// <summary>
	/// True while cutIndex still points inside the array; skipAllCut makes it false by setting the
	/// index to the length.
	/// </summary>
	public bool playing { get { return cutIndex < story.Length; } }

	// Use this for initialization
	void Start()
	{
		cutIndex = 0;
		currentStory = this;
		lvlBG = GetComponent<AudioSource>();
	}

	public static void Play()
	{
		if(currentStory != null)
		{
			if(currentStory.lvlBG != null)
				currentStory.lvlBG.Play();
			// An empty story finishes at once and never disables touch.
			if(currentStory.story.Length == 0)
			{
				Finish();
			}else
			{
				currentStory.PlayCut(currentStory.cutIndex);
				TouchBtn.touchEnable = false;
			}
		}
	}

	public void DecreaseLevelBGVolume(float tgtVol)
	{
		// Acts on currentStory rather than this instance, and only ever lowers the volume.
		if(currentStory.lvlBG != null && currentStory.lvlBG.volume > tgtVol)
			currentStory.lvlBG.volume = tgtVol;
	}

	public void PlayCut(int ci)
	{
		// A cut whose talker is assigned, or whose panel index is out of range, shows nothing
		// here.
		if(ci < story.Length && !story[ci].talker)
		{
			int pi = story[ci].dialogPanel;
			if(pi >= 0 && pi < UIMgr.UImgr.dialogs.Count)
				UIMgr.UImgr.dialogs[pi].SetDialog(story[ci].name, story[ci].dialog, story[ci].talkerPos);
		}
	}

	public static bool nextCut()
	{
		if(currentStory != null)
		{
			currentStory.cutIndex++;
			if(currentStory.cutIndex < currentStory.story.Length)
			{
				currentStory.PlayCut(currentStory.cutIndex);
				return true;
			}
		}
		// Finish also runs when there is no current story, and false is returned once the end is
		// reached.
		Finish();
		return false;
	}

	public static void skipAllCut()
	{
		if(currentStory != null)
		{
			if(currentStory.cutIndex < currentStory.story.Length)
			{
				int pi = currentStory.story[currentStory.cutIndex].dialogPanel;	
				if(pi >= 0 && pi < UIMgr.UImgr.dialogs.Count)
					UIMgr.UImgr.dialogs[pi].Skip();
			}
			currentStory.cutIndex = currentStory.story.Length;
		}
		Finish();
	}

	public static void Finish()
	{
		SkillMgr.Show(true);
		AIBase.AllAIStart();
		if(OnStoryFinish != null)
			OnStoryFinish();
		if(currentStory != null)
			currentStory.Invoke("TouchEnableSet", 0.3f);
		else
			TouchBtn.touchEnable = true;
	}

	public void TouchEnableSet()
	{
		TouchBtn.touchEnable = true;
	}
}

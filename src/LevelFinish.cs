/*
 * Runs the end-of-level and game-over panel. The static OnWin and OnGameOver handlers, hooked to
 * GoalMgr events in Start, hide the skills, HUD and star UI. They also enable the translucent
 * image effects, stop all AI and switch the animator state. FadeInFinish fills in the level stats
 * and loads the level's knowledge panel, which decides whether the Next or Done button appears.
 * NextLevel, RetryLevel and DoneLevel restore the HUD, stop water spawning, hide their button and
 * ask LevelMgr to load a level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class LevelFinish : MonoBehaviour{
	public static LevelFinish levelFinish;
	private Animator anim;

	public AudioMixerSnapshot lobbySnapShot;
	public AudioMixerSnapshot gameSnapShot;
	public GameObject levelHUD;
	public GameObject levelStat;
	public GameObject levelStar;
	public Text Goals;
	public Text Stars;
	public Text Fellows;
	public Text Time;
	protected Text[] texts;
	private AudioSource audioIn;
	public AudioSource audioClick;
	private LeTai.Asset.TranslucentImage.TranslucentImage[] ti;

	public float KnowledgePosY=700;

	void Start()
	{
		// The stats stay hidden until FadeInFinish runs. NextLevel checks activeSelf, so a click
		// before then does nothing.
		levelStat.SetActive(false);

		levelFinish=this;
		anim=GetComponent<Animator>();
		// A zero-length crossfade snaps the panel straight to its hidden state.
		anim.CrossFade("LevelFinishHide", 0.0f);
		ti = GetComponentsInChildren<LeTai.Asset.TranslucentImage.TranslucentImage>();

		for(int i=0;i<ti.Length;i++)
		{
			ti[i].enabled=false;
		}

		texts=levelStat.GetComponentsInChildren<Text>();
		audioIn=GetComponent<AudioSource>();
		GoalMgr.OnWin+=new GoalMgr.WinHandler(OnWin);
		GoalMgr.OnGameOver+=new GoalMgr.GameOverHandler(OnGameOver);
	}

	void OnDestroy()
	{
		GoalMgr.OnWin-=new GoalMgr.WinHandler(OnWin);
		GoalMgr.OnGameOver-=new GoalMgr.GameOverHandler(OnGameOver);
	}

	public static void OnWin()
	{
		
		LocalPref.gameData.Save();
		SkillMgr.Show(false);
		// This is the same condition that delays the Done and Next buttons by 2 seconds instead of
		// 1.
		levelFinish.anim.CrossFade(Level.lvl.finishCameraTime>0?"LevelFinishInWait":"LevelFinishIn", 0.0f);

		for(int i=0;i<levelFinish.ti.Length;i++)
		{
			levelFinish.ti[i].enabled=true;
		}
		if(levelFinish.levelHUD!=null)
		{
			levelFinish.levelHUD.SetActive(false);
		}
		if(levelFinish.levelStar!=null)
		{
			levelFinish.levelStar.SetActive(false);
		}
		AIBase.AllAIStop();
	}

	public static void OnGameOver()
	{
		// The handler only acts while the HUD is active. A game over after a win, or a second game
		// over, is therefore ignored, and with no HUD assigned it never acts.
		if(levelFinish.levelHUD!=null && levelFinish.levelHUD.activeSelf)
		{
			SkillMgr.Show(false);
			levelFinish.anim.CrossFade("GameOverIn", 0.0f);

			for(int i=0;i<levelFinish.ti.Length;i++)
			{
				levelFinish.ti[i].enabled=true;
			}
			if(levelFinish.levelHUD!=null)
			{
				levelFinish.levelHUD.SetActive(false);
			}
			if(levelFinish.levelStar!=null)
			{
				levelFinish.levelStar.SetActive(false);
			}
			AIBase.AllAIStop();

			LevelRetry.OnGameOver();
		}
	}

	public void FadeInFinish()
	{
		
		for(int i=0;i<ti.Length;i++)
		{
			ti[i].enabled=true;
		}

		lobbySnapShot.TransitionTo(3f);
		for(int i=0;i<texts.Length;i++)
		{
			texts[i].color=GoalMgr.goalMgr.levelColor;
		}
		levelStat.SetActive(true);
		// Counts are shown with a plus sign, so 3 goals becomes "+3".
		Goals.text="+"+PlayerMgr.plyMgr.mainPlayer.stat.lvlgoals.ToString();
		Stars.text="+"+PlayerMgr.plyMgr.mainPlayer.stat.lvlstars.ToString();
		Fellows.text="+"+PlayerMgr.plyMgr.mainPlayer.stat.lvlfellows.ToString();
		// The timer's on-screen text is copied as is rather than formatted again.
		Time.text=TimeCtrl.tctrl.time.text;
		
		ShowLevelKnowledge();
	}

	public void GameOverInFinish()
	{
		for(int i=0;i<ti.Length;i++)
		{
			ti[i].enabled=true;
		}
		lobbySnapShot.TransitionTo(3f);
	}

	public void FadeOutFinish()
	{
		gameSnapShot.TransitionTo(0.5f);
		TimeCtrl.tctrl.Reset();
		StoryMgr.Play();
		SkillMgr.Show(true);
		

		for(int i=0;i<ti.Length;i++)
		{
			ti[i].enabled=false;
		}
	}

	public void PlaySound()
	{
		if(audioIn!=null)
		{
			audioIn.Play();
		}
	}

	public void ShowLevelKnowledge()
	{
		if(LevelMgr.levelMgr.curLevel!=null)
		{
			// The knowledge panel sits at KnowledgePosY under the panel's parent. If the level has
			// no such prefab, the Done button is shown instead of the Next button.
			if(!LevelMgr.levelMgr.curLevel.LoadLevelKnowledge(transform.parent.GetComponent<RectTransform>(),KnowledgePosY))
			{
				LevelDone.OnShow();
				return;
			}
			LevelNext.OnShow();
		}
	}

	public void NextLevel()
	{
		if(levelStat.activeSelf)
		{
			if(audioClick)
			{
				audioClick.Play();
			}

			// Water spawning is stopped before a new level is loaded.
			Water2D.Water2D_Spawner.StopSpawner();
			levelStat.SetActive(false);
			levelFinish.anim.CrossFade("LevelFinishOut", 0.0f);
			if(levelFinish.levelHUD!=null)
			{
				levelFinish.levelHUD.SetActive(true);
			}
			if(levelFinish.levelStar!=null)
			{
				levelFinish.levelStar.SetActive(true);
			}

			if(LevelNext.levelNext!=null)
			{
				LevelNext.levelNext.Hide();
			}

			LevelMgr.loadNextLevel();
		}
	}

	public void RetryLevel()
	{
		if(audioClick)
		{
			audioClick.Play();
		}

		Water2D.Water2D_Spawner.StopSpawner();
		levelFinish.anim.CrossFade("LevelFinishOut", 0.0f);
		if(levelFinish.levelHUD!=null)
		{
			levelFinish.levelHUD.SetActive(true);
		}
		if(levelFinish.levelStar!=null)
		{
			levelFinish.levelStar.SetActive(true);
		}

		if(LevelRetry.levelRetry!=null)
		{
			LevelRetry.levelRetry.Hide();
		}

		// The current index is kept, so the same level reloads. If the index is -1, the saved
		// level loads instead.
		LevelMgr.loadContinueLevel();
	}

	public void DoneLevel()
	{
		if(audioClick)
		{
			audioClick.Play();
		}

		Water2D.Water2D_Spawner.StopSpawner();
		levelStat.SetActive(false);
		levelFinish.anim.CrossFade("LevelFinishOut", 0.0f);
		if(levelFinish.levelHUD!=null)
		{
			levelFinish.levelHUD.SetActive(true);
		}
		if(levelFinish.levelStar!=null)
		{
			levelFinish.levelStar.SetActive(true);
		}

		if(LevelDone.levelDone!=null)
		{
			LevelDone.levelDone.Hide();
		}

		
		// loadNextLevel raises -1 to 0 and loadContinueLevel then uses 0 as is, so play restarts
		// at Level000.
		LevelMgr.levelMgr.curLevelIdx=-1;
		LevelMgr.loadNextLevel();
	}
}

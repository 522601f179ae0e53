/*
 * Drives a button whose child texts start invisible and not clickable. Show fades them in over 3
 * seconds in the level color, and Hide fades them out over half a second. OnShow delays Show by 2
 * seconds when the level has a finish camera time and by 1 second otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class LevelDone : MonoBehaviour{
	public static LevelDone levelDone;

	protected Text[] texts;

	void Start()
	{
		levelDone=this;

		texts=GetComponentsInChildren<Text>();
		for(int i=0;i<texts.Length;i++)
		{
			texts[i].CrossFadeAlpha(0,0,false);
			texts[i].raycastTarget=false;
		}
	}

	public void Show()
	{
		levelDone.GetComponent<Button>().interactable=true;

		for(int i=0;i<texts.Length;i++)
		{
			texts[i].color=GoalMgr.goalMgr.levelColor;
			// Alpha is reset to 0 first so the 3-second fade always starts from invisible.
			texts[i].CrossFadeAlpha(0,0,false);
			texts[i].CrossFadeAlpha(1,3,false);
			texts[i].raycastTarget=true;
		}
	}

	public void Hide()
	{
		levelDone.GetComponent<Button>().interactable=false;
		
		for(int i=0;i<texts.Length;i++)
		{
			texts[i].CrossFadeAlpha(0,0.5f,false);
			texts[i].raycastTarget=false;
		}
	}

	public static void OnShow()
	{
		levelDone.Invoke("Show",Level.lvl.finishCameraTime>0?2:1);
	}
}

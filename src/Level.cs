/*
 * Sets up a level once it has been spawned. On Start it makes itself the static current level,
 * applies its gravity to 2D physics and collects the NPC controllers under an "npc" child. It then
 * plays either its own AudioSource track or the camera's main music, and writes its bloom color
 * into the camera's post-process profile. When StoryMgr raises its story-finish event, GameStart
 * runs each configured start operation in order. A per-level UI prefab can be attached under a
 * given parent and removed again.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class Level : MonoBehaviour {
	public Vector2 gravity = new Vector2(0,-20);
	public static Level lvl;
	private GameObject kno;
	public SoundPlayer windSound;
	private AudioSource overrideMusic;


	public bool pushWall;

	public float finishCameraTime=0;
	public float finishCameraSize=10;
	public Vector3 finishCameraPos=Vector3.zero;
	public Vector3 finishCameraRot=Vector3.zero;

	public bool noJump;
	public bool centerJump;
	public bool autoRightMove;

	/// <summary>
	/// Fade time for stopping the main music. The level's own track starts 0.3 seconds after that,
	/// so 0.6 seconds with the default.
	/// </summary>
	protected float playOverrideMusicFade=0.3f;

	[HideInInspector]
	public TestCtrl[] npcs;

	public GoalGetOperater[] gameStartOpe;

	[System.NonSerialized]
	public PostProcessVolume ppv;

	[ColorUsage( true , true )]
	public Color bloomColor=new Color (1.811321f, 1.27975f, 0.6407974f, 1f);

	void Awake()
	{
		// Awake subscribes and OnDestroy unsubscribes with a matching delegate, so a destroyed
		// level stops receiving the event.
		StoryMgr.OnStoryFinish+=new StoryMgr.StoryFinish(OnStoryFinish);
	}

	void OnDestroy()
	{
		StoryMgr.OnStoryFinish-=new StoryMgr.StoryFinish(OnStoryFinish);
	}

	void Start () {
		MainCamera.mainCam.Reset();

		// The static OnStoryFinish reaches the level only through this field.
		lvl=this;
		overrideMusic=GetComponent<AudioSource>();
		Transform npcs_trans=transform.Find("npc");

		Physics2D.gravity = gravity;

		if(npcs_trans!=null)
		{
			npcs = npcs_trans.GetComponentsInChildren<TestCtrl>();
		}

		if(overrideMusic!=null)
		{
			MainCamera.mainCam.StopMainMusic(playOverrideMusicFade);
			overrideMusic.PlayDelayed(playOverrideMusicFade+0.3f);
		}
		else
		{
			MainCamera.mainCam.PlayMainMusic();
		}

		ppv = MainCamera.mainCam.GetComponent<PostProcessVolume>();
		// Only the first Bloom entry in the profile gets the level color, because the loop breaks
		// after it.
		if (ppv.profile != null)
		{
			for(int i=0;i<ppv.profile.settings.Count;i++)
			{
				Bloom bl=ppv.profile.settings[i] as Bloom;
				if(bl)
				{
					bl.color.value=bloomColor;
					break;
				}
			}
		}
	}

	public void GameStart()
	{
		for(int i = 0;i < gameStartOpe.Length;i++)
		{
			gameStartOpe[i].Work();
		}
	}

	public bool LoadLevelKnowledge(RectTransform parent,float offsetY)
	{
		// Clearing first means repeated calls keep at most one instance.
		UnloadLevelKnowledge();

		// The path comes from the GameObject name, which LevelMgr strips of "(Clone)". A level
		// named Level003 loads Prefab/UI/KnoLevel003.
		Object prefab = Resources.Load("Prefab/UI/Kno" + this.name);
		if(prefab != null)
		{
			kno = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			prefab = null;
			Resources.UnloadUnusedAssets();

			RectTransform rect=kno.GetComponent<RectTransform>();
			rect.SetParent(parent);
			rect.anchoredPosition=new Vector2(0,offsetY);
			rect.transform.localScale=new Vector3(1,1,1);
			rect.transform.localEulerAngles=Vector3.zero;
			return true;
		}
		// LevelFinish uses false here to show the Done button instead of the Next button.
		return false;
	}

	public void UnloadLevelKnowledge()
	{
		if(kno!=null)
		{
			// Detaching before Destroy takes the panel out of the UI hierarchy at once, since
			// Destroy only finishes at the end of the frame.
			kno.GetComponent<RectTransform>().SetParent(null);
			Destroy(kno);
			kno=null;
		}
	}

	public static void OnStoryFinish()
	{
		if(lvl!=null)
		{
			lvl.GameStart();
		}
	}
}

/*
 * Shows the main player's star count over the skill's star cost, coloured fullColor when the cost
 * is affordable and lackColor otherwise. Static handlers, subscribed in Start to
 * StarItem.OnStarGet and SkillMgr.OnStarUse, update the player's stats and refresh the label. They
 * do nothing until Start has set sctrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarScoreCtrl : MonoBehaviour
{
	public static StarScoreCtrl sctrl;
	protected Text stars;

	public Color fullColor = Color.white;
	public Color lackColor = Color.red;

	// Use this for initialization
	void Start()
	{
		stars = GetComponent<Text>();
		sctrl = this;
		StarItem.OnStarGet += OnGetStar;
		SkillMgr.OnStarUse += OnUseStar;
	}

	void OnDestroy()
	{
		StarItem.OnStarGet -= OnGetStar;
		SkillMgr.OnStarUse -= OnUseStar;
	}

	public static void OnGetStar(int c)
	{
		if(PlayerMgr.plyMgr != null && PlayerMgr.plyMgr.mainPlayer != null && sctrl != null)
		{
			// Gains count toward both the running total and the per-level total.
			PlayerMgr.plyMgr.mainPlayer.stat.stars += c;
			PlayerMgr.plyMgr.mainPlayer.stat.lvlstars += c;
			UpdateUIStars();
			if(!SkillMgr.skillMgr.Open)
				SkillMgr.skillMgr.DisableSkills();
		}
	}

	public static void OnUseStar()
	{
		if(PlayerMgr.plyMgr != null && PlayerMgr.plyMgr.mainPlayer != null && sctrl != null)
		{
			TestCtrl ply = PlayerMgr.plyMgr.mainPlayer;
			// Using a skill takes its whole star cost, clamped so the count never goes below zero.
			ply.stat.stars -= SkillMgr.skillMgr.skillStars;
			if(PlayerMgr.plyMgr.mainPlayer.stat.stars < 0)
				PlayerMgr.plyMgr.mainPlayer.stat.stars = 0;
			SkillMgr.OnUseStar();
			UpdateUIStars();
		}
	}

	public static void UpdateUIStars()
	{
		// Only sctrl is checked here, so PlayerMgr.plyMgr.mainPlayer and SkillMgr.skillMgr must
		// already exist.
		if(sctrl != null)
		{
			sctrl.stars.text = 
				PlayerMgr.plyMgr.mainPlayer.stat.stars.ToString() + "/" + 
				SkillMgr.skillMgr.skillStars.ToString();
			sctrl.stars.color = PlayerMgr.plyMgr.mainPlayer.stat.stars >= SkillMgr.skillMgr.skillStars ? 
				sctrl.fullColor : sctrl.lackColor;
			// The horizontal layout is recomputed at once, so the resized text and its parent
			// group reflow immediately.
			sctrl.stars.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
			sctrl.stars.transform.parent.GetComponent<HorizontalLayoutGroup>().CalculateLayoutInputHorizontal();
		}
	}

	void Update()
	{
		// The K key adds four stars directly.
		if(Input.GetKeyDown(KeyCode.K))
			OnGetStar(4);
	}
}

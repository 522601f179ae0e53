/*
 * Runs the star-paid skill menu through a single static instance. Show sets visibility and decides
 * which buttons can be used. Click opens the panel, which widens over several frames while time
 * scale and a chromatic aberration effect ease toward slow motion; once it is fully open, the
 * skill buttons become clickable. SkillSelect closes the panel, adds the chosen buff and raises
 * OnStarUse. Update drives both the alpha fade and the width animation, and a full close restores
 * normal time and touch input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using LeTai.Asset.TranslucentImage;

public class SkillMgr : MonoBehaviour
{
    public static SkillMgr skillMgr;

    /// <summary>
    /// tgtSize.x is the open width and tgtSize.y a speed factor: the width changes by tgtSize.x *
    /// tgtSize.y per second. tgtSize.x must be larger than the starting width for the percent
    /// mapping in Update to work.
    /// </summary>
    public Vector2 tgtSize = Vector2.zero;
    private Vector2 orgSize = Vector2.zero;

    public delegate void StarUseHandler();
    public static event StarUseHandler OnStarUse;

    /// <summary>
    /// The number of stars the player must hold to open the menu; OnUseStar raises it.
    /// </summary>
    [HideInInspector]
    public int skillStars = 5;

    private TranslucentImage image;
    private RectTransform rect;
    private bool open;
    public bool Open
    {
        get { return open; }
    }
    private bool visible;
    private Button btn;
    private ScrollRect scroll;

    public Transform skillRoot;

    [System.NonSerialized]
    public Button[] skills;

    [System.NonSerialized]
    public Image[] buttonImages;

    private Graphic[] gcomp;

    public AudioMixerSnapshot slowSnapShot;
    public AudioMixerSnapshot gameSnapShot;
    public PostProcessVolume ppv;
    protected WaterFlow ca;
    protected float orgCAStart;

    public ParticleSystem part;

    private void Start()
    {
        // Show does nothing until this assignment has run, and DisableSkills needs the skills
        // arrays that are filled below.
        skillMgr = this;
        image = GetComponent<TranslucentImage>();
        rect = GetComponent<RectTransform>();
        orgSize = rect.sizeDelta;
        btn = GetComponent<Button>();
        btn.enabled = true;
        scroll = GetComponent<ScrollRect>();
        scroll.enabled = false;
        gcomp = GetComponentsInChildren<Graphic>();

        skills = skillRoot.GetComponentsInChildren<Button>();
        buttonImages = skillRoot.GetComponentsInChildren<Image>();

        DisableSkills();

        if (ppv.profile != null)
        {
            // Each pass overwrites ca, so it is left null unless a WaterFlow entry ends the loop.
            // Its starting value becomes the full end of the open and close lerps.
            for (int i = 0; i < ppv.profile.settings.Count; ++i)
            {
                ca = ppv.profile.settings[i] as WaterFlow;
                if (ca)
                {
                    break;
                }
            }
            if (ca != null)
            {
                orgCAStart = ca.ChromaticAbberationStart.value;
            }
        }
    }

    /// <summary>
    /// Puts the cost back to 5 stars and hides the menu.
    /// </summary>
    public void Reset()
    {
        skillStars = 5;
        SkillMgr.Show(false);
    }

    public static void Show(bool s)
    {
        if (skillMgr != null)
        {
            skillMgr.visible = s;
            skillMgr.DisableSkills();

            if (skillMgr.part != null)
            {
                // The particle hint plays only while the menu is shown and affordable. It stops
                // when the menu is hidden or no longer affordable.
                if (skillMgr.CanUseSkill() && !skillMgr.part.isPlaying && s)
                {
                    skillMgr.part.Play();
                }
                else if ((!skillMgr.CanUseSkill() && skillMgr.part.isPlaying) || !s)
                {
                    skillMgr.part.Stop();
                }
            }
        }
    }

    public static void OnUseStar()
    {
        // Raises the cost by 5 on each call, for example from 5 to 10 to 15.
        skillMgr.skillStars += 5;
    }

    // Update is called once per frame
    void Update()
    {
        if (image != null)
        {
            float alpha = image.color.a;
            // Fades every child Graphic by 3 alpha per second, so a full fade takes about a third
            // of a second. The TranslucentImage's own alpha decides whether to keep fading.
            if (visible)
            {
                if (alpha < 1)
                {
                    alpha += Time.deltaTime * 3;
                    if (alpha > 1.0f)
                    {
                        alpha = 1.0f;
                    }
                    for (int i = 0; i < gcomp.Length; ++i)
                    {
                        Color color = gcomp[i].color;
                        color.a = alpha;
                        gcomp[i].color = color;
                    }
                }
            }
            else
            {
                if (alpha > 0)
                {
                    alpha -= Time.deltaTime * 3;
                    if (alpha < 0.0f)
                    {
                        alpha = 0.0f;
                    }
                    for (int i = 0; i < gcomp.Length; ++i)
                    {
                        Color color = gcomp[i].color;
                        color.a = alpha;
                        gcomp[i].color = color;
                    }
                }
            }

            if (open)
            {
                if (rect.sizeDelta.x < tgtSize.x)
                {
                    Vector2 sizeDelta = rect.sizeDelta;
                    // Time.deltaTime shrinks with Time.timeScale, so the widening itself slows
                    // down as the game slows.
                    sizeDelta.x += Time.deltaTime * tgtSize.x * tgtSize.y;
                    // percent is 1 at the closed width and 0 at the open width. With widths 100
                    // and 400, a width of 250 gives 0.5 and a time scale of 0.55.
                    float percent = (tgtSize.x - sizeDelta.x) / (tgtSize.x - orgSize.x);
                    Time.timeScale = Mathf.Lerp(0.1f, 1.0f, percent < 0 ? 0 : percent);
                    if (ca != null)
                    {
                        // As the panel opens, the aberration start moves from its original value
                        // to half of it, and the power rises from 0 to 0.05.
                        ca.ChromaticAbberationStart.value = Mathf.Lerp(orgCAStart * 0.5f, orgCAStart, percent);
                        ca.ChromaticAbberationPower.value = Mathf.Lerp(0.05f, 0.0f, percent);
                    }
                    if (sizeDelta.x >= tgtSize.x)
                    {
                        sizeDelta.x = tgtSize.x;
                        scroll.enabled = true;
                        ActiveSkills();
                    }
                    rect.sizeDelta = sizeDelta;
                }
                // A touch or a mouse press outside the UI cancels without choosing a skill.
                if (TouchBtn.rawTouchTest() || TouchBtn.rawMouseDownOutUI())
                {
                    SkillSelect(-1);
                    return;
                }
            }
            else
            {
                if (rect.sizeDelta.x > orgSize.x)
                {
                    Vector2 sizeDelta = rect.sizeDelta;
                    sizeDelta.x -= Time.deltaTime * tgtSize.x * tgtSize.y;
                    float percent = (tgtSize.x - sizeDelta.x) / (tgtSize.x - orgSize.x);
                    Time.timeScale = Mathf.Lerp(0.1f, 1.0f, percent > 1 ? 1 : percent);
                    if (ca != null)
                    {
                        ca.ChromaticAbberationStart.value = Mathf.Lerp(orgCAStart * 0.5f, orgCAStart, percent);
                        ca.ChromaticAbberationPower.value = Mathf.Lerp(0.05f, 0.0f, percent);
                    }
                    // Snapping to exactly orgSize.x lets Click's equality test see the panel as
                    // closed again.
                    if (sizeDelta.x <= orgSize.x)
                    {
                        sizeDelta.x = orgSize.x;
                        btn.enabled = true;
                        scroll.enabled = false;
                        TouchBtn.touchEnable = true;
                    }
                    rect.sizeDelta = sizeDelta;
                }
            }
        }
    }

    public void Click()
    {
        if (visible && CanUseSkill())
        {
            // The button stays disabled from opening until the close finishes, so this only opens
            // from the fully closed width.
            open = (rect.sizeDelta.x == orgSize.x);
            if (open)
            {
                slowSnapShot.TransitionTo(0.3f);
                btn.enabled = false;
                // Touch input stays off until Update has fully closed the panel.
                TouchBtn.touchEnable = false;
            }
        }
    }

    public bool CanUseSkill()
    {
        // The menu is affordable only when a main player exists and its star count reaches
        // skillStars.
        if (PlayerMgr.plyMgr == null || PlayerMgr.plyMgr.mainPlayer == null || PlayerMgr.plyMgr.mainPlayer.stat.stars < skillStars)
        {
            return false;
        }
        return true;
    }

    public void DisableSkills()
    {
        int number = 0;
        if (CanUseSkill())
        {
            // Only the first two buttons can ever be usable, and raycasts stay off until the panel
            // is fully open.
            number = 2;
        }

        for(int i = 0; i < skills.Length; ++i)
        {
            skills[i].interactable = i < number;
        }
        for (int i = 0; i < buttonImages.Length; ++i)
        {
            buttonImages[i].raycastTarget = false;
        }
    }

    public void ActiveSkills()
    {
        for (int i = 0; i < buttonImages.Length; ++i)
        {
            buttonImages[i].raycastTarget = true;
        }
        // Assumes there are at least two buttons. Stars are not checked again here because Click
        // already required them.
        int number = 2;
        for (int i = 0; i < number; ++i)
        {
            skills[i].interactable = true;
        }
        for (int i = number; i < skills.Length; ++i)
        {
            skills[i].interactable = false;
        }
    }

    public void SkillSelect(int skillID)
    {
        // A panel that is still open closes even after the menu was hidden.
        if (visible || open)
        {
            open = false;
            gameSnapShot.TransitionTo(0.3f);
            if (skillID >= 0)
            {
                if (PlayerMgr.plyMgr.mainPlayer != null)
                {
                    PlayerMgr.plyMgr.mainPlayer.AddBuff(skillID);
                }
                if (OnStarUse != null)
                {
                    OnStarUse();
                }
            }
            // Cancelling leaves a shown menu shown; choosing a skill hides it.
            Show(skillID < 0 && visible);
        }
    }
}

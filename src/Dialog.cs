/*
 * Drives one speech box. SetDialog fades every child Graphic in, places the box and fills in the
 * localized speaker and line. While the box is open, Update treats a tap, Space or a left mouse
 * press as a request to close it. Finish ignores that request until fadeIn seconds have passed; it
 * then fades the box out, raises the static OnFinish event and plays the optional close sound.
 * Skip hides the box at once and does not raise the event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
	public delegate bool FinishHandler();

	private Graphic[] gcomp;

	private RectTransform trans;

	public Text talker;

	public Text dialog;

	public float fadeIn = 0.3f;

	public float fadeOut = 0.3f;

	protected bool working;

	protected float timer;

	private AudioSource closeSound;

    public static event FinishHandler OnFinish;

	private void Awake()
	{
        // OnFinish is static and shared by every Dialog, so StoryMgr.nextCut is assigned only
        // while the event is still empty.
        if (OnFinish == null)
        {
            OnFinish = StoryMgr.nextCut;
        }
        this.working = false;
		this.closeSound = base.GetComponent<AudioSource>();
		this.trans = base.GetComponent<RectTransform>();
		this.gcomp = base.GetComponentsInChildren<Graphic>();
		for (int i = 0; i < this.gcomp.Length; i++)
		{
			// Graphics start fully transparent, so nothing shows before SetDialog is called.
			this.gcomp[i].CrossFadeAlpha(0f, 0f, false);
		}
	}

	private void Update()
	{
		if (this.working)
		{
			this.timer += Time.deltaTime;
			if (TouchBtn.rawTouchTest() || TouchBtn.RawKeyBoard(KeyCode.Space) || TouchBtn.RawKeyBoard(KeyCode.Mouse0))
			{
				this.Finish();
			}
		}
	}

	public void Finish()
	{
		// For example, with fadeIn at 0.3, a press 0.1 s after SetDialog is ignored and the box
		// stays open.
		if (this.timer >= this.fadeIn)
        {
			this.working = false;
			for (int i = 0; i < this.gcomp.Length; i++)
			{
				this.gcomp[i].CrossFadeAlpha(0f, this.fadeOut, false);
			}
            if (OnFinish != null)
            {
                OnFinish();
            }

            if (this.closeSound != null)
			{
				this.closeSound.Play();
			}
		}
	}

	public void Skip()
	{
		this.working = false;
		for (int i = 0; i < this.gcomp.Length; i++)
		{
			this.gcomp[i].CrossFadeAlpha(0f, 0f, false);
		}
		if (this.closeSound != null)
		{
			this.closeSound.Play();
		}
	}

	public void SetDialog(string t, string d, Vector3 pos)
	{
		for (int i = 0; i < this.gcomp.Length; i++)
		{
			this.gcomp[i].CrossFadeAlpha(1f, this.fadeIn, false);
		}
		this.working = true;
		base.gameObject.SetActive(true);
		this.trans.localPosition = pos;
		this.talker.text = GameMain.localization(t);
		this.dialog.text = GameMain.localization(d);
		this.timer = 0f;
	}
}

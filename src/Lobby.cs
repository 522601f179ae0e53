/*
 * Drives the lobby menu shown over the game. Start registers the static instance, hides the menu,
 * jumps to the "LobbyIn" animation state, switches on the translucent UI images, moves the mixer
 * to the lobby snapshot and hides skills. FadeInFinish colours the menu labels, shows the menu and
 * greys out buttons the saved progress has not unlocked. Both start buttons hide the menu and jump
 * to "LobbyOut". FadeOutFinish then moves to the game mix, resets time, plays the story and
 * switches the translucent images off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using LeTai.Asset.TranslucentImage;

public class Lobby : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null until this component has started.
    /// </summary>
    public static Lobby lobby;
    private Animator anim;

    public GameObject lobbyMenu;
    public Button continueGame;
    public Button newGame;
    public Button multiplayer;
    public Button shop;

    /// <summary>
    /// Filled in Start and read by FadeInFinish, so FadeInFinish must not run before Start.
    /// </summary>
    protected Text[] texts;

    public AudioMixerSnapshot lobbySnapShot;
    public AudioMixerSnapshot gameSnapShot;

    TranslucentImage[] ti;
    private AudioSource audioIn;
    void Start()
    {
        audioIn = GetComponent<AudioSource>();
        lobbyMenu.SetActive(false);
        lobby = this;
        anim = GetComponent<Animator>();
        // A cross-fade of duration 0 switches to the state at once, with no blend.
        anim.CrossFade("LobbyIn", 0);

        // Includes any TranslucentImage on this object itself; FadeOutFinish switches the same set
        // off again.
        ti = GetComponentsInChildren<TranslucentImage>();

        for (int i = 0; i < ti.Length; i++)
        {
            ti[i].enabled = true;
        }

        texts = lobbyMenu.GetComponentsInChildren<Text>();

        
        lobbySnapShot.TransitionTo(0.5f);
        SkillMgr.Show(false);
    }

    public void FadeInFinish()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = GoalMgr.goalMgr.levelColor;
        }
        lobbyMenu.SetActive(true);

        // Continue stays off only on a blank save, where current level, best level and the level
        // manager's index are all zero.
        if (LocalPref.gameData.curLevel == 0 && LocalPref.gameData.maxLevel == 0 && LevelMgr.levelMgr.curLevelIdx == 0)
        {
            continueGame.interactable = false;
            Text t = continueGame.GetComponentInChildren<Text>();
            // Multiplying dims the label by the button's disabled tint; white times (0.78, 0.78,
            // 0.78, 0.5) gives a half-transparent grey.
            t.color = t.color * continueGame.colors.disabledColor;
        }

        // Multiplayer and the shop both unlock once the best level reaches 30.
        if (LocalPref.gameData.maxLevel < 30)
        {
            multiplayer.interactable = false;
            Text t = multiplayer.GetComponentInChildren<Text>();
            t.color = t.color * multiplayer.colors.disabledColor;
        }

        if (LocalPref.gameData.maxLevel < 30)
        {
            shop.interactable = false;
            Text t = shop.GetComponentInChildren<Text>();
            t.color = t.color * shop.colors.disabledColor;
        }
    }

    public void FadeOutFinish()
    {
        gameSnapShot.TransitionTo(0.5f);
        TimeCtrl.tctrl.Reset();
        StoryMgr.Play();

        for (int i = 0; i < ti.Length; i++)
        {
            ti[i].enabled = false;
        }
    }

    public void PlaySound()
    {
        if (audioIn != null)
        {
            audioIn.Play();
        }
        
    }

    public void continueGameStart()
    {
        lobbyMenu.SetActive(false);
        // Hiding the menu first stops further clicks while LobbyOut plays.
        anim.CrossFade("LobbyOut", 0);
    }
    public void newGameStart()
    {
        lobbyMenu.SetActive(false);
        anim.CrossFade("LobbyOut", 0);
        // Unlike continue, a new game also detaches the virtual camera and restarts the level
        // sequence.
        MainCamera.mainCam.ResetCVC();
        LevelMgr.newGameLevel();
    }
}

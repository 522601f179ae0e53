/*
 * A 2D trigger that fires once when a qualifying TestCtrl touches it. It plays its sound and moves
 * the mixer to the music snapshot, hides the character unless this is the main-player link, shows
 * the bean, plays the bloom effects and disables its collider. Update moves the mixer back to the
 * game snapshot once the sound has finished.
 */
using UnityEngine;
using UnityEngine.Audio;

public class BeanLink : MonoBehaviour
{
    private Collider2D coll;
    private ParticleSystem part;
    private AudioSource sound;
    public bool mainPlayer;
    public Animator flower;
    public GameObject bean;
    public ParticleSystem bloom;
    public AudioMixerSnapshot musicPlaySnapShot;
    public AudioMixerSnapshot gameSnapShot;

    private bool musicPlay;

    private void Start()
    {
        coll = GetComponent<Collider2D>();
        part = GetComponent<ParticleSystem>();
        sound = GetComponent<AudioSource>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.isTrigger)
        {
            TestCtrl npc = collision.gameObject.GetComponent<TestCtrl>();
            if (coll != null && coll.enabled)
            {
                if (npc != null)
                {
                    // A link flagged mainPlayer accepts only the main player, and any other link
                    // accepts only other characters.
                    if ((npc != PlayerMgr.plyMgr.mainPlayer && !mainPlayer)
                        || (npc == PlayerMgr.plyMgr.mainPlayer && mainPlayer))
                    {
                        if (sound != null)
                        {
                            sound.Play();
                            musicPlaySnapShot.TransitionTo(0.5f);
                            musicPlay = true;
                        }
                        if (!mainPlayer)
                        {
                            npc.gameObject.SetActive(false);
                        }
                        if(bean != null)
                        {
                            bean.SetActive(true);
                        }
                        if (bloom != null)
                        {
                            bloom.Play();
                        }
                        if (flower != null)
                        {
                            flower.CrossFade("bloom", 0.1f);
                        }
                        if (part != null)
                        {
                            part.Stop();
                        }
                        // The check above requires an enabled collider, so disabling it here makes
                        // the whole sequence run only once.
                        coll.enabled = false;
                    }
                }   
            }
        }
    }

    private void Update()
    {
        // musicPlay is only set when a sound exists, so the switch back to the game snapshot
        // happens once per play.
        if(sound != null && musicPlay && !sound.isPlaying)
        {
            gameSnapShot.TransitionTo(0.5f);
            musicPlay = false;
        }
    }
}

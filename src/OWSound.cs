/*
 * Plays the attached AudioSource from the start on every Work call, if there is one.
 */
using UnityEngine;

public class OWSound : OperateWorker
{
    private AudioSource sound;

    // Use this for initialization
    void Start()
    {
        sound = GetComponent<AudioSource>();
    }

    public override void Work(Transform ope)
    {
        if (sound != null)
        {
            sound.Play();
        }
    }
}

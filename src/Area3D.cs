/*
 * A trigger zone that, when entered, stops its child particles, disables its own collider and
 * activates next. It then blends the skybox's _Blend from srcSky to tgtSky over tgtSkyTime
 * seconds, lowering the story's level background volume as the blend rises.
 */
using UnityEngine;

public class Area3D : MonoBehaviour
{
    public GameObject next;

    public float srcSky;
    public float tgtSky = 1;
    public float tgtSkyTime = 3;
    private float tgtSkyTimer = 0;

    private ParticleSystem[] parts;
    private Collider coll;

    private void Start()
    {
        parts = GetComponentsInChildren<ParticleSystem>();
        coll = GetComponent<Collider>();
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        // A small positive value starts the blend, because Update only runs it while the timer is
        // strictly between zero and tgtSkyTime.
        tgtSkyTimer = 0.001f;
        for (int i = 0; i < parts.Length; ++i)
        {
            parts[i].Stop();
        }
        coll.enabled = false;
        if (next != null)
            next.SetActive(true);
    }

    public bool Finish()
    {
        return !coll.enabled;
    }

    protected virtual void Update()
    {
        if (RenderSettings.skybox != null && tgtSkyTimer > 0 && tgtSkyTimer < tgtSkyTime)
        {
            tgtSkyTimer += Time.deltaTime;
            if (tgtSkyTimer >= tgtSkyTime)
                tgtSkyTimer = tgtSkyTime;
            float p = tgtSkyTime > 0 ? tgtSkyTimer / tgtSkyTime : 1;
            float b = Mathf.Lerp(srcSky, tgtSky, p);
            RenderSettings.skybox.SetFloat("_Blend", b);
            StoryMgr.currentStory.DecreaseLevelBGVolume(1 - b);
        }
    }
}

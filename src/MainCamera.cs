/*
 * Runs the main camera on top of the CameraCtrl base. Start registers the static instance, syncs
 * the Cinemachine lens to the camera, creates a render target at scale 0.6 and records the music
 * volume. Update fades the music when StopMainMusic has set a rate. It also plays a finish shot
 * after a win: OnWin records the virtual camera's pose, and Update eases from that pose to the
 * level's finish pose over finishCameraTime. OnRenderImage clears the output to transparent before
 * copying the frame.
 */
using UnityEngine;
using Cinemachine;
using LeTai.Asset.TranslucentImage;

public class MainCamera : CameraCtrl
{
    public static MainCamera mainCam;
    public static RenderTexture mainTgt;

    public CinemachineVirtualCamera cvc;

    [System.NonSerialized]
    public AudioSource mainMusic;
    /// <summary>
    /// Kept so PlayMainMusic can undo a fade that ended at zero volume.
    /// </summary>
    private float mainMusicOrgVolume = 0;

    Vector3 orgCVCPos=Vector3.zero;
    Vector3 orgCVCRot=Vector3.zero;

    TranslucentImageSource tis;
    

    protected override void Start()
    {
        // OnWin is static and acts through mainCam; the subscription is removed in OnDestroy.
        GoalMgr.OnWin += OnWin;
        mainCam = this;
        base.Start();
        // Copied after base.Start so the lens matches the size the base has set.
        this.cvc.m_Lens.OrthographicSize = this.cam.orthographicSize;
        mainTgt = CreateRT(0.6f, RenderTextureFormat.RGB111110Float, true);
        mainMusic = GetComponent<AudioSource>();
        mainMusicOrgVolume = mainMusic.volume;
        tis = GetComponent<TranslucentImageSource>();
        
    }

    void OnDestroy()
    {
        GoalMgr.OnWin -= OnWin;
    }

    public void Reset()
    {
        Transform trans = this.transform;
        Transform cvcTrans = cvc.transform;
        Vector3 pos = new Vector3(0, 0, this.transform.position.z);
        cvcTrans.position = pos;
        trans.position = pos;
        cvc.transform.eulerAngles = Vector3.zero;
        cvc.transform.position = new Vector3(0, 0, cvc.transform.position.z);
        this.sw = Screen.width;
        this.sh = Screen.height;
        // Scales size by screen height over width, then mirrors the result onto the virtual
        // camera's lens.
        this.cam.orthographicSize = this.size * this.sh / this.sw;
        this.cvc.m_Lens.OrthographicSize = this.cam.orthographicSize;
    }

    public Vector2 getPixelPosition(Vector3 pos)
    {
        // The division by 0.6 matches the 0.6 scale passed to CreateRT in Start.
        return this.cam.WorldToScreenPoint(pos) / 0.6f;
    }

    public void SetTranslucentUI(bool s)
    {
        this.tis.enabled = s;
    }

    /// <summary>
    /// Fade rate in volume units per second, where 0 means no fade; a rate of 0.5 from volume 1
    /// lasts 2 seconds.
    /// </summary>
    float mainMusicFade = 0f;
    float finishCameraTimer=0f;
    float orgCVCSize = 0;
    protected override void Update()
    {
        base.Update();
        if (mainMusicFade > 0f)
        {
            if (mainMusic.isPlaying)
            {
                float volume = mainMusic.volume;
                volume -= mainMusicFade * Time.deltaTime;
                if (volume <= 0)
                {
                    volume = 0;
                    mainMusicFade = 0;
                    mainMusic.Stop();
                }
                mainMusic.volume = volume;
            }
            else
            {
                // If the music is not playing, the fade ends at volume 0, so PlayMainMusic is
                // needed to restore it.
                mainMusicFade = 0f;
                mainMusic.volume = 0;
            }
            
        }
        if (finishCameraTimer>0f)
        {
            finishCameraTimer -= Time.deltaTime;
            if(finishCameraTimer<=0)
            {
                finishCameraTimer = 0;
            }
            // t runs from 1 down to 0, so each Lerp starts at the recorded pose and ends on the
            // finish pose.
            float t = (finishCameraTimer / Level.lvl.finishCameraTime);
            // Raising t to the fourth power front-loads the move. Halfway through, t^4 is 0.0625,
            // so the camera is already about 94% of the way there.
            t = t*t*t*t;
            this.cvc.transform.position = Vector3.Lerp(Level.lvl.finishCameraPos, orgCVCPos, t);
            this.cvc.transform.eulerAngles = Vector3.Lerp(Level.lvl.finishCameraRot, orgCVCRot, t);
            // The lens size is animated only when the level gives a positive finish size.
            if(Level.lvl.finishCameraSize>0)
            {
                this.cvc.m_Lens.OrthographicSize = Mathf.Lerp(Level.lvl.finishCameraSize, orgCVCSize, t);
            }

        }
    }

    public void StopMainMusic(float ft)
    {
        mainMusicFade = ft;
    }
    public void PlayMainMusic()
    {
        mainMusic.volume = mainMusicOrgVolume;
        mainMusic.Play();
    }

    public void ResetCVC()
    {
        // Clearing the bounds and the follow target stops Cinemachine from pulling the virtual
        // camera away from the pose set here.
        this.cvc.GetComponent<Cinemachine.CinemachineConfiner>().m_BoundingShape2D = null;
        this.cvc.Follow = null;
        this.cvc.transform.position = this.transform.position;
    }

    public static void OnWin()
    {
        MainCamera.mainCam.finishCameraTimer = Level.lvl.finishCameraTime;
        // Runs before the pose is captured, so the finish shot starts from the main camera's
        // position.
        MainCamera.mainCam.ResetCVC();
        MainCamera.mainCam.orgCVCSize = MainCamera.mainCam.cvc.m_Lens.OrthographicSize;
        MainCamera.mainCam.orgCVCRot = MainCamera.mainCam.cvc.transform.eulerAngles;
        MainCamera.mainCam.orgCVCPos = MainCamera.mainCam.cvc.transform.position;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.SetRenderTarget(destination);
        // Clears colour and depth to transparent before the blit.
        GL.Clear(true, true, Color.clear);
        Graphics.Blit(source, destination);
    }
}

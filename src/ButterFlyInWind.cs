/*
 * Sways an object around its starting local position while touch input is enabled. The x position
 * drifts by a cosine term whose frequency multiplier is re-rolled at random intervals. Both x and
 * z are clamped to a box of horLimit by verLimit around the start, and the roll angle swings by up
 * to 15 degrees. All of this pauses while the animator's speed is zero.
 */
using UnityEngine;

public class ButterFlyInWind : MonoBehaviour
{
    public WindZone wind;
    private Vector3 windDir = Vector3.zero;
    public float horLimit = 1;
    public float verLimit = 1;
    private Vector3 orgPos = Vector3.zero;
    private Quaternion orgRot = Quaternion.identity;
    public float xwind = 0.001f;
    public float ywind = 0.002f;
    private Quaternion quat = Quaternion.identity;

    private Animator anim;
    public float animOffset;
    private float startTime = 0;
    private float randomTime;
    private float offset;

    private void Start()
    {
        anim = GetComponent<Animator>();
        anim.CrossFade("fly", 0, 0, animOffset);

        if (wind)
        {
            windDir = wind.transform.forward;
            windDir.y = 0;
            windDir.Normalize();
        }

        orgPos = transform.localPosition;
        orgRot = transform.localRotation;
    }

    private void Update()
    {
        if(PlayerMgr.plyMgr != null && TouchBtn.touchEnable)
        {
            Vector3 pos = transform.localPosition;
            startTime += Time.deltaTime;
            if(anim.speed != 0)
            {
                randomTime -= Time.deltaTime;
                if (randomTime <= 0)
                {
                    offset = Random.Range(1f, 2f);
                    // Random.Range with integer arguments excludes the maximum, so the next
                    // re-roll comes after 1 to 4 whole seconds.
                    randomTime = Random.Range(1, 5);
                }
                // With offset 1.5, the cosine period is π/1.5, about 2.1 seconds, and each frame
                // moves x by at most xwind.
                pos.x += Mathf.Cos(startTime * 2 * offset) * xwind;
                if (pos.x > orgPos.x + horLimit)
                {
                    pos.x = orgPos.x + horLimit;
                }
                else if (pos.x < orgPos.x - horLimit)
                {
                    pos.x = orgPos.x - horLimit;
                }

                if (pos.z > orgPos.z + verLimit)
                {
                    pos.z = orgPos.z + verLimit;
                }
                else if (pos.z < orgPos.z - verLimit)
                {
                    pos.z = orgPos.z - verLimit;
                }

                // The roll is applied on top of the starting rotation each frame, so it does not
                // accumulate.
                quat.eulerAngles = new Vector3(0, 0, Mathf.Sin(startTime) * 15);
                transform.localRotation = orgRot * quat;
            }

            transform.localPosition = pos;
        }
    }
}

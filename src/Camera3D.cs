/*
 * On Start, sets scene rendering from its fields: a copy of the skybox material, the ambient
 * colour and distance fog. It then keeps the camera at a fixed pitch and yaw, looking at lookat
 * plus lookatOffset. The horizontal distance measured at Start stays fixed, and each LateUpdate
 * repositions the camera with a random shake of up to shakeOffset.
 */
using UnityEngine;

public class Camera3D : MonoBehaviour
{
    public float pitch;
    public float shakeOffset;
    public Vector3 lookatOffset = Vector3.zero;
    public Transform lookat;
    public Material skyBox;
    public Color ambient = Color.black;
    public Color fogColor = Color.black;
    public float fogStart;
    public float fogEnd;
    [System.NonSerialized]
    public float yaw;
    [System.NonSerialized]
    public Camera cam;
    protected float dist;

    private void Start()
    {
        cam = GetComponent<Camera>();

        // The instantiated copy takes later material changes, such as the _Blend value, without
        // altering the asset.
        RenderSettings.skybox = skyBox != null ? Instantiate(skyBox) : null;
        RenderSettings.ambientSkyColor = ambient;

        // A fogEnd of zero or less turns fog off.
        if (fogEnd > 0)
        {
            RenderSettings.fog = true;
            RenderSettings.fogStartDistance = fogStart;
            RenderSettings.fogEndDistance = fogEnd;

            RenderSettings.fogColor = fogColor;
        }
        else
        {
            RenderSettings.fog = false;
        }

        if (lookat != null)
        {
            Vector3 diff = lookatOffset + lookat.position - transform.position;
            diff.y = 0;
            dist = diff.magnitude;

            transform.localEulerAngles = new Vector3(pitch, yaw, 0);
            transform.position = lookatOffset + lookat.position - transform.forward * dist;
        }
    }

    private void LateUpdate()
    {
        if (lookat != null)
        {
            transform.localEulerAngles = new Vector3(pitch, yaw, 0);
            transform.position = Random.insideUnitSphere * shakeOffset + lookatOffset + lookat.position - transform.forward * dist;
        }
    }
}

/*
 * While Space is held, saves a screenshot every frame at twice the screen resolution, named by the
 * current time.
 */
using UnityEngine;

public class screenshot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey(KeyCode.Space))
        {
            ScreenCapture.CaptureScreenshot("shot_" + Time.time + ".png", 2);
        }

    }


}

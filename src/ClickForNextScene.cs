/*
 * Keeps one instance alive across scene loads and, while the left button is held, loads the next
 * scene in build order, wrapping to the first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickForNextScene : MonoBehaviour
{
    private int lvl = 0;
    public static ClickForNextScene instance;
    private void OnApplicationQuit()
    {
       instance = null;
    }
    // Start is called before the first frame update
    void Start()
    {
        // A copy starting in a later scene destroys itself, so lvl stays with the first instance.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

    }

    // Update is called once per frame
    void Update()
    {
        // The one-second wait after each load stops a held button from skipping a scene every
        // frame.
        if (Input.GetMouseButton(0) && (Time.timeSinceLevelLoad>1))
        {
            // Check if there are any scenes in the build settings.
            if (SceneManager.sceneCountInBuildSettings == 0)
            {
                Debug.LogWarning("No scenes to load: No scenes in Build Settings.");
                return;
            }
            // Load the next scene
            lvl += 1;
            // With three scenes, lvl cycles 1, 2, 0, 1.
            lvl %= SceneManager.sceneCountInBuildSettings;
            SceneManager.LoadScene(lvl);
        }
    }
}

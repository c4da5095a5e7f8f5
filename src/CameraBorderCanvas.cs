/*
 * Keeps one canvas alive across scene loads and, after each load, points its Canvas.worldCamera at
 * a camera from the new scene. A second copy brought in by a later scene destroys itself in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraBorderCanvas : MonoBehaviour
{
    private static CameraBorderCanvas instance;

    public static CameraBorderCanvas Instance { get { return instance; } }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);

            instance = this;
        }

        // Only the surviving instance reaches this line, since duplicates return early; OnDestroy
        // removes the handler.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // If the scene has several cameras, whichever one FindObjectOfType returns first is used.
        GetComponent<Canvas>().worldCamera = GameObject.FindObjectOfType<Camera>();
    }

    private void OnDestroy()
    {        
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that loads the game's scenes by name.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public enum SceneNames
    {
        AA_MainMenu,
        AB_CharacterCreation,
        AC_MainGame
    }

    private static LevelManager instance;

    public static LevelManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene(SceneNames.AA_MainMenu.ToString());
    }

    /// <summary>
    /// The main scene's MGD_GameStart resumes GameManager's game in its GamePhase.
    /// </summary>
    public void LoadMainGame()
    {
        SceneManager.LoadScene(SceneNames.AC_MainGame.ToString());
    }

    /// <summary>
    /// A new game starts from the character creation.
    /// </summary>
    public void StartGame()
    {
        SceneManager.LoadScene(SceneNames.AB_CharacterCreation.ToString());
    }
}

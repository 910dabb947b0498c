/*
 * Per-scene companion to GameManager. In Start it registers itself with GameManager.Instance, and
 * it shows one panel at a time from its menus array. A restart saves the high score, resets the
 * state and reloads "GameScene". The static restarting flag carries over the reload so the new
 * scene's SceneAdviser starts the game at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAdviser : MonoBehaviour
{
    [SerializeField]
    private GameObject[] menus;

    public static SceneAdviser Instance { get; private set; }
    /// <summary>
    /// Static, so it outlives the scene reload that destroys this instance.
    /// </summary>
    static bool restarting;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }
    void Start()
    {
        // GameManager.Instance has to exist before this Start runs.
        GameManager.Instance.getSceneManager(this);
        if (restarting)
        {
            restarting = false;
            GameManager.Instance.startGame();
            ActivatePanel(1);
        }
    }

    public void ActivatePanel(int index)
    {
        // An index outside the array hides every panel.
        for (int i = 0; i < menus.Length; i++)
        {
            if (i == index)
            {
                menus[i].SetActive(true);
            }
            else
            {
                menus[i].SetActive(false);
            }
        }
    }
    public void RestartGame()
    {
        GameManager.Instance.SaveHighScore();
        StartCoroutine(RestartGameRoutine());
    }

    private IEnumerator RestartGameRoutine()
    {
        GameManager.Instance.ResetGameState();
        // LoadScene finishes in the next frame and unloads this object, so the reloaded scene's
        // SceneAdviser starts the game and shows panel 1 in its Start.
        SceneManager.LoadScene("GameScene");
        restarting = true;
        yield return null;


    }

    public void LoadSceneAdditively(string sceneName)
    {
        StartCoroutine(LoadSceneAsync(sceneName));
        // Panel 2 is shown at once, before the scene finishes loading.
        ActivatePanel(2);

    }

    private IEnumerator LoadSceneAsync(string sceneName)
    {
        if (!string.IsNullOrEmpty(sceneName))
        {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            // The game state is reset and marked as started as soon as loading begins, not when it
            // ends.
            GameManager.Instance.ResetGameState();
            GameManager.Instance.gameStarted = true;

            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }
    }

}

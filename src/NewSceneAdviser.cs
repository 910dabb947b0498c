/*
 * Persistent singleton for scene changes. It survives loads through DontDestroyOnLoad and
 * remembers the build index from the last LoadScene call so it can be reloaded. On restart it
 * saves the high score and resets NewGameManager before reloading "GameScene".
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class NewSceneAdviser : MonoBehaviour
{
    public int currSceneIndex;
    public static NewSceneAdviser Instance { get; private set; }
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        if (Instance == null)
        {
            Instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }
    public void RestartGame()
    {
        if (NewGameManager.Instance != null) NewGameManager.Instance.SaveHighScore();
        StartCoroutine(RestartGameRoutine());
    }

    private System.Collections.IEnumerator RestartGameRoutine()
    {
        // The reload happens only when a NewGameManager exists. Otherwise the restart just ends
        // after one frame.
        if (NewGameManager.Instance != null)
        {
            NewGameManager.Instance.ResetGameState();
            SceneManager.LoadScene("GameScene");
        }
        yield return null;
    }

    public void LoadScene(int bIndex)
    {
        // This is stored so that CanvasManager.RestartGame can reload the same scene.
        currSceneIndex = bIndex;
        SceneManager.LoadScene(bIndex);
    }

    public void LoadSceneAdditively(string sceneName)
    {
        StartCoroutine(LoadSceneAsync(sceneName));
    }

    private System.Collections.IEnumerator LoadSceneAsync(string sceneName)
    {
        if (!string.IsNullOrEmpty(sceneName))
        {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

            // This yields each frame until the additive load finishes. A null or empty name starts
            // no load.
            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }
    }
}

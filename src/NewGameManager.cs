/*
 * Singleton that runs the game through a GameState value. Other scripts just assign gameState, and
 * Update compares it with prevGState to apply each change's side effects once: time scale, high
 * score save and the default pause menu. Each frame it also scores one point per second while
 * Playing, raises the gravity growth rate when the score changes to a multiple of 15, and toggles
 * pause on Escape. It ends the frame by syncing the pause and game-over menus in MenusUpdate. The
 * high score persists in PlayerPrefs under "HighScore".
 */
using UnityEngine;
using TMPro;


public class NewGameManager : MonoBehaviour
{
    public enum GameState
    {
        Playing,
        GameOver,
        Paused
    }

    public GameState gameState;
    /// <summary>
    /// This defaults to Playing, the first enum value, so a scene that starts in Playing fires no
    /// transition on its first frame.
    /// </summary>
    private GameState prevGState;
    public int score = 0;
    private int prevScore = 0;
    public int highScore = 0;
    [SerializeField]
    float gravityMult;
    [SerializeField]
    TextMeshProUGUI highScoreText;
    [SerializeField]
    TextMeshProUGUI scoreText;
    float timer = 0;

    public static NewGameManager Instance { get; private set;}

    public GameObject pauseMenu, gameOverMenu;

    /// <summary>
    /// defPMenu is the pause menu captured in Start and restored on every entry to Paused.
    /// prevPMenu holds last frame's pause menu so that a swap can be detected.
    /// </summary>
    GameObject prevPMenu, defPMenu;

    
    void Awake()
    {
        // A duplicate destroys its object but still finishes this Awake. The null check below
        // leaves Instance on the first copy.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void Start()
    {
        
        highScore = LoadHighScore();
        UpdateHighScoreUI();
        Physics.gravity = new Vector3(0f, -1f, 0);
        // Starting in Playing resets score, gravity and time scale. A scene set to another state
        // keeps its serialized values.
        if (gameState == GameState.Playing) ResetGameState();

        if (pauseMenu != null)
        {
            defPMenu = pauseMenu;
            prevPMenu = pauseMenu;
        }
    }
    void Update()
    {

        //Calculates score and gravity 
        if (score != prevScore)
        {
            // This runs only on the frame the score changes, so reaching 15 adds 0.1 once. A
            // change that skips over a multiple adds nothing.
            if (score % 15 == 0)
            {
                gravityMult += 0.1f;
            }
            UpdateScoreUI();
        }


        timer += Time.deltaTime;
        // The timer keeps counting outside Playing but awards a point only while Playing.
        if (timer >= 1f && gameState == GameState.Playing)
        {
            score++;
            timer = 0;
            UpdateScoreUI();
        }

        // Gravity grows by gravityMult per second of scaled time, so it stays fixed while the time
        // scale is 0.
        Physics.gravity -= Vector3.up * Time.deltaTime * gravityMult;


        //Player inputs:
        if (Input.GetKeyDown(KeyCode.R))
        {
            NewSceneAdviser.Instance.RestartGame();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && gameState != GameState.GameOver)
        {
            if (gameState == GameState.Paused)
            {
                gameState = GameState.Playing;
            }
            else if (gameState == GameState.Playing)
            {
                gameState = GameState.Paused;
            }

        }
        //Checks game State and applies it if different
        if (gameState != prevGState)
        {
            switch (gameState)
            {
                case GameState.Playing:
                    Time.timeScale = 1;
                    Debug.Log("Resumed");
                    break;
                case GameState.Paused:
                    // Entering Paused always brings back the default pause menu, which undoes any
                    // swap made with SwitchPauseMenu.
                    pauseMenu = defPMenu;
                    Time.timeScale = 0;
                    Debug.Log("Paused");
                    break;
                case GameState.GameOver:
                    // Because of this save, setting gameState to GameOver from any script is
                    // enough to record a new high score.
                    SaveHighScore();
                    Time.timeScale = 0;
                    break;
            }
            prevGState = gameState;
        }
        prevScore = score;
        MenusUpdate();
    }

    void MenusUpdate()
    {
        //Runs every frame and checks and changes menu state
        if (gameState == GameState.Paused)
        {
            if (pauseMenu != null)
            {
                pauseMenu.SetActive(true);
            }
            if (gameOverMenu != null)
            {
                gameOverMenu.SetActive(false);
            }
        }
        else if (gameState == GameState.GameOver)
        {
            if (gameOverMenu != null)
            {
                gameOverMenu.SetActive(true);
            }
            if (pauseMenu != null)
            {
                pauseMenu.SetActive(false);
            }
        }
        else
        {
            if (gameOverMenu != null)
            {
                gameOverMenu.SetActive(false);
            }
            if (pauseMenu != null)
            {
                pauseMenu.SetActive(false);
            }
        }

        // When pauseMenu was swapped, for example by CanvasManager.SwitchPauseMenu, the new menu
        // is shown in whatever state the game is in.
        if (prevPMenu != pauseMenu)
        {
            pauseMenu.SetActive(true);
        }
            prevPMenu = pauseMenu;
    }
    public void AddScore(int inc)
    {
        score += inc;
        UpdateScoreUI();
    }

    public int LoadHighScore()
    {
        return PlayerPrefs.GetInt("HighScore", 0);
    }

    public void SaveHighScore()
    {
        // Only a strictly higher score is written. An equal score leaves PlayerPrefs untouched.
        if (score > highScore)
        {
            highScore = score;
            PlayerPrefs.SetInt("HighScore", highScore);
            PlayerPrefs.Save();
            UpdateHighScoreUI();
        }
    }

    void UpdateScoreUI()
    {
        if (scoreText != null)
        {
            scoreText.text = "Score: " + score.ToString();
        }
    }

    void UpdateHighScoreUI()
    {
        if (highScoreText != null)
        {
            highScoreText.text = "High Score: " + highScore.ToString();
        }
    }

    public void ResetGameState()
    {
        // prevScore and the timer are left as they are. So if the score was above 0, the next
        // Update sees it change to 0, and since 0 % 15 == 0 it adds 0.1 to the just-zeroed
        // gravityMult.
        Time.timeScale = 1f;
        score = 0;
        UpdateScoreUI();
        Physics.gravity = new Vector3(0f, -1f, 0);
        gravityMult = 0;
        gameState = GameState.Playing;
    }


}

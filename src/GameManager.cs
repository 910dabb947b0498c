/*
 * Singleton game manager that keeps the score, the high score, rising gravity and the pause state.
 * It drives the menus through a SceneAdviser, which registers itself through getSceneManager. Each
 * frame it adds one point per second while active and raises the gravity growth rate at multiples
 * of 15, then pulls Physics.gravity further down. The high score is loaded from and saved to
 * PlayerPrefs under "HighScore". Panel indices passed to ActivatePanel select entries in the
 * SceneAdviser's menus array.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    public static GameManager Instance { get; private set; }
    [SerializeField] PlayerController player;
    public bool gameActive;
    public bool gameStarted;
    [SerializeField] GameObject StartMenu;
    [SerializeField] GameObject Its3amIneededAQuickFix;
    [SerializeField] GameObject PauseMenu;
    [SerializeField] GameObject GameOverMenu;
    [SerializeField] GameObject SettingsMenu;
    SceneAdviser sceneAdviser;
    public int score = 0;
    private int prevScore = 0;
    [HideInInspector]
    public int highScore = 0;
    [SerializeField]
    float gravityMult;
    public Text scoreText;
    [SerializeField] Text highScoreText;
    float timer = 0;
    void Awake()
    {
        // A second copy destroys itself, so Instance keeps pointing to the first one.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        LoadHighScore();
        // Gravity starts at a weak -1 on y, and Update makes it steadily stronger from there.
        Physics.gravity = new Vector3(0f, -1f, 0);
    }

    public void ResetGameState()
    {
        Time.timeScale = 1f;
        score = 0;
        prevScore = 0;
        Physics.gravity = new Vector3(0f, -1f, 0);
        // Zeroing gravityMult stops gravity from growing until the score reaches the next multiple
        // of 15.
        gravityMult = 0;
        gameActive = true;
        UpdateHighScoreUI();
    }

    void LoadHighScore()
    {
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        UpdateHighScoreUI();
    }

    public void SaveHighScore()
    {
        if (score > highScore)
        {
            highScore = score;
            PlayerPrefs.SetInt("HighScore", highScore);
            PlayerPrefs.Save();
            UpdateHighScoreUI();
        }
    }

    void UpdateHighScoreUI()
    {
        if (highScoreText != null)
        {
            highScoreText.text = "High Score: " + highScore.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {

        // This fires once for each new score value that is a multiple of 15, because prevScore is
        // set at the end of every frame. A jump that skips a multiple adds nothing, for example +5
        // from 13 to 18.
        if (score != prevScore && score % 15 == 0)
        {
            gravityMult += 0.1f;
        }

        if (scoreText != null)
        {
            scoreText.text = "Score: " + score.ToString();
        }

        timer += Time.deltaTime;
        if (timer >= 1f && gameActive)
        {
            score++;
            timer = 0;
        }

        // Gravity grows by gravityMult per second of scaled time: with gravityMult 0.2, y goes
        // from -1 to about -1.2 after one second.
        Physics.gravity -= Vector3.up * Time.deltaTime * gravityMult;


        if (Input.GetKeyDown(KeyCode.R))
        {
            // sceneAdviser is set only by getSceneManager, so R and Escape need a SceneAdviser to
            // have registered first.
            sceneAdviser.RestartGame();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && gameStarted)
        {
            PauseGame();

        }
        prevScore = score;
    }

    public void AddScore(int inc)
    {
        score += inc;
    }

    public void PauseGame()
    {
        // When gameActive is true this pauses: time stops and panel 4 shows. Otherwise time
        // resumes and panel 1 shows. The flag flips after either branch.
        if (gameActive)
        {
            Time.timeScale = 0;
            sceneAdviser.ActivatePanel(4);
            Debug.Log("Paused");

        }
        else
        {
            Time.timeScale = 1;
            sceneAdviser.ActivatePanel(1);
            Debug.Log("Resumed");

        }
        gameActive = !gameActive;
    }

    public void changeSettings()
    {
        // The settings panel opens only while the game is not active, that is, paused or over.
        if (!gameActive) sceneAdviser.ActivatePanel(2);
    }

    public void getSceneManager(SceneAdviser sceneManager)
    {
        sceneAdviser = sceneManager;
    }

    public void getScoreText()
    {
    }

    public void GameOver()
    {
        gameActive = false;
        gameStarted = false;
        // The high score is saved before time is frozen. Panel 4 is the same panel that pausing
        // shows.
        SaveHighScore();
        sceneAdviser.ActivatePanel(4);
        Time.timeScale = 0;
        Debug.Log("died");

    }
    public void quitGame()
    {
        Application.Quit();
    }

    public void startGame()
    {
        // This clears a frozen time scale left behind by GameOver or by pausing.
        Time.timeScale = 1;
        sceneAdviser.ActivatePanel(1);
        gameActive = true;
        gameStarted = true;
    }

    public void setPlayer(PlayerController playerC)
    {
        player = playerC;
    }

}

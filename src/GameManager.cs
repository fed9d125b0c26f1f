/*
 * A singleton that holds the run's state and UI: setting Life, Score or MP refreshes its text or
 * fill bar, and Life reaching zero ends the game. Start shows the start menu with gameOver set, so
 * every script that checks GameOver stays idle until StartGame clears it. Each frame, once no
 * Enemy-tagged object is active and the game is running, it raises the wave number. It then asks
 * SpawnManager for that many enemies plus buffCount buffs. Escape switches between pause and
 * continue.
 */
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{

    public static GameManager Instance;
    public SpawnManager spawnManager;
    [SerializeField]
    private GameObject game;
    private bool gameOver;
    private bool stopGame;
    public TextMeshProUGUI lifeText;
    public int initLife = 5;
    [SerializeField]
    private int life = 5;
    public int initScore=0;
    [SerializeField]
    private int score;
    private int buffCount = 1;
    public TextMeshProUGUI scoreText;
    public GameObject gameOverMenu;
    public GameObject startMenu;
    public GameObject playerInfo;
    public GameObject pauseMenu;
    /// <summary>
    /// Wave number, reset to zero by Start and StartGame and raised by one each time the field is
    /// empty, so wave n spawns n enemies.
    /// </summary>
    private int enemyProduct;
    private int enemyCount;
    public int maxMP  = 200;
    private int mp = 200;
    public bool fullMP;
    public Image imageMP;

     public bool GameOver{
        get{
            return gameOver;
        }
        set{
            gameOver = value;
        }
    }

    public bool StopGame{
        get{
            return stopGame;
        }
        private set{
            stopGame = value;
        }
    }


    public int Life{
        get {
            return life;
        }
        set {
            life = value;
            if(life <= 0){
                life = 0;
                CallGameOver();
            }
            lifeText.text = "Life: " + life.ToString();
        }
    }

    public int Score{
        get {
            return score;
        }
        set {
            score = value;
            scoreText.text = "Score: " + score.ToString();
        }
    }

    public int MP{
        get{
            return mp;
        }
        set{
            mp = value;
            // MP is capped at maxMP, and fullMP records whether the cap was reached, which
            // PlayerSkill requires before the skill fires; for example, maxMP 200 and a set of 230
            // stores 200 and fills the bar completely.
            if(mp >= maxMP){
                mp =  maxMP;
                fullMP = true;
            }else{
                fullMP = false;
            }
            // The float casts avoid integer division, which would give 0 for every value below
            // maxMP (for example, 150/200).
            imageMP.fillAmount =  (float)mp/(float)maxMP;
        }
    }

    /// <summary>
    /// GameObject.Find only finds active objects, so objects named SpawnManager and Game must be
    /// active when the scene loads.
    /// </summary>
    void Awake(){
        spawnManager = GameObject.Find("SpawnManager").GetComponent<SpawnManager>();
        game = GameObject.Find("Game");
        Instance = this;
    }

    public void StartGame(){
        enemyProduct = 0;
        game.SetActive(true);
        startMenu.SetActive(false);
        playerInfo.SetActive(true);
        pauseMenu.SetActive(false);
        Life = initLife;
        Score = initScore;
        gameOver=false;
        StopGame = false;
        Time.timeScale = 1;
        MP= 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        enemyProduct = 0;
        game.SetActive(false);
        startMenu.SetActive(true);
        playerInfo.SetActive(false);
        pauseMenu.SetActive(false);
        Life = initLife;
        Score = initScore;
        gameOver=true;
        StopGame = false;
        
    }

    // Update is called once per frame
    void Update()
    {
        enemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;
        // The next wave spawns in the same frame the count hits zero; pooled enemies come back
        // active, so the next frame no longer counts zero.
        if(enemyCount == 0 && !gameOver){
            enemyProduct += 1;
            spawnManager.NewGameTurn(enemyProduct,buffCount);
        }

        if(Input.GetKeyDown(KeyCode.Escape)){
            if(StopGame){
                ContinueGame();
            }
            else{
                PauseGame();
            }
        }
    }

    public void RestartGame(){
        // PoolManager is a plain static object that outlives the scene load, so its pools and
        // instance-ID map are cleared here as well.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        PoolManager.Instance.ClearAllPoor();
        Time.timeScale = 1;
    }

    public void CallGameOver(){
        gameOver = true;
        gameOverMenu.gameObject.SetActive(true);
    }

    public void ExitGame(){
        Application.Quit();
    }

    public void PauseGame(){
        // Pause reuses the gameOver flag, so every script that checks GameOver also stops; both
        // flags are toggled to stay paired. On the start menu or after game over there is nothing
        // to pause, and toggling the flag there would start the game behind the menu.
        if(gameOver){
            return;
        }
        gameOver = !gameOver;
        pauseMenu.SetActive(true);
        StopGame = !StopGame;
        Time.timeScale = 0;
    }
    public void ContinueGame(){
        gameOver = !gameOver;
        StopGame = !StopGame;
        pauseMenu.SetActive(false);
        Time.timeScale =1;
    }
}
